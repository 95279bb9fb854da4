// Stand-in for Unity Ads' PlacementContent (an ad service, not rebuilt): what a placement holds.
namespace UnityEngine.Monetization
{
    public class PlacementContent
    {
        internal PlacementContent(string placementId)
        {
            this.placementId = placementId;
        }

        public string placementId { get; private set; }
    }
}
