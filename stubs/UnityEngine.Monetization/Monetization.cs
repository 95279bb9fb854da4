// Stand-in for Unity Ads' UnityEngine.Monetization (an ad service, not rebuilt): once initialised, a placement
// is ready if the host set it up in Placements.
using System.Collections.Generic;

namespace UnityEngine.Monetization
{
    public static class Monetization
    {
        private static string initializedGameId;

        public static readonly HashSet<string> Placements = new HashSet<string>();

        /// <summary>
        /// testMode is ignored here, unlike Unity Ads.
        /// </summary>
        public static void Initialize(string gameId, bool testMode)
        {
            initializedGameId = gameId;
        }

        public static bool IsReady(string placementId)
        {
            return initializedGameId != null && Placements.Contains(placementId);
        }

        public static PlacementContent GetPlacementContent(string placementId)
        {
            return new ShowAdPlacementContent(placementId);
        }
    }
}
