/*
 * Checks the ad flow. A rewarded ad stops the music before its placement shows, plays the music
 * again afterwards, and adds one continue token. With no rewardedad placement, the player is asked
 * to try again, and nothing shows or is earned. ShowAd shows the placement named for each AdType.
 */
using UnityEngine;
using UnityEngine.Monetization;
using Xunit;

public class AdTests : GameTest
{
    [Fact]
    public void RewardedAdEarnsAContinueToken()
    {
        Run("ad");
        var output = Output.ToString();
        // A missing "stops" line gives −1 and fails the lower bound of 0, so this checks both that
        // the music stopped and that it stopped before the ad.
        Assert.InRange(output.IndexOf("BackgroundMusic stops"), 0, output.IndexOf("placement rewardedad"));
        Assert.True(GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Continue (1)", Game.continueManager.continueText.text);
    }

    [Fact]
    public void NoAdReadyAsksToTryAgain()
    {
        // This must come after the scene load, because GameScene.Load adds the placement back.
        Monetization.Placements.Remove("rewardedad");
        Run("ad");
        Assert.Equal("Unable to load ad.\r\nPlease try again.", MiddleText);
        Assert.DoesNotContain("placement", Output.ToString());
        Assert.Equal("Continue (0)", Game.continueManager.continueText.text);
    }

    [Fact]
    public void ShowAdShowsEitherKind()
    {
        AdsController.ShowAd(AdType.NON_REWARDED_AD);
        Assert.Contains("placement nonrewardedad", Output.ToString());
        Assert.Equal("Continue (0)", Game.continueManager.continueText.text);
        AdsController.ShowAd(AdType.REWARDED_AD);
        Assert.Contains("placement rewardedad", Output.ToString());
        Assert.Equal("Continue (1)", Game.continueManager.continueText.text);
    }
}
