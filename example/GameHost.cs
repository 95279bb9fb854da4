// Does the engine's part: turns the player's commands into button presses, keys, touches and frames.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameHost
{
    /// <summary>
    /// Turns seconds into frames in RunFor and paces Program's loop; it matches the 1/60 s frame
    /// that Time.deltaTime assumes.
    /// </summary>
    public const int FRAMES_PER_SECOND = 60;
    /// <summary>
    /// The pause panel is looked up under this name, with its "(Clone)" suffix, both to check that
    /// it shows and to reach its handler.
    /// </summary>
    private const string PAUSE_PANEL = "PausePanel(Clone)";

    /// <summary>
    /// Frames still owed to the last climb or wait; while above zero, Busy holds back the next
    /// command in Program and in GameTest.Run.
    /// </summary>
    private int framesLeft;
    /// <summary>
    /// Whether those owed frames also pin the player just under the top of the view.
    /// </summary>
    private bool climbing;

    public bool Busy
    {
        get { return framesLeft > 0; }
    }

    /// <summary>
    /// Found by name on each use, never cached, so after a scene reload it reaches the new scene's
    /// controller.
    /// </summary>
    private static GameControllerScript GameController
    {
        get { return GameObject.Find("GameController").GetComponent<GameControllerScript>(); }
    }

    /// <summary>
    /// Counts down one owed frame and, during a climb, moves the player before the engine's frame
    /// runs, so that frame's scripts already see the player near the top.
    /// </summary>
    public void RunFrame()
    {
        if (framesLeft > 0)
        {
            framesLeft--;
            if (climbing)
            {
                HoldPlayerUnderTop();
            }
        }

        Engine.RunFrame();
    }

    public void Execute(string line)
    {
        // RemoveEmptyEntries lets "wait   5" give ["wait", "5"]; a blank line gives no words, so
        // FirstOrDefault is null and case null does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only the second word is taken as the argument; any further words are ignored.
        var argument = words.Length > 1 ? words[1] : null;
        switch (words.FirstOrDefault())
        {
            case null: break;
            // Each button command acts only when that button's object is found, as clicking a
            // hidden button would do nothing.
            case "start": Press("btnStart", () => GameController.StartGame()); break;
            case "continue": Press("btnContinue", () => GameObject.Find("PreGameUI").GetComponent<PreGameController>().Continue()); break;
            case "ad": Press("btnAd", () => GameController.OnShowRewardedAd()); break;
            case "reset": Press("btnReset", () => GameController.ResetGame()); break;
            // Pause "presses" the canvas, so it is accepted whenever the GameCanvas object exists.
            case "pause": Press("GameCanvas", () => GameController.Pause()); break;
            case "resume": Press(PAUSE_PANEL, () => GameObject.Find(PAUSE_PANEL).GetComponent<PausePanelHandler>().Resume()); break;
            case "exit": Press(PAUSE_PANEL, () => GameObject.Find(PAUSE_PANEL).GetComponent<PausePanelHandler>().ExitGame()); break;
            // Escape and background skip Press: they need no visible button.
            case "escape": Engine.PressKey(KeyCode.Escape); break;
            case "background": GameController.OnApplicationPause(true); break;
            case "climb": RunFor(argument, true); break;
            case "wait": RunFor(argument, false); break;
            case "hit": Hit(argument); break;
            case "show": Show(); break;
            default: Console.WriteLine("Unknown command: " + line); break;
        }
    }

    /// <summary>
    /// Prints a notice and skips the action when no object of that name is found.
    /// </summary>
    private static void Press(string button, Action onClick)
    {
        if (GameObject.Find(button) == null)
        {
            Console.WriteLine("That button isn't showing.");
            return;
        }

        onClick();
    }

    private void RunFor(string seconds, bool climb)
    {
        // The invariant culture makes "2.5" read as two and a half in any locale; a missing
        // argument (null) fails the parse, and a negative one is refused too, both leaving the
        // earlier count untouched.
        if (!double.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) || value < 0)
        {
            Console.WriteLine("Give the seconds, as in: wait 5");
            return;
        }

        // The cast truncates: 2.5 s gives 150 frames, 0.01 s gives 0. "wait 0" leaves Busy false
        // but still clears climbing.
        framesLeft = (int)(value * FRAMES_PER_SECOND);
        climbing = climb;
    }

    private static void HoldPlayerUnderTop()
    {
        var camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        var player = GameObject.FindWithTag("Player");
        // The player goes 0.9 of the half-height above the camera's centre: with size 5 and camera
        // y 0, that is y 4.5, half a unit under the top edge at 5; z becomes 0.
        player.transform.position = new Vector3(player.transform.position.x, camera.transform.position.y + camera.orthographicSize * 0.9f);
    }

    private static void Hit(string name)
    {
        var player = GameObject.FindWithTag("Player");
        // Picks the nearest active object, by x plus y distance, whose name starts with the word,
        // leaving out the player. "Eatable" matches "Eatable(Clone)"; a null name matches nothing.
        var target = Engine.Objects
            .Where(o => o != player && name != null && o.activeInHierarchy && o.name.StartsWith(name))
            .OrderBy(o => Math.Abs(o.transform.position.x - player.transform.position.x) + Math.Abs(o.transform.position.y - player.transform.position.y))
            .FirstOrDefault();
        if (target == null)
        {
            Console.WriteLine("Nothing named " + name + " is in the scene.");
            return;
        }

        Engine.SendCollision(player, target);
    }

    private static void Show()
    {
        var camera = GameObject.FindWithTag("MainCamera");
        var objects = Engine.Objects;
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "camera height {0:0.0}, level {1}, time scale {2}",
            camera.transform.position.y, GameController.levelManager.CurrentLevelIdx, Time.timeScale));
        foreach (var text in objects.SelectMany(o => o.GetComponents<Text>()))
        {
            // Line breaks are flattened so each text stays on one output line.
            Console.WriteLine("text " + text.name + ": " + text.text.Replace("\r\n", " "));
        }

        var shown = new[] { "PreGameUI", "btnContinue", "btnReset", "MiddlePanel", PAUSE_PANEL }.Where(n => GameObject.Find(n) != null);
        Console.WriteLine("showing: " + string.Join(", ", shown));
        Console.WriteLine(string.Format("bars {0}, eatables {1}, chests {2}, fireworks {3}",
            objects.Count(o => o.GetComponent<BarScript>() != null), objects.Count(o => o.GetComponent<Eatable>() != null),
            objects.Count(o => o.GetComponent<Chest>() != null), objects.Count(o => o.name.StartsWith("Fireworks") && o.name.EndsWith("(Clone)"))));
    }
}
