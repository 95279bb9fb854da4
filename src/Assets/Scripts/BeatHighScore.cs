/*
 * Celebrates score milestones and the win with on-screen text, sound and fireworks. Start
 * subscribes to the score manager's high-score and max-height events and to the controller's
 * OnGameWon. Above small thresholds, each new record shows a message, plays HighScoreSFX and
 * spawns one random fireworks prefab. A win schedules text after 1 second, a repeating fireworks
 * cycle from 5 seconds, and the reset button after 15 seconds.
 */
using Assets.Scripts;
using Assets.Scripts.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BeatHighScore : MonoBehaviour
{
    public GameObject highScorePartPrefab;

    public GameObject maxHeightPartPrefab;

    public GameObject[] fireworksPrefabs;

    private Camera camera;

    private List<CreateParticleParams> createParticleParams = new List<CreateParticleParams>();

    private AudioSource highScoreSfx;

    private int gameWonCycle;

    private GameControllerScript gameController;

    // Use this for initialization
    void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameControllerScript>();
        var scoreManager = gameController.scoreManager;
        scoreManager.OnBeatHighScore += ScoreManager_OnBeatHighScore;
        scoreManager.OnBeatMaxHeight += ScoreManager_OnBeatMaxHeight;
        camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        highScoreSfx = GameObject.Find("HighScoreSFX").GetComponent<AudioSource>();

        gameController.OnGameWon += OnGameWon;
    }

    private void ScoreManager_OnBeatMaxHeight(object sender, EventArgs<int> e)
    {
        // Heights of 20 or less pass without celebration; the high-score handler below uses 10 as
        // its limit.
        if (e.Value > 20)
        {
            MiddleTextController.SetText("New height reached, Congratulations!", 3f);
            PlayRandomFireWorks();
            highScoreSfx.Play();
        }
    }

    private void ScoreManager_OnBeatHighScore(object sender, EventArgs<int> e)
    {
        if (e.Value > 10)
        {
            MiddleTextController.SetText("New high score, Congratulations!!!", 3f);
            PlayRandomFireWorks();
            highScoreSfx.Play();
        }
    }

    private void OnGameWon(object sender, System.EventArgs e)
    {
        // Invoke finds these methods by name string, so renaming them would stop them from being
        // called.
        Invoke("ShowGameWonText", 1f);
        Invoke("PlayOnGameWon", 5f);
        Invoke("ShowResetControl", 15f);
    }

    private void ShowGameWonText()
    {
        MiddleTextController.SetText("Congratulations!!!\r\nYou are on top of the world!", 5f);
    }

    private void ShowResetControl()
    {
        gameController.ShowResetControl();
    }

    /// <summary>
    /// Starts as DateTime.MinValue, so the first call sees a huge elapsed time and passes the
    /// guard.
    /// </summary>
    private DateTime playOnGameWonInvokedTime;

    private void PlayOnGameWon()
    {
        var secondsElapsed = DateTime.Now.Subtract(playOnGameWonInvokedTime).TotalSeconds;
        playOnGameWonInvokedTime = DateTime.Now;

        if (secondsElapsed < 3.5)
        {
            //Prevent repeated invokation which may occur on some devices
            return;
        }

        // Reschedules itself every 7 seconds and walks fireworksPrefabs in order; with 3 prefabs
        // the order is 0, 1, 2, 0, and so on.
        Invoke("PlayOnGameWon", 7f);
        var idx = gameWonCycle % fireworksPrefabs.Length;
        gameWonCycle++;

        var prefab = fireworksPrefabs[idx];
        PlayFireworks(prefab);
    }

    private void PlayRandomFireWorks()
    {
        var idx = UnityEngine.Random.Range(0, fireworksPrefabs.Length);
        var prefab = fireworksPrefabs[idx];
        PlayFireworks(prefab);
    }

    private void PlayFireworks(GameObject prefab)
    {
        var bounds = ScreenHelper.GetBounds(camera);

        var part = Instantiate(prefab, this.transform);
        // Placed as a child, one screen height below this object and 6 units forward, then
        // destroyed after 10 seconds.
        part.transform.localPosition = new Vector3(0, -bounds.Height, 6);

        var destroyAfterDuration = part.AddComponent<DestroyAfterDuration>();
        destroyAfterDuration.liveTimeMs = 10000;
    }
}
