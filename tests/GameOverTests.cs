/*
 * Checks the end of a game. Falling behind shows "Game Over!", plays its sound and saves the high
 * score, then shows four end animations; the pre-game UI and continue button come back later. A
 * non-rewarded ad plays in games 3 and 7. Continue without a token asks for an ad, and after an ad
 * it spends the token and restarts with the player above the view.
 */
using Assets.Scripts;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameOverTests : GameTest
{
    [Fact]
    public void FallingBehindEndsTheGame()
    {
        Run("start");
        // One point, so the saved high score is 1.
        Eat(1);
        Run("wait 10");
        Assert.Equal("Game Over!", MiddleText);
        Assert.True(GameObject.Find("EndGameSFX").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("HIGH_SCORE"));
        Run("wait 3");
        Assert.Equal(4, Count("EndGameAnim(Clone)"));
        Assert.False(Shows("PreGameUI"));
        Run("wait 5");
        Assert.True(Shows("PreGameUI"));
        Assert.True(Shows("btnContinue"));
    }

    [Fact]
    public void ANonRewardedAdComesFirstEveryFourthGameAfterTheFirstThree()
    {
        var adsSoFar = new List<int>();
        for (var game = 1; game <= 7; game++)
        {
            // Twenty seconds is enough for each game started to end by falling behind.
            Run("start", "wait 20");
            adsSoFar.Add(Regex.Matches(Output.ToString(), "placement nonrewardedad").Count);
        }

        // The counts add up across games: with gamesTillAdIsShown set to 3, ads show in game 3 and
        // again in game 7.
        Assert.Equal(new[] { 0, 0, 1, 1, 1, 1, 2 }, adsSoFar);
    }

    [Fact]
    public void ContinueSpendsATokenOrAsksForAnAd()
    {
        Run("start", "wait 20", "continue");
        Assert.Equal("See an ad to earn a continue token!", MiddleText);
        Assert.True(Shows("MiddlePanel"));
        Assert.True(Shows("PreGameUI"));

        Run("ad", "continue");
        Assert.False(Shows("PreGameUI"));
        Assert.True(Game.IsGameStarted);
        Assert.Equal("Continue (0)", Game.continueManager.continueText.text);
        Assert.Equal(0, PlayerPrefs.GetInt("CONTINUE_TOKENS"));
        // Continuing puts the player above the top of the view.
        Assert.True(Player.transform.position.y > ScreenHelper.GetBounds(Camera).Top);
    }
}
