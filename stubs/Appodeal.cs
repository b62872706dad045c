// Stand-in for the Appodeal ad SDK (AppodealAds.Unity.Api), an ad service: it keeps what it is told (the ad types,
// the consent, the ads shown) and says it with Debug.Log. No ad is fetched or drawn.
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int BANNER = 4;
        public const int REWARDED_VIDEO = 8;

        internal static int adTypes, shown;
        internal static bool consent;

        public static void initialize(string appKey, int adTypes, bool consent)
        {
            Appodeal.adTypes = adTypes;
            Appodeal.consent = consent;
            Debug.Log("Appodeal.initialize adTypes=" + adTypes + " consent=" + consent);
        }

        public static bool show(int adTypes)
        {
            shown |= adTypes;
            Debug.Log("Appodeal.show " + adTypes);
            return true;
        }

        public static void hide(int adTypes)
        {
            shown &= ~adTypes;
            Debug.Log("Appodeal.hide " + adTypes);
        }

        public static void onResume() => Debug.Log("Appodeal.onResume");

        internal static void Forget() => adTypes = shown = 0;
    }
}
