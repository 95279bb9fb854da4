/// <summary>
/// The two kinds of ad that AdsController.ShowAd takes; in the tests only the rewarded kind adds a
/// continue token.
/// </summary>
public enum AdType
{
    NON_REWARDED_AD,
    REWARDED_AD
}
