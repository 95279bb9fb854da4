/*
 * Each test gets a fresh scene and captured console output. The constructor clears the state that
 * outlives a scene: saved ints, two private statics of GameControllerScript, the time scale and
 * the quit flag. Only then does it load the scene as the example does. Run feeds commands through
 * GameHost just as Program does, and the helpers read names, texts and counts from the live scene.
 * Tests run one at a time because they share these statics and Console.Out.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts each test from a freshly loaded scene, as the example loads it, and drives it through the example's commands.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Kept so that Dispose can restore the real console.
    /// </summary>
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter Output = new StringWriter();
    protected readonly GameHost Host = new GameHost();

    protected GameTest()
    {
        // Output is redirected before the load, so the load's own output is captured as well.
        Console.SetOut(Output);
        PlayerPrefs.DeleteAll();
        // Private statics survive a scene reload, so they are reset here by reflection.
        SetStatic("gamesTillAdIsShown", 3);
        SetStatic("startGameAfterSceneLoad", false);
        Time.timeScale = 1;
        Engine.QuitRequested = false;
        LoadScene();
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected static GameControllerScript Game
    {
        get { return GameObject.Find("GameController").GetComponent<GameControllerScript>(); }
    }

    protected static GameObject Player
    {
        get { return GameObject.FindWithTag("Player"); }
    }

    protected static Camera Camera
    {
        get { return GameObject.FindWithTag("MainCamera").GetComponent<Camera>(); }
    }

    protected static string MiddleText
    {
        get { return Text("MiddleText"); }
    }

    protected void LoadScene()
    {
        GameScene.Load();
        Host.RunFrame();
    }

    // Runs the commands as the example does: one a frame, then the frames that a wait or climb asks for.
    protected void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Host.Execute(command);
            // do-while runs at least one frame even for a command that owes none, so the command's
            // effects happen before the next one.
            do
            {
                Host.RunFrame();
            }
            while (Host.Busy);
        }
    }

    // An eatable as LevelCreator lays one, put where the player is.
    protected static GameObject PutEatableByThePlayer()
    {
        // Copies the prefab, as the level does, rather than moving the prefab itself.
        var eatable = GameObject.Instantiate(Game.levelCreator.Eatables[0]);
        eatable.transform.position = Player.transform.position;
        return eatable;
    }

    protected static void Eat(int times)
    {
        var eatable = PutEatableByThePlayer();
        for (var i = 0; i < times; i++)
        {
            // Each call sends one touch, so one eatable can be eaten several times over.
            Engine.SendCollision(Player, eatable);
        }
    }

    protected static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    protected static bool Shows(string name)
    {
        return GameObject.Find(name) != null;
    }

    protected static int Count<T>()
    {
        return Engine.Objects.Count(o => o.GetComponent<T>() != null);
    }

    protected static int Count(string name)
    {
        return Engine.Objects.Count(o => o.name == name);
    }

    private static void SetStatic(string field, object value)
    {
        // GetField returns null for an unknown name, and SetValue then throws
        // NullReferenceException.
        typeof(GameControllerScript).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }
}
