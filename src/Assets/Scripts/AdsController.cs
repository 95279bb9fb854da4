/*
 * Wraps Unity Monetization so the game can show rewarded and non-rewarded placements through
 * static calls. Initialize must run once before any ad is queried or shown. While an ad plays, the
 * BackgroundMusic object is silenced. The finish callback plays the music again and reloads the
 * continue counter on the GameController object. A fully watched rewarded ad first adds a token
 * straight to PlayerPrefs, so that reload picks it up.
 */
using UnityEngine.Monetization;
using UnityEngine;

public class AdsController
{
    #region Constants and Statics
    private static string gameId = GAME_ID_GOOGLE;
    /// <summary>
    /// Static, so it persists across scene reloads in the same run and Monetization.Initialize is
    /// called only once.
    /// </summary>
    private static bool initialized = false;

    private const string GAME_ID_GOOGLE = "YOUR_GOOGLE_PLAY_GAME_ID";
    private const string GAME_ID_APPLE = "YOUR_APP_STORE_GAME_ID";
    private const string AD_REWARDED = "rewardedad";
    private const string AD_NON_REWARDED = "nonrewardedad";
    private const bool TEST_MODE = false;


    #endregion

    private readonly ContinueManager continueManager = new ContinueManager();

    public static void Initialize()
    {
        if (!initialized)
        {
            Monetization.Initialize(gameId, TEST_MODE);
            initialized = true;
        }
    }

    public static void ShowAd(AdType showNextAdType)
    {
        switch (showNextAdType)
        {
            case AdType.NON_REWARDED_AD: ShowNonRewardedAd(); break;
            case AdType.REWARDED_AD: ShowRewardedAd(); break;
        }
    }

    public static void ShowRewardedAd()
    {
        ShowAd(AD_REWARDED, ShowRewardedAdFinished);
    }

    public static void ShowNonRewardedAd()
    {
        ShowAd(AD_NON_REWARDED, ShowNonRewardedAdFinished);
    }

    private static void ShowAd(string placementId, ShowAdFinishCallback callback)
    {
        if (Monetization.IsReady(placementId))
        {
            // The as-cast yields null when the placement content is not a ShowAdPlacementContent,
            // which leads to the else branch.
            var ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;

            if (ad != null)
            {
                // Music is stopped only when an ad is about to show; the callback handed to Show
                // is what starts it again.
                PrepareSceneForAd();
                ad.Show(callback);
            }
            else
            {
                Debug.Log("Ad is null");
                RestoreSceneAfterAd();
            }
        }
        else
            Debug.Log("Ad is not ready");
    }

    private static void ShowNonRewardedAdFinished(ShowResult finishState)
    {
        RestoreSceneAfterAd();
    }

    private static void ShowRewardedAdFinished(ShowResult finishState)
    {
        // Only a completed view earns a token; skipped or failed results just restore the scene.
        if (finishState == ShowResult.Finished)
            ContinueManager.AddContinueTokenStatic();

        RestoreSceneAfterAd();
    }

    public static bool IsAdReady(AdType adType)
    {
        return Monetization.IsReady(adType == AdType.REWARDED_AD ? AD_REWARDED : AD_NON_REWARDED);
    }

    private static void PrepareSceneForAd()
    {
        GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().Stop();
    }

    private static void RestoreSceneAfterAd()
    {
        GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().Play();
        GameObject.Find("GameController").GetComponent<GameControllerScript>().continueManager.Refresh();
    }
}
