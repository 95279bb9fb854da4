/*
 * Tests the score and height records kept in PlayerPrefs. Whole games check that game over saves
 * both records and that beating the stored score brings a message, a sound and fireworks. A theory
 * checks that records are congratulated only over fixed thresholds. A direct ScoreManager test
 * checks that each beat event fires once per game and that saving keeps the best values.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScoreTests : GameTest
{
    [Fact]
    public void GameOverSavesTheRecordsAndASecondGameBeatingTheScoreIsCongratulated()
    {
        Run("start", "climb 1");
        Eat(12);
        Run("wait 30");
        Assert.Equal(12, PlayerPrefs.GetInt("HIGH_SCORE"));
        Assert.InRange(PlayerPrefs.GetInt("MAX_HEIGHT"), 13, 15);
        // The first game has no saved record, so nothing is congratulated.
        Assert.DoesNotContain("New high score", Output.ToString());

        Run("start");
        Eat(12);
        // Matching the saved 12 is not a new record; the 13th item beats it.
        Assert.Equal(string.Empty, MiddleText);
        Eat(1);
        Assert.Equal("Score: 13", Text("ScoreText"));
        Assert.Equal("New high score, Congratulations!!!", MiddleText);
        Assert.True(GameObject.Find("HighScoreSFX").GetComponent<AudioSource>().isPlaying);
        // Exactly one of the two firework prefabs is spawned.
        Assert.Equal(1, Count("Fireworks1(Clone)") + Count("Fireworks2(Clone)"));
    }

    [Theory]
    [InlineData("HIGH_SCORE", 10, "New high score, Congratulations!!!")]
    [InlineData("HIGH_SCORE", 9, "")]
    [InlineData("MAX_HEIGHT", 20, "New height reached, Congratulations!")]
    [InlineData("MAX_HEIGHT", 19, "")]
    public void RecordsAreCongratulatedOnlyOverTheirThresholds(string key, int record, string message)
    {
        PlayerPrefs.SetInt(key, record);
        // The scene is reloaded so the game reads the record just stored.
        LoadScene();
        Run("start");
        if (key == "HIGH_SCORE")
        {
            Eat(record + 1);
        }
        else
        {
            Player.transform.position = new Vector3(0, record + 1);
            Host.RunFrame();
        }

        Assert.Equal(message, MiddleText);
    }

    [Fact]
    public void BeatEventsComeOnceAGameOnlyPastTheSavedRecordsAndSaveKeepsTheBest()
    {
        PlayerPrefs.SetInt("HIGH_SCORE", 3);
        PlayerPrefs.SetInt("MAX_HEIGHT", 5);
        var player = new GameObject("Climber");
        var scoreManager = new ScoreManager();
        var beaten = new List<string>();
        scoreManager.OnBeatHighScore += (sender, e) => beaten.Add("score " + e.Value);
        scoreManager.OnBeatMaxHeight += (sender, e) => beaten.Add("height " + e.Value);
        // Only the player object is needed here; it supplies the height.
        scoreManager.Initialize(null, player);

        scoreManager.AddScore(2);
        player.transform.position = new Vector3(0, 4);
        scoreManager.UpdateHeightReached();
        scoreManager.SaveScore();
        // Score 2 and height 4 stay below the saved 3 and 5, so no events fire and saving leaves
        // the stored records untouched.
        Assert.Empty(beaten);
        Assert.Equal(3, PlayerPrefs.GetInt("HIGH_SCORE"));
        Assert.Equal(5, PlayerPrefs.GetInt("MAX_HEIGHT"));

        for (var i = 0; i < 3; i++)
        {
            scoreManager.AddScore(1);
        }

        foreach (var height in new[] { 6, 8, 2 })
        {
            player.transform.position = new Vector3(0, height);
            scoreManager.UpdateHeightReached();
        }

        // Each event fires once, at the first value over the record: score 4, not 5, and height 6,
        // not 8.
        Assert.Equal(new[] { "score 4", "height 6" }, beaten);
        scoreManager.SaveScore();
        Assert.Equal(5, PlayerPrefs.GetInt("HIGH_SCORE"));
        // Saving stores the best height reached, 8, not the current height 2.
        Assert.Equal(8, PlayerPrefs.GetInt("MAX_HEIGHT"));
    }
}
