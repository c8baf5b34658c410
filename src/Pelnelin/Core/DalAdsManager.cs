/*
 * Gives each game a singleton ad manager. The subclass picks its network by implementing
 * InitializeAdapter, which OnAwake runs. Every ad call is then passed straight to that adapter
 * without checks, so calling one before OnAwake has run throws a null reference. Only the pause
 * and quit hooks guard against a missing adapter.
 */
namespace Pelnelin
{
    // Singleton in front of the game's ad adapter.
    public abstract class DalAdsManager<T> : UnitySingleton<T> where T : DalAdsManager<T>
    {
        private DalAdAdapter adapter;

        public abstract DalAdAdapter InitializeAdapter();

        protected override void OnAwake()
        {
            // The null check keeps a repeated OnAwake from replacing an adapter that already
            // exists.
            if (adapter == null)
            {
                adapter = InitializeAdapter();
            }
        }

        public void LoadInterstitial()
        {
            adapter.LoadInterstitial();
        }

        public bool IsInterstitialReady()
        {
            return adapter.IsInterstitialReady();
        }

        public bool IsInterstitialShowing()
        {
            return adapter.IsInterstitialShowing();
        }

        public void ShowInterstitial()
        {
            adapter.ShowInterstitial();
        }

        public void ShowBanner()
        {
            adapter.ShowBanner();
        }

        public void HideBanner()
        {
            adapter.HideBanner();
        }

        public bool IsBannerVisible()
        {
            return adapter.IsBannerVisible();
        }

        public void LoadRewarded()
        {
            adapter.LoadRewarded();
        }

        public bool IsRewardedReady()
        {
            return adapter.IsRewardedReady();
        }

        public bool IsRewardedShowing()
        {
            return adapter.IsRewardedShowing();
        }

        public void ShowRewarded(DalAdAdapter.RewardedCallback callback)
        {
            adapter.ShowRewarded(callback);
        }

        /// <summary>
        /// Unity sends these messages to the object. The null check covers a message that arrives
        /// before OnAwake has created the adapter.
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            if (adapter != null)
            {
                adapter.OnApplicationPause(paused);
            }
        }

        private void OnApplicationQuit()
        {
            if (adapter != null)
            {
                adapter.OnApplicationQuit();
            }
        }
    }
}
