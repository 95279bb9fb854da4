// Stand-in for Unity Ads' UnityEngine.Monetization (an ad service, not rebuilt): ready once initialised
// with the game's id, unless a test turns AdsAvailable off.
namespace UnityEngine.Monetization
{
    public static class Monetization
    {
        private static string initializedGameId;

        public static bool AdsAvailable { get; set; } = true;

        public static void Initialize(string gameId, bool testMode)
        {
            initializedGameId = gameId;
        }

        public static bool IsReady(string id)
        {
            return AdsAvailable && id != null && id == initializedGameId;
        }

        public static PlacementContent GetPlacementContent(string placementId)
        {
            return new ShowAdPlacementContent(placementId);
        }
    }
}
