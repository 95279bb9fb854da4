/*
 * Tests level progression of the climbing game through the GameTest harness. The first test drives
 * a whole climb frame by frame and inspects each newly spawned object. It checks that bars use the
 * current level's prefab, that exactly one bar and one chest appear after the final level, and
 * that spawned clones never linger far below the screen. The second test feeds heights straight
 * into LevelManager and checks the level index, the change events and a single final-level event.
 */
using Assets.Scripts;
using Assets.Scripts.Levels;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void ClimbingLaysEachLevelsBarsThenOneChestBar()
    {
        // Seeding with the scene's existing objects means only objects spawned during the climb
        // are inspected.
        var seen = new HashSet<GameObject>(Engine.Objects);
        var levels = new HashSet<int>();
        var finalLevelPassed = false;
        var barsAfterFinal = 0;
        var chests = 0;
        Game.levelManager.OnFinalLevelPassed += (sender, e) => finalLevelPassed = true;
        Run("start");
        Host.Execute("climb 90");
        while (Host.Busy)
        {
            Host.RunFrame();
            var level = Game.levelManager.CurrentLevelIdx;
            levels.Add(level);
            // HashSet.Add returns true only for unseen objects, so each spawned object is checked
            // exactly once.
            foreach (var obj in Engine.Objects.Where(seen.Add))
            {
                if (obj.GetComponent<BarScript>() != null)
                {
                    Assert.Equal(GameScene.BAR_NAMES[level] + "(Clone)", obj.name);
                    barsAfterFinal += finalLevelPassed ? 1 : 0;
                }

                chests += obj.GetComponent<Chest>() != null ? 1 : 0;
            }

            var bounds = ScreenHelper.GetBounds(Camera);
            // Threshold example: with Bottom -5 and Height 10, a clone below -5 - 1.67 - 0.5 =
            // -7.17 fails the test.
            Assert.DoesNotContain(Engine.Objects, o => o.name.EndsWith("(Clone)") && o.transform.position.y < bounds.Bottom - bounds.Height / 6 - 0.5f);
        }

        // A 90-unit climb must pass through all ten level indices, 0 to 9.
        Assert.Equal(10, levels.Count);
        Assert.Equal(1, barsAfterFinal);
        Assert.Equal(1, chests);
        Assert.Contains(seen, o => o.GetComponent<Eatable>() != null);
        Assert.Contains(seen, o => o.GetComponent<Rigidbody>()?.mass == 4);
    }

    [Fact]
    public void LevelManagerTurnsHeightIntoLevelsAndPassesTheFinalOnce()
    {
        var levelManager = new LevelManager();
        var changes = new List<int>();
        var finalPasses = 0;
        levelManager.OnLevelChanged += (sender, e) => changes.Add(e.Value);
        levelManager.OnFinalLevelPassed += (sender, e) => finalPasses++;
        levelManager.Start();

        levelManager.UpdateCurrentLevelIdx(100);
        Assert.Equal(0, levelManager.CurrentLevelIdx);
        // Expected changes: 101, 225 and 226 each raise the level, 50 does not lower it, and 825
        // jumps to 9 with one event.
        foreach (var height in new[] { 101, 225, 226, 50, 825 })
        {
            levelManager.UpdateCurrentLevelIdx(height);
        }

        Assert.Equal(9, levelManager.CurrentLevelIdx);
        Assert.Equal(0, finalPasses);
        levelManager.UpdateCurrentLevelIdx(826);
        // 826 passes the final level; 900 must not raise the event again.
        levelManager.UpdateCurrentLevelIdx(900);
        Assert.Equal(9, levelManager.CurrentLevelIdx);
        Assert.Equal(1, finalPasses);
        Assert.Equal(new[] { 1, 2, 3, 9 }, changes);
    }
}
