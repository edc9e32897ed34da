// Stand-in for the ad network (banner and rewarded video ads) that the game's AdsManager drives: no network; a banner
// is only a shown/hidden flag, and a rewarded video is shown at once and reported watched.
using System;

namespace Ads
{
    public static class AdNetwork
    {
        /// <summary>True while a banner is on screen.</summary>
        public static bool bannerShown { get; private set; }

        public static void ShowBanner() { bannerShown = true; }

        public static void HideBanner() { bannerShown = false; }

        /// <summary>Shows a rewarded video and reports at once whether it was watched to the end (always true here).</summary>
        public static void ShowRewarded(Action<bool> onFinished)
        {
            if (onFinished != null) onFinished(true);
        }
    }
}
