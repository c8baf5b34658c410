// Stand-in for the Admost AMR SDK's AMRSDK (ad mediation SDK, not available here): simulated ads on the game clock.
using System;
using System.Globalization;
using AMR.Enums;
using UnityEngine;
using UnityEngine.Analytics;

namespace AMR
{
    // load makes an ad ready; show runs it for ShowSeconds of Time.realtimeSinceStartup, then it ends and is no longer
    // ready. A rewarded video then calls the complete callback (if CompleteRewarded) and the dismiss callback.
    // The end is noticed lazily, on any AMRSDK call. Host.Reset clears all of this.
    public static class AMRSDK
    {
        public const float ShowSeconds = 1f;

        // Tests: false = the player closes the next rewarded videos early (dismiss without complete).
        public static bool CompleteRewarded = true;

        private static bool isInitialized;
        private static bool interstitialReady;
        private static bool interstitialShowing;
        private static float interstitialEndTime;
        private static bool rewardedReady;
        private static bool rewardedShowing;
        private static float rewardedEndTime;
        private static Action onRewardedDismiss;
        private static Action onRewardedComplete;

        static AMRSDK()
        {
            Host.OnReset += Reset;
            Host.OnLateFrame += Progress;
        }

        // Tests: whether the banner is shown.
        public static bool BannerVisible { get; private set; }

        public static void startWithConfig(AMRSdkConfig config)
        {
            Progress();
            isInitialized = true;
            Host.Log.WriteLine("AMR startWithConfig: " + ParamFormat.OneLine(config.ApplicationIdAndroid));
        }

        public static bool initialized()
        {
            Progress();
            return isInitialized;
        }

        public static void setOnRewardedVideoDismiss(Action onDismiss)
        {
            Progress();
            onRewardedDismiss = onDismiss;
        }

        public static void setOnRewardedVideoComplete(Action onComplete)
        {
            Progress();
            onRewardedComplete = onComplete;
        }

        public static void startTestSuite(string[] zoneIds)
        {
            Progress();
            Host.Log.WriteLine("AMR startTestSuite: " + ParamFormat.OneLine(string.Join(", ", zoneIds)));
        }

        public static void onPause()
        {
            Progress();
            Host.Log.WriteLine("AMR onPause");
        }

        public static void onStop()
        {
            Progress();
            Host.Log.WriteLine("AMR onStop");
        }

        public static void onStart()
        {
            Progress();
            Host.Log.WriteLine("AMR onStart");
        }

        public static void onResume()
        {
            Progress();
            Host.Log.WriteLine("AMR onResume");
        }

        public static void onDestroy()
        {
            Progress();
            Host.Log.WriteLine("AMR onDestroy");
        }

        public static void trackPurchaseForAndroid(string receipt, decimal localizedPrice, string isoCurrencyCode)
        {
            Progress();
            Host.Log.WriteLine("AMR trackPurchaseForAndroid: " + localizedPrice.ToString(CultureInfo.InvariantCulture) + " "
                + ParamFormat.OneLine(isoCurrencyCode) + " receipt=" + ParamFormat.OneLine(receipt));
        }

        /// <summary>
        /// Here the ad is ready at once and nothing is fetched; the real SDK loads ads over the
        /// network, which takes time and can fail.
        /// </summary>
        public static void loadInterstitial()
        {
            Progress();
            interstitialReady = true;
            Host.Log.WriteLine("AMR loadInterstitial: ready");
        }

        public static bool isInterstitialReady()
        {
            Progress();
            return interstitialReady;
        }

        public static bool isInterstitialShowing()
        {
            Progress();
            return interstitialShowing;
        }

        public static void showInterstitial()
        {
            Progress();
            if (!interstitialReady || interstitialShowing)
            {
                Host.Log.WriteLine("AMR showInterstitial: " + (interstitialShowing ? "already showing" : "not ready"));
                return;
            }
            interstitialShowing = true;
            interstitialEndTime = Time.realtimeSinceStartup + ShowSeconds;
            Host.Log.WriteLine("AMR showInterstitial: showing");
        }

        public static void loadBanner(AMRSDKBannerPosition position, bool offset)
        {
            Progress();
            Host.Log.WriteLine("AMR loadBanner: " + position);
        }

        public static void showBanner()
        {
            Progress();
            BannerVisible = true;
            Host.Log.WriteLine("AMR showBanner");
        }

        public static void hideBanner()
        {
            Progress();
            BannerVisible = false;
            Host.Log.WriteLine("AMR hideBanner");
        }

        public static void loadRewardedVideo()
        {
            Progress();
            rewardedReady = true;
            Host.Log.WriteLine("AMR loadRewardedVideo: ready");
        }

        public static bool isRewardedVideoReady()
        {
            Progress();
            return rewardedReady;
        }

        public static bool isRewardedVideoShowing()
        {
            Progress();
            return rewardedShowing;
        }

        public static void showRewardedVideo()
        {
            Progress();
            if (!rewardedReady || rewardedShowing)
            {
                Host.Log.WriteLine("AMR showRewardedVideo: " + (rewardedShowing ? "already showing" : "not ready"));
                return;
            }
            rewardedShowing = true;
            rewardedEndTime = Time.realtimeSinceStartup + ShowSeconds;
            Host.Log.WriteLine("AMR showRewardedVideo: showing");
        }

        // Ends the ads whose time is over. State changes come before the callbacks, so that callbacks may call AMRSDK.
        private static void Progress()
        {
            float now = Time.realtimeSinceStartup;
            if (interstitialShowing && now >= interstitialEndTime)
            {
                interstitialShowing = false;
                interstitialReady = false;
                Host.Log.WriteLine("AMR interstitial closed");
            }
            if (rewardedShowing && now >= rewardedEndTime)
            {
                rewardedShowing = false;
                rewardedReady = false;
                bool completed = CompleteRewarded;
                Host.Log.WriteLine(completed ? "AMR rewarded video completed" : "AMR rewarded video closed early");
                if (completed && onRewardedComplete != null)
                {
                    onRewardedComplete();
                }
                if (onRewardedDismiss != null)
                {
                    onRewardedDismiss();
                }
            }
        }

        private static void Reset()
        {
            CompleteRewarded = true;
            isInitialized = false;
            interstitialReady = false;
            interstitialShowing = false;
            rewardedReady = false;
            rewardedShowing = false;
            onRewardedDismiss = null;
            onRewardedComplete = null;
            BannerVisible = false;
        }
    }
}
