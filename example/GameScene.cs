// Does the engine's part: builds the scene that the game's scripts look up by name and tag, as the Unity scene holds it.
using System.Linq;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GameScene
{
    /// <summary>
    /// Each name becomes one bar prefab, in this order, in BarsPrefabs.bars.
    /// </summary>
    public static readonly string[] BAR_NAMES = { "BarBrick1", "BarRocks2", "BarGrass1", "BarDirt1", "BarBark1", "BarBark2", "BarGlass1Movable", "BarMetal1aMovable", "BarDirt4", "BarGrass2" };

    // The ad placements set up for the game on the ad service.
    public static readonly string[] AD_PLACEMENTS = { "rewardedad", "nonrewardedad" };

    public static void Load()
    {
        // Makes IsReady true for these placements once the game initialises. UnionWith adds no
        // duplicates on a repeated Load, and it restores a placement that a test removed.
        Monetization.Placements.UnionWith(AD_PLACEMENTS);
        // Build must be registered before LoadScene(0), which goes through SceneManager to
        // Engine.LoadScene to build scene 0.
        Engine.RegisterScene(0, Build);
        SceneManager.LoadScene(0);
    }

    private static void Build()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        // Size 5 and aspect 9/16 give a view 10 units high and 5.625 wide, from y -5 to 5 around
        // the camera.
        camera.orthographicSize = 5;
        camera.aspect = 9f / 16;
        camera.transform.position = new Vector3(0, 0, -10);

        // The player starts at y -3, in the lower part of the view.
        new GameObject("Player") { tag = "Player" }.transform.position = new Vector3(0, -3);
        new GameObject("LeftWall");
        new GameObject("RightWall");
        new GameObject("BarsPrefabs").AddComponent<BarsPrefabs>().bars = BAR_NAMES.Select(CreateBarPrefab).ToArray();

        var canvas = new GameObject("GameCanvas");
        var scoreText = Child("ScoreText", canvas).AddComponent<Text>();
        Child("btnReset", canvas);
        var middleText = Child("MiddleText", canvas);
        middleText.AddComponent<MiddleTextController>();
        middleText.AddComponent<Text>();
        Child("MiddlePanel", canvas);
        var preGameUI = Child("PreGameUI", canvas);
        Child("btnStart", preGameUI);
        Child("btnAd", preGameUI);
        var continueButton = Child("btnContinue", preGameUI);
        // The continue button starts hidden, and PreGameController keeps the reference to it.
        continueButton.SetActive(false);
        preGameUI.AddComponent<PreGameController>().continueButton = continueButton;

        foreach (var sound in new[] { "BackgroundMusic", "HighScoreSFX", "ChestSFX", "EatSFX", "EndGameSFX" })
        {
            new GameObject(sound).AddComponent<AudioSource>();
        }

        // This gives EatSFX a second AudioSource, so it holds two; EatAndWinTests accepts either
        // one playing.
        GameObject.Find("EatSFX").AddComponent<AudioSource>();

        var gameController = new GameObject("GameController") { tag = "GameController" }.AddComponent<GameControllerScript>();
        gameController.cameraMoveSpeed = 1;
        gameController.EndGameAnim = Engine.CreatePrefab("EndGameAnim");
        gameController.pausePanelPrefab = Engine.CreatePrefab("PausePanel");
        gameController.pausePanelPrefab.AddComponent<PausePanelHandler>();
        // Through CreatePrefab, each eatable and the chest also get a Rigidbody and a BoxCollider.
        gameController.levelCreator.Eatables = new[] { CreatePrefab<Eatable>("Eatable") };
        gameController.levelCreator.chest = CreatePrefab<Chest>("Chest");
        gameController.continueManager.continueText = continueButton.AddComponent<Text>();
        gameController.scoreManager.scoreText = scoreText;

        new GameObject("Fireworks").AddComponent<BeatHighScore>().fireworksPrefabs = new[] { Engine.CreatePrefab("Fireworks1"), Engine.CreatePrefab("Fireworks2") };
    }

    private static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        // The child's Transform.position is from then on its parent's position plus its
        // localPosition.
        child.transform.parent = parent.transform;
        return child;
    }

    private static GameObject CreatePrefab<T>(string name) where T : MonoBehaviour
    {
        var prefab = Engine.CreatePrefab(name);
        prefab.AddComponent<T>();
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<BoxCollider>();
        return prefab;
    }

    private static GameObject CreateBarPrefab(string name)
    {
        var prefab = CreatePrefab<BarScript>(name);
        // Bars carry a 1×1 texture, so their texture's width-to-height ratio is 1.
        prefab.AddComponent<Renderer>().material = new Material { mainTexture = new Texture2D(1, 1) };
        return prefab;
    }
}
