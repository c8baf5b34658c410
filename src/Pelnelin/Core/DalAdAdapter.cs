/*
 * Declares the interstitial, banner and rewarded-video calls that each network adapter must
 * implement. DalAdsManager forwards its same-named methods here. The pause and quit hooks default
 * to doing nothing, so an adapter overrides them only when it needs those notices.
 */
namespace Pelnelin
{
    // One ad network behind DalAdsManager.
    public abstract class DalAdAdapter
    {
        public delegate void RewardedCallback(bool completed);

        public abstract void LoadInterstitial();
        public abstract bool IsInterstitialReady();
        public abstract bool IsInterstitialShowing();
        public abstract void ShowInterstitial();

        public abstract void LoadBanner();
        public abstract void ShowBanner();
        public abstract void HideBanner();
        public abstract bool IsBannerVisible();

        public abstract void LoadRewarded();
        public abstract bool IsRewardedReady();
        public abstract bool IsRewardedShowing();
        public abstract void ShowRewarded(RewardedCallback rewardedCallback);

        public virtual void OnApplicationPause(bool paused)
        {
        }

        public virtual void OnApplicationQuit()
        {
        }
    }
}
