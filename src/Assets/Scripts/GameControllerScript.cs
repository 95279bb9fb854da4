/*
 * Runs a play session. It wires up the level, score and continue managers, scrolls the camera
 * upward, detects losing and winning, and decides when ads appear. Update feeds the camera height
 * to level creation and scoring, then checks for a loss. FixedUpdate keeps the walls at the screen
 * edges and moves the camera. Static fields survive scene reloads, which carries a restart request
 * and the ad countdown into the new scene.
 */
using Assets.Scripts;
using Assets.Scripts.LevelCreation;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameControllerScript : MonoBehaviour
{
    public bool pauseScrolling;

    /// <summary>
    /// Base scroll speed, used once a started game has run 5 seconds; the camera climbs faster
    /// while the player is near the top.
    /// </summary>
    public float cameraMoveSpeed = 0f;
    private float cameraMoveSpeedActual = 0f;
    private const float INITIAL_DELAY_BEFORE_CAMERA_MOVE = 5;

    [SerializeField]
    public Assets.Scripts.Levels.LevelManager levelManager = new Assets.Scripts.Levels.LevelManager();

    [SerializeField]
    public Assets.Scripts.LevelCreation.LevelCreator levelCreator = new Assets.Scripts.LevelCreation.LevelCreator();

    [SerializeField]
    public ScoreManager scoreManager = new ScoreManager();

    [SerializeField]
    public ContinueManager continueManager = new ContinueManager();

    /// <summary>
    /// Starts as an empty handler, so it can be invoked without a null check.
    /// </summary>
    public System.EventHandler OnGameWon = (a, b) => { };

    public GameObject testCubePrefab;
    private GameObject btnReset;
    private bool gameStarted;
    public GameObject EndGameAnim;
    public bool IsGameStarted { get { return gameStarted; } }
    public GameObject pausePanelPrefab;

    private Camera camera;
    private float timeElapsed;
    private ScreenBounds screenBounds;
    private const float DELAY_AFTER_LOSING = 8f;
    private GameObject player;
    private bool lost;
    private int barsCreated;
    private bool finalLevelPassed;
    private bool gameWon;
    /// <summary>
    /// Games left before a non-rewarded ad. It starts at 3 and is reset to 4 after any ad.
    /// StartGameCommon decrements it and Continue adds one back.
    /// </summary>
    private static int gamesTillAdIsShown = AD_FIRST_GAMES;
    private const int AD_FREQUENCY = 4;
    private const int AD_FIRST_GAMES = 3;
    private PreGameController preGameController;
    private bool endGameHandled;
    /// <summary>
    /// Once StartGame sets it, every later Start in this run begins play immediately.
    /// </summary>
    private static bool startGameAfterSceneLoad;
    private bool pause;
    private GameObject gameCanvas;
    /// <summary>
    /// MaxValue keeps EndGameHandler from firing before a loss sets the 8-second delay.
    /// </summary>
    private float remainingDelayAfterLosing = float.MaxValue;
    private bool isFirstGameAfterSceneLoad = true;

    private static AdsController ads = new AdsController();
    
    void Start()
    {
        Application.targetFrameRate = 60;
        preGameController = GameObject.Find("PreGameUI").GetComponent<PreGameController>();
        camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        gameCanvas = GameObject.Find("GameCanvas");
        this.levelCreator.Initialize(levelManager);
        RefreshScreenBounds();
        player = GameObject.FindWithTag("Player");
        PositionWalls();
        levelManager.Start();
        levelManager.OnFinalLevelPassed += LevelManager_OnFinalLevelPassed;
        levelCreator.Start(screenBounds);
        scoreManager.Initialize(levelManager, player);
        btnReset = GameObject.Find("btnReset");
        // GameObject.Find only returns active objects, so the reset button must start active in
        // the scene; it is hidden here.
        btnReset.SetActive(false);
        continueManager.Initialize();

        AdsController.Initialize();

        if (startGameAfterSceneLoad)
        {
            StartGameCommon();
        }
    }

    /// <summary>
    /// If no ad is ready, the countdown stays at or below zero, so the next game over tries again.
    /// </summary>
    private void ShowNonRewardedAd()
    {
        if(AdsController.IsAdReady(AdType.NON_REWARDED_AD))
        {
            gamesTillAdIsShown = AD_FREQUENCY;
            AdsController.ShowNonRewardedAd();
        }
    }

    public void OnShowRewardedAd()
    {
        if (AdsController.IsAdReady(AdType.REWARDED_AD))
        {
            gamesTillAdIsShown = AD_FREQUENCY;
            AdsController.ShowRewardedAd();
        }
        else
        {
            MiddleTextController.SetText("Unable to load ad.\r\nPlease try again.", 3,true);
        }
    }

    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Pause();
        }
    }

    public void Pause()
    {
        if (gameStarted)
        {
            pause = true;
            // Time scale 0 halts FixedUpdate scrolling and Invoke timers until ResumePause
            // restores 1.
            Time.timeScale = 0;
            Instantiate(pausePanelPrefab, gameCanvas.transform);
        }
    }

    public void ResumePause()
    {
        Time.timeScale = 1;
        this.pause = false;
    }

    void LevelManager_OnFinalLevelPassed(object sender, EventArgs e)
    {
        finalLevelPassed = true;
    }

    internal void RaiseGameWon()
    {
        this.gameWon = true;
        OnGameWon(this, EventArgs.Empty);
    }

    private void RefreshScreenBounds()
    {
        this.screenBounds = ScreenHelper.GetBounds(camera);
    }

    private void PositionWalls()
    {
        var leftWall = GameObject.Find("LeftWall");
        var rightWall = GameObject.Find("RightWall");

        var leftWallPos = leftWall.transform.position;
        leftWallPos.x = screenBounds.Left;
        var rightWallPos = rightWall.transform.position;
        rightWallPos.x = screenBounds.Right;

        leftWall.transform.position = leftWallPos;
        rightWall.transform.position = rightWallPos;
    }

    internal void ShowResetControl()
    {
        btnReset.SetActive(true);
    }

    public void ResetGame()
    {
        SceneManager.LoadScene(0);
    }

    void Update()
    {
        RefreshScreenBounds();

        // Escape, which is also the Android back button, quits when already paused or before a
        // game starts, and pauses otherwise.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (pause || !gameStarted)
            {
                Application.Quit();
                return;
            }
            Pause();
        }

        var cameraY = camera.transform.position.y;
        levelManager.UpdateCurrentLevelIdx((int)cameraY);
        levelCreator.Update(cameraY, this.screenBounds);

        scoreManager.UpdateHeightReached();

        CheckIfLost();
        EndGameHandler();
    }

    private void CheckIfLost()
    {
        var playerY = player.transform.position.y;
        var cameraY = camera.transform.position.y;
        remainingDelayAfterLosing -= Time.deltaTime;

        // The safe line lies a quarter of a screen below the bottom edge; e.g. Bottom = 0 and Top
        // = 12 give -3.
        double lastSafeY = this.screenBounds.Bottom - (this.screenBounds.Top - this.screenBounds.Bottom) * 0.25;

        // After a win the player cannot lose: falling below the line moves them 10 units above the
        // camera.
        if (gameWon && playerY < lastSafeY)
        {
            player.transform.localPosition = new Vector3(0, camera.transform.position.y + 10);
            return;
        }

        // lost latches, so the score is saved and the effects run once per loss; StartGameCommon
        // clears it.
        if (!lost && playerY < lastSafeY)
        {
            lost = true;
            MiddleTextController.SetText("Game Over!", 6f);
            remainingDelayAfterLosing = DELAY_AFTER_LOSING;
            scoreManager.SaveScore();
            RunEndGameEffects();
        }
    }

    private void RunEndGameEffects()
    {
        PlayEndGameAnim();
        var endGameSfx = GameObject.Find("EndGameSFX").GetComponent<AudioSource>();
        endGameSfx.Play();

        // With the immediate call, the animation plays four times, one second apart.
        Invoke("PlayEndGameAnim", 1f);
        Invoke("PlayEndGameAnim", 2f);
        Invoke("PlayEndGameAnim", 3f);
    }

    private void PlayEndGameAnim()
    {
        var player = GameObject.FindGameObjectWithTag("Player");

        var part = Instantiate(EndGameAnim);
        part.transform.localPosition = new Vector3(player.transform.position.x, screenBounds.Bottom - 1, 6);

        var destroyAfterDuration = part.AddComponent<DestroyAfterDuration>();
        destroyAfterDuration.liveTimeMs = 5000;
    }

    /// <summary>
    /// Runs once per loss, after the delay. It stops scrolling, shows a non-rewarded ad if the
    /// countdown has run out, and brings back the pre-game UI with a continue button.
    /// </summary>
    private void EndGameHandler()
    {
        if (lost && remainingDelayAfterLosing <= 0 && !endGameHandled)
        {
            pauseScrolling = true;
            
            if(gamesTillAdIsShown <= 0)
            {
                ShowNonRewardedAd();
            }

            preGameController.ShowPreGameUI();
            preGameController.ShowContinueButton();
            endGameHandled = true;
            gameStarted = false;
        }
    }

    void FixedUpdate()
    {
        RefreshScreenBounds();
        PositionWalls();

        timeElapsed += Time.deltaTime;

        // The base speed stays 0 until a started game has run 5 seconds; StartGameCommon resets
        // the timer but not the speed.
        if (timeElapsed > INITIAL_DELAY_BEFORE_CAMERA_MOVE && gameStarted)
        {
            cameraMoveSpeedActual = cameraMoveSpeed;
        }

        if (gameWon)
        {
            cameraMoveSpeedActual = 0;
        }

        var cameraY = camera.transform.position.y;

        var playerToScreenTopDif = this.screenBounds.Top - player.transform.position.y;
        // Example: Top = 10, player y = 8.5 and Height = 10 give 0.15, which selects speed 5.
        var percentageDifference = playerToScreenTopDif / this.screenBounds.Height;

        double fastScrollThreshold = 0.1;
        double mediumScrollThreshold = 0.2;
        double slowScrollThreshold = 0.3;

        var actualMoveSpeed = 0f;

        if (percentageDifference <= fastScrollThreshold)
        {
            actualMoveSpeed = 10;
        }
        else if (percentageDifference <= mediumScrollThreshold)
        {
            actualMoveSpeed = 5;
        }
        else if (percentageDifference <= slowScrollThreshold)
        {
            actualMoveSpeed = 2;
        }
        else
        {
            actualMoveSpeed = cameraMoveSpeedActual;
        }

        var newCameraY = cameraY + Time.deltaTime * actualMoveSpeed;
        var pos = camera.transform.position;
        pos.y = newCameraY;
        // Both pauseScrolling, which is set after the end-of-game delay, and a win freeze the
        // camera.
        if (!pauseScrolling && !gameWon)
        {
            camera.transform.position = pos;
        }
    }

    /// <summary>
    /// The first game in a newly loaded scene starts in place. Any later start sets the static flag
    /// and reloads scene 0, and that scene's Start then calls StartGameCommon.
    /// </summary>
    public void StartGame()
    {
        if (isFirstGameAfterSceneLoad)
        {
            StartGameCommon();
        }
        else
        {
            startGameAfterSceneLoad = true;
            SceneManager.LoadScene(0);
        }
    }

    public void StartGameCommon()
    {
        preGameController.HidePreGameUI();
        gameStarted = true;
        timeElapsed = 0f;
        pauseScrolling = false;
        endGameHandled = false;
        gamesTillAdIsShown--;
        isFirstGameAfterSceneLoad = false;
        lost = false;
    }

    internal void Continue()
    {
        if(continueManager.Tokens == 0)
        {
            MiddleTextController.SetText("See an ad to earn a continue token!", 3, true);
            return;
        }

        continueManager.RemoveContinueToken();
        // Cancels the decrement in StartGameCommon, so continuing does not bring the next ad
        // closer.
        gamesTillAdIsShown++;
        // The player is placed 10 units above the camera at x = -2 without reloading the scene.
        player.transform.localPosition = new Vector3(-2, camera.transform.position.y + 10);
        StartGameCommon();
    }
}
