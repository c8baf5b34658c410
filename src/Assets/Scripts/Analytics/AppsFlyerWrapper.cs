/*
 * Setup configures the dev key and the platform's app id and then starts the SDK. The two send
 * methods pass string-only parameter dictionaries to trackRichEvent.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyerWrapper
{
    private const string devKey = "YOUR_APPSFLYER_DEV_KEY";        // This is your AppsFlyer Dev-Key
    private const string iosAppId = "YOUR_IOS_APP_ID";
    private const string androidPackageName = "YOUR_ANDROID_PACKAGE_NAME";

    public static void Setup()
    {
        Debug.Log("AppsFlyer Setup!");

        // These are the mandatory parameters.
        AppsFlyer.setIsDebug(false);                                   // Set to true (temporarily) for getting more logs in LogCat (filter by "AppsFlyer")
        AppsFlyer.setAppsFlyerKey(devKey);
        // iOS players use the iOS app id; every other platform, the editor included, gets the
        // Android package name.
        AppsFlyer.setAppID(Application.platform == RuntimePlatform.IPhonePlayer ? iosAppId : androidPackageName);
        AppsFlyer.init(devKey);
    }

    public static void SendInAppPurchaseEvent(string productEventName, string isoCurrencyCode, string price)
    {
        Dictionary<string, string> paras = new Dictionary<string, string>();
        paras.Add("af_currency", isoCurrencyCode);
        paras.Add("af_revenue", price);
        paras.Add("af_quantity", "1");
        // The level is sent with every purchase, even outside a game scene, whereas the Unity and
        // Facebook helpers check IsGameScene first.
        paras.Add("af_level", string.Empty + CustomSceneManager.CurrentLevel);
        AppsFlyer.trackRichEvent(productEventName, paras);
    }

    public static void SendCustomEvent(string eventName)
    {
        Dictionary<string, string> paras = new Dictionary<string, string>();
        AppsFlyer.trackRichEvent(eventName, paras);
    }
}
