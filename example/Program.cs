// Does the engine's part: loads the scene and runs frames at 60 a second of real time while it reads the player's commands.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // stdin is read on a background thread so the frame loop never blocks on input;
        // CompleteAdding marks the end of input.
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }

            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Console.WriteLine("Commands: start, continue, ad, pause, resume, exit, reset, escape, background, climb S, wait S, hit NAME, show");
        var host = new GameHost();
        GameScene.Load();
        // One frame runs after the load, before the clock starts.
        host.RunFrame();
        var clock = Stopwatch.StartNew();
        long frames = 0;
        while (!Engine.QuitRequested)
        {
            // At most one command is taken per frame, and none while a wait or climb is running.
            if (!host.Busy && lines.TryTake(out var command))
            {
                host.Execute(command);
            }
            else if (!host.Busy && lines.IsCompleted)
            {
                // The loop ends once input is over and no wait is pending.
                break;
            }

            host.RunFrame();
            frames++;
            // Milliseconds ahead of schedule: at frame 120 with 1900 ms elapsed, 2000 − 1900 = 100
            // ms of sleep. When behind, frames run back to back until the loop catches up.
            var ahead = frames * 1000 / GameHost.FRAMES_PER_SECOND - clock.ElapsedMilliseconds;
            if (ahead > 0)
            {
                Thread.Sleep((int)ahead);
            }
        }

        Console.WriteLine(Engine.QuitRequested ? "The game quit." : "End of input.");
    }
}
