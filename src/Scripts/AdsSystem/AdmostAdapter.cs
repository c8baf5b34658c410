/*
 * Implements the ad adapter on the AMR SDK: the constructor starts the SDK with per-platform IDs,
 * hooks the rewarded-video events and requests all three ad formats. Interstitial, banner and
 * rewarded calls pass straight to the SDK. The adapter keeps only a banner visibility flag and the
 * pending rewarded callback, which is invoked at most once.
 */
using AMR;
using AMR.Enums;
using Pelnelin;
using UnityEngine;

public sealed class AdmostAdapter : DalAdAdapter
{
  public const string IOSAppLovinSdkKey = "YOUR_APPLOVIN_SDK_KEY";

  private const string IosAppId = "YOUR_IOS_APP_ID";
  private const string IosInterZoneId = "YOUR_IOS_INTERSTITIAL_ZONE_ID";
  private const string IosBannerZoneId = "YOUR_IOS_BANNER_ZONE_ID";
  private const string IosRewardedZoneId = "YOUR_IOS_REWARDED_ZONE_ID";

  private const string AndroidAppId = "YOUR_ANDROID_APP_ID";
  private const string AndroidInterZoneId = "YOUR_ANDROID_INTERSTITIAL_ZONE_ID";
  private const string AndroidBannerZoneId = "YOUR_ANDROID_BANNER_ZONE_ID";
  private const string AndroidRewardedZoneId = "YOUR_ANDROID_REWARDED_ZONE_ID";

  /// <summary>
  /// Reflects only this adapter's ShowBanner and HideBanner calls, not anything the SDK reports.
  /// </summary>
  private bool isBannerVisible;

  /// <summary>
  /// Held from the latest ShowRewarded until a dismiss or complete event, and a second ShowRewarded
  /// before either replaces it.
  /// </summary>
  private DalAdAdapter.RewardedCallback rewardedCallback;

  public AdmostAdapter()
  {
    AMR.AMRSDK.startWithConfig(new AMRSdkConfig
    {
      ApplicationIdAndroid = AndroidAppId,
      ApplicationIdIOS = IosAppId,

      BannerIdAndroid = AndroidBannerZoneId,
      BannerIdIOS = IosBannerZoneId,

      InterstitialIdAndroid = AndroidInterZoneId,
      InterstitialIdIOS = IosInterZoneId,

      RewardedVideoIdAndroid = AndroidRewardedZoneId,
      RewardedVideoIdIOS = IosRewardedZoneId,

      UserConsent = "1",
      SubjectToGDPR = "1"
    });
        
    AMRSDK.setOnRewardedVideoDismiss(OnRewardedVideoDismiss);
    AMRSDK.setOnRewardedVideoComplete(OnRewardedVideoComplete);

        // we can call load here as it is only called once after all singletons are loaded
        LoadInterstitial();
        LoadBanner();
        LoadRewarded();
  }

  /// <summary>
  /// Passes only the Android zone IDs, whichever platform runs.
  /// </summary>
  public static void StartTestSuite()
  {
    AMRSDK.startTestSuite(new[]
      {AndroidInterZoneId, AndroidBannerZoneId, AndroidRewardedZoneId});
    Debug.Log("Admost! Start test suit Android");
  }

  public override void OnApplicationPause(bool paused)
  {
    // Lifecycle calls are skipped until the SDK reports it is initialized.
    if (!AMRSDK.initialized())
    {
      return;
    }

    // Pausing calls onPause then onStop, and resuming mirrors that with onStart then onResume.
    if (paused)
    {
      AMRSDK.onPause();
      AMRSDK.onStop();
    }
    else
    {
      AMRSDK.onStart();
      AMRSDK.onResume();
    }
  }

  public override void OnApplicationQuit()
  {
    AMRSDK.onDestroy();
  }

  #region Interstitial

  public override void LoadInterstitial()
  {
    // Skips the request while an interstitial is already loaded, so repeated calls start no extra
    // loads.
    if (!AMRSDK.isInterstitialReady())
    {
      AMRSDK.loadInterstitial();
    }
  }

  public override bool IsInterstitialShowing()
  {
    return AMRSDK.isInterstitialShowing();
  }

  public override bool IsInterstitialReady()
  {
    return AMRSDK.isInterstitialReady();
  }

  public override void ShowInterstitial()
  {
    AMRSDK.showInterstitial();
  }

  #endregion // Interstitial

  #region Banner

  public override void LoadBanner()
  {
    AMRSDK.loadBanner(AMRSDKBannerPosition.BannerPositionBottom, false);
  }

  public override void ShowBanner()
  {
    isBannerVisible = true;

    AMRSDK.showBanner();
  }

  public override void HideBanner()
  {
    isBannerVisible = false;

    AMRSDK.hideBanner();
  }

  public override bool IsBannerVisible()
  {
    return isBannerVisible;
  }

  #endregion // Banner

  #region Rewarded

  public override void LoadRewarded()
  {
    AMRSDK.loadRewardedVideo();
  }

  public override bool IsRewardedReady()
  {
    return AMRSDK.isRewardedVideoReady();
  }

  public override bool IsRewardedShowing()
  {
    return AMRSDK.isRewardedVideoShowing();
  }

  public override void ShowRewarded(RewardedCallback rewardedCallback)
  {
    this.rewardedCallback = rewardedCallback;

    AMRSDK.showRewardedVideo();
  }

  /// <summary>
  /// Whichever of dismiss and complete fires first decides the result, and clearing the field makes
  /// the later event do nothing. For example, complete then dismiss reports true once.
  /// </summary>
  private void OnRewardedVideoDismiss()
  {
    if (rewardedCallback != null)
    {
      rewardedCallback(false);
    }

    rewardedCallback = null;
  }

  private void OnRewardedVideoComplete()
  {
    if (rewardedCallback != null)
    {
      rewardedCallback(true);
    }

    rewardedCallback = null;
  }

    #endregion // Rewarded
    }
