// Stand-in for Unity Ads' ShowAdPlacementContent (an ad service, not rebuilt): prints the placement it shows, finishes at once.
namespace UnityEngine.Monetization
{
    public delegate void ShowAdFinishCallback(ShowResult finishState);

    public class ShowAdPlacementContent : PlacementContent
    {
        internal ShowAdPlacementContent(string placementId) : base(placementId)
        {
        }

        public void Show(ShowAdFinishCallback callback)
        {
            System.Console.WriteLine("[ad] showing placement " + placementId);
            callback(ShowResult.Finished);
        }
    }
}
