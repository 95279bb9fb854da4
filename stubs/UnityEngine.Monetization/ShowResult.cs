// Stand-in for Unity Ads' ShowResult (an ad service, not rebuilt).
namespace UnityEngine.Monetization
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
