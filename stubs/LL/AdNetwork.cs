// Stand-in for the ad network's native plug-in (the Java class com.game.plugins.LLAppodealManager that
// the game's LLAppodealManager calls): once initialised it has a video, an interstitial and a banner
// ready, and reports each shown ad as watched to the end through the callbacks it was given.
// Stand-in only: VideoReady (false: no video to show; showing one then reports it not shown).
using UnityEngine;

namespace com.game.plugins
{
    public static class LLAppodealManager
    {
        static bool initialized;
        static AndroidJavaProxy interstitialPresent, interstitialDismiss;
        static AndroidJavaProxy videoPresent, videoDismiss;
        static AndroidJavaProxy bannerLoad, bannerPresent;

        /// <summary>Whether a video is ready to show (stand-in only).</summary>
        public static bool VideoReady = true;

        public static bool UserConsent { get; private set; }
        public static string AppsflyerId { get; private set; }
        public static bool BannerShown { get; private set; }

        public static void LLAppodealInit(string appKey, bool debug)
        {
            initialized = true;
            BannerShown = false;
            if (debug)
                Debug.Log("ad network started with key " + appKey);
        }

        public static void LLAppodealSetUserConsent(bool consent) => UserConsent = consent;

        public static void LLAppodealSetAppsflyerId(string id) => AppsflyerId = id;

        public static void LLAppodealSetInterstitialCallbacks(AndroidJavaProxy present, AndroidJavaProxy dismiss, AndroidJavaProxy clicked)
        {
            interstitialPresent = present;
            interstitialDismiss = dismiss;
        }

        public static void LLAppodealSetVideoCallbacks(AndroidJavaProxy present, AndroidJavaProxy dismiss)
        {
            videoPresent = present;
            videoDismiss = dismiss;
        }

        public static void LLAppodealSetBannerCallbacks(AndroidJavaProxy load, AndroidJavaProxy present)
        {
            bannerLoad = load;
            bannerPresent = present;
        }

        /// <summary>Sets the banner up; it loads at once.</summary>
        public static void LLAppodealSetupBanners(int position, bool smart, bool animation, bool tablet)
        {
            bannerLoad?.Invoke("onCallback", new object[] { true });
        }

        public static bool LLAppodealIsVideoAvailable() => initialized && VideoReady;

        public static bool LLAppodealIsInterstitialAvailable() => initialized;

        public static bool LLAppodealIsBannerAvailable() => initialized;

        public static void LLAppodealShowBanner()
        {
            if (!LLAppodealIsBannerAvailable())
                return;
            BannerShown = true;
            bannerPresent?.Invoke("onCallback", new object[0]);
        }

        public static void LLAppodealHideBanner() => BannerShown = false;

        public static void LLAppodealShowInterstitial()
        {
            bool shown = LLAppodealIsInterstitialAvailable();
            interstitialPresent?.Invoke("onCallback", new object[] { shown });
            if (shown)
                interstitialDismiss?.Invoke("onCallback", new object[0]);
        }

        /// <summary>Shows the video, watched to the end; with no video ready, reports it not shown.</summary>
        public static void LLAppodealShowRewardedVideo()
        {
            bool shown = LLAppodealIsVideoAvailable();
            videoPresent?.Invoke("onCallback", new object[] { shown });
            if (shown)
                videoDismiss?.Invoke("onCallback", new object[] { true });
        }
    }
}
