/*
 * Sends each game event to several analytics back ends. Most public Send methods build an event
 * name and parameters and pass them to the private UnitySendEvent and FacebookSendEvent helpers;
 * some also forward to GameAnalyticsWrapper and AppsFlyerWrapper. Both helpers append shared
 * context to every event they send: the level when in a game scene, the A/B test group, the
 * current day, the data version and the first-open date. Unity events also get a per-event
 * sequence number.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Wrapper class to use Unity Analytics and Facebook together.
/// </summary>
public static class AnalyticsWrapper
{
    private const string Currency = "currency";
    private const string Price = "price"; 
    private const string ProductName = "product_name";
    private const string ClassName = "class_name";
    private const string ThemeName = "theme_name";
    private const string HintPackName = "hint_pack_name";
	private const string Day = "day";
	private const string Group = "group";

	private const string DataVersion = "data_version";
	private const string FirstOpenDate = "first_open_date";
	/// <summary>
	/// Short key under which UnitySendEvent stores the value from GetSequenceNo; Facebook events
	/// carry no sequence number.
	/// </summary>
	private const string SequenceNo = "sn";

    private static void SendEditorDebug(string eventName)
    {
       	Debug.Log("Event: " + eventName);
    }

    public static void SendLevelStart()
    {
        UnitySendEvent("level_start");
        FacebookSendEvent("level_start");
        // Level start and completion also reach GameAnalytics as progression events keyed by
        // CustomSceneManager.CurrentLevel.
        GameAnalyticsWrapper.SendLevelStart();
    }

    public static void SendLevelCompleted()
    {
        UnitySendEvent("level_completed");
        // Facebook gets its standard level-achieved event name while Unity keeps the game's own
        // name, as SendPreviewButton does with the content-view name.
        FacebookSendEvent("fb_mobile_level_achieved");
        GameAnalyticsWrapper.SendLevelComplete();
    }

    public static void SendRestart()
    {
        UnitySendEvent("restart");
        FacebookSendEvent("restart");
    }

    public static void SendPause()
    {
        UnitySendEvent("pause");
        FacebookSendEvent("pause");
    }

    public static void SendShowHintClicked()
    {
        UnitySendEvent("show_hint_clicked");
        FacebookSendEvent("show_hint_clicked");
    }

    public static void SendShowHintUsed()
    {
        UnitySendEvent("show_hint_used");
        FacebookSendEvent("show_hint_used");
    }

    /// <summary>
    /// The diamond price goes only to GameAnalytics, where it is recorded as Diamond currency
    /// spent; Unity and Facebook get just the pack name.
    /// </summary>
    public static void SendHintBuyEvent(string hintPackName, int priceInDiamonds)
    {
        // Unity and Facebook need separate dictionaries because each helper appends its context
        // keys with Add. If they shared one, the second helper's group and day keys would already
        // exist and Add would throw.
        Dictionary<string, object> uParameters = new Dictionary<string, object>();
        uParameters.Add(HintPackName, hintPackName);
        UnitySendEvent("hint_buy", uParameters);

        Dictionary<string, object> fParameters = new Dictionary<string, object>();
        fParameters.Add(HintPackName, hintPackName);
        FacebookSendEvent("hint_buy", fParameters);

        GameAnalyticsWrapper.SendHintBuyEvent(hintPackName, priceInDiamonds);
    }

    public static void SendThemeMenu(string className)
    {
        Dictionary<string, object> uParameters = new Dictionary<string, object>();
        uParameters.Add(ClassName, className);
        UnitySendEvent("theme_menu_button", uParameters);
        Dictionary<string, object> fParameters = new Dictionary<string, object>();
        fParameters.Add(ClassName, className);
        FacebookSendEvent("theme_menu_button", fParameters);
    }

    public static void SendPreviewButton(int themeIdx)
    {
        Dictionary<string, object> uParameters = new Dictionary<string, object>();
        // The theme index goes under Facebook's standard content id key for both back ends.
        uParameters.Add("fb_content_id", themeIdx);
        UnitySendEvent("preview_button", uParameters);
        Dictionary<string, object> fParameters = new Dictionary<string, object>();
        fParameters.Add("fb_content_id", themeIdx);
        FacebookSendEvent("fb_mobile_content_view", fParameters);
    }

    /// <summary>
    /// Only this buy path, not SendThemeUseButton, records a GameAnalytics diamond sink of
    /// theme.price.
    /// </summary>
    public static void SendThemeBuyButton(string className, GameTheme theme)
    {
        Dictionary<string, object> uParameters = new Dictionary<string, object>();
        uParameters.Add(ClassName, className);
        uParameters.Add("fb_content_id", theme.id);
        uParameters.Add(ThemeName, theme.themeName);
        UnitySendEvent("theme_buy_button", uParameters);
        Dictionary<string, object> fParameters = new Dictionary<string, object>();
        fParameters.Add(ClassName, className);
        fParameters.Add("fb_content_id", theme.id);
        fParameters.Add(ThemeName, theme.themeName);
        FacebookSendEvent("theme_buy_button", fParameters);
        GameAnalyticsWrapper.SendThemeBuyEvent(theme);
    }

    public static void SendThemeUseButton(string className, GameTheme theme)
    {
        Dictionary<string, object> uParameters = new Dictionary<string, object>();
        uParameters.Add(ClassName, className);
        uParameters.Add("fb_content_id", theme.id);
        uParameters.Add(ThemeName, theme.themeName);
        UnitySendEvent("theme_use", uParameters);
        Dictionary<string, object> fParameters = new Dictionary<string, object>();
        fParameters.Add(ClassName, className);
        fParameters.Add("fb_content_id", theme.id);
        fParameters.Add(ThemeName, theme.themeName);
        FacebookSendEvent("theme_use", fParameters);
    }

    public static void SendRateUs(string className)
    {
        Dictionary<string, object> uParameters = new Dictionary<string, object>();
        uParameters.Add(ClassName, className);
        UnitySendEvent("rate_us", uParameters);
        Dictionary<string, object> fParameters = new Dictionary<string, object>();
        fParameters.Add(ClassName, className);
        FacebookSendEvent("rate_us", fParameters);
    }

    public static void SendShare()
    {
        UnitySendEvent("share");
        FacebookSendEvent("share");
    }

    public static void SendInterstitial()
    {
        UnitySendEvent("inter");
        FacebookSendEvent("inter");
        // The ad events are the ones that also reach AppsFlyer, and they reach GameAnalytics as
        // design events with value 1.
        GameAnalyticsWrapper.SendDesignEvent("inter", 1f);
        AppsFlyerWrapper.SendCustomEvent("inter");
    }

    public static void SendRewardedStart()
    {
        UnitySendEvent("rewarded_start");
        FacebookSendEvent("rewarded_start");
        GameAnalyticsWrapper.SendDesignEvent("rewarded_start", 1f);
        AppsFlyerWrapper.SendCustomEvent("rewarded_start");
    }

    public static void SendRewardedEnd()
    {
        UnitySendEvent("rewarded_end");
        FacebookSendEvent("rewarded_end");
        GameAnalyticsWrapper.SendDesignEvent("rewarded_end", 1f);
        AppsFlyerWrapper.SendCustomEvent("rewarded_end");

    }

    /// <summary>
    /// Sends the A/B group only to Facebook. FacebookManager calls this from its init callback once
    /// initialization has succeeded, so FacebookSendEvent's initialization check does not drop it.
    /// </summary>
    public static void SendABTestGroupEventFacebook()
    {
        FacebookSendEvent("ab_test_" + ABTest.Group);
    }

	/// <summary>
	/// Counterpart for GameAnalytics and Unity, with the group value appended to the event name;
	/// Facebook is not included here.
	/// </summary>
	public static void SendABTestGroupEvent()
	{
		string eventName = "ab_test_" + ABTest.Group;
		GameAnalyticsWrapper.SendDesignEvent(eventName, 1f);
		UnitySendEvent(eventName);
    }

    public static void SendDailyRewardButtonClicked()
    {
        UnitySendEvent("daily_reward_button");
        FacebookSendEvent("daily_reward_button");
    }

    public static void SendDailyReward()
    {
        UnitySendEvent("daily_reward");
        FacebookSendEvent("daily_reward");
    }

    public static void SendSupportButtonClicked()
    {
        UnitySendEvent("support_button");
        FacebookSendEvent("support_button");
    }

    public static void SendPauseMenuLevelButton()
    {
        UnitySendEvent("pause_menu_level_button");
        FacebookSendEvent("pause_menu_level_button");
    }

    public static void SendDiamondMenuButtonClicked()
    {
        UnitySendEvent("diamond_menu_button");
        FacebookSendEvent("diamond_menu_button");
    }

    /// <summary>
    /// Uses the product id itself as the event name. Price and currency come from the store
    /// metadata. localizedPrice is cast to float for Facebook's purchase log and turned into text
    /// for AppsFlyer by concatenation, which formats it with the current culture.
    /// </summary>
    public static void SendPurchaseEvent(string productName, string className, UnityEngine.Purchasing.ProductMetadata metaData)
    {
        Dictionary<string, object> uParameters = new Dictionary<string, object>();
        uParameters.Add(Currency, metaData.isoCurrencyCode);
        uParameters.Add(Price, metaData.localizedPrice);
        uParameters.Add(ClassName, className);
        UnitySendEvent(productName, uParameters);
        Dictionary<string, object> fParameters = new Dictionary<string, object>();
        fParameters.Add(Currency, metaData.isoCurrencyCode);
        fParameters.Add(Price, metaData.localizedPrice);
        fParameters.Add(ClassName, className);
        FacebookSendEvent(productName, fParameters);

        FacebookSendPurchaseEvent(productName, metaData.isoCurrencyCode, (float)metaData.localizedPrice);
        AppsFlyerWrapper.SendInAppPurchaseEvent(productName, metaData.isoCurrencyCode, metaData.localizedPrice + string.Empty);
        GameAnalyticsWrapper.SendPurchaseEvent(productName, className, metaData);
    }

    public static void SendInvalidPurchase(string productName)
    {
        Dictionary<string, object> uParameters = new Dictionary<string, object>();
        uParameters.Add(ProductName, productName);
        UnitySendEvent("invalid_purchase", uParameters);
        Dictionary<string, object> fParameters = new Dictionary<string, object>();
        fParameters.Add(ProductName, productName);
        FacebookSendEvent("invalid_purchase", fParameters);
    }

    /// <summary>
    /// Appends the shared context to the caller's dictionary in place and sends it as a Unity
    /// Analytics custom event. Because Add throws on an existing key, callers must not already use
    /// level_index, group, day, data_version, first_open_date or sn. level_index is added only in a
    /// game scene. Each call consumes one sequence number.
    /// </summary>
    private static void UnitySendEvent(string eventName, Dictionary<string, object> uParameters = null)
    {
        if (uParameters == null)
        {
            uParameters = new Dictionary<string, object>();
        }
        if (CustomSceneManager.IsGameScene)
        {
            uParameters.Add("level_index", CustomSceneManager.CurrentLevel);
        }
		uParameters.Add(Group, ABTest.Group);
        // The day is sent as text, built by concatenating it with an empty string.
        uParameters.Add(Day, string.Empty + Pelnelin.DalDay.GetCurrentDay());

		uParameters.Add(DataVersion, DataManager.Data.dataVersion);
        uParameters.Add(FirstOpenDate, Pelnelin.DalDay.GetFirstOpenDate());
		uParameters.Add(SequenceNo, GetSequenceNo());

        UnityEngine.Analytics.Analytics.CustomEvent(eventName, uParameters);
    }

    /// <summary>
    /// Adds the same context as UnitySendEvent, but uses fb_level for the level and adds no
    /// sequence number. When FB.IsInitialized is false the event is neither sent nor kept and only
    /// a warning is logged, so events raised before initialization completes are lost.
    /// </summary>
    private static void FacebookSendEvent(string eventName, Dictionary<string, object> fParameters = null)
    {
		if(FB.IsInitialized)
        {
            if (fParameters == null)
            {
                fParameters = new Dictionary<string, object>();
            }
            if (CustomSceneManager.IsGameScene)
            {
                fParameters.Add("fb_level", CustomSceneManager.CurrentLevel);
            }
            fParameters.Add(Group, ABTest.Group);
            fParameters.Add(Day, string.Empty + Pelnelin.DalDay.GetCurrentDay());

            fParameters.Add(DataVersion, DataManager.Data.dataVersion);
            fParameters.Add(FirstOpenDate, Pelnelin.DalDay.GetFirstOpenDate());

            FB.LogAppEvent(eventName, null, fParameters);
		}
		else
		{
			Debug.LogWarning("**FACEBOOK** not initialized");
		}
    }

    /// <summary>
    /// Logs the price and currency with the product name as a parameter. Returns silently when
    /// FB.IsInitialized is false, whereas FacebookSendEvent logs a warning. Setting the key through
    /// the indexer cannot throw on a duplicate key.
    /// </summary>
    public static void FacebookSendPurchaseEvent(string productName, string isoCurrency, float localizedPrice)
    {
        if (!FB.IsInitialized)
        {
            return;
        }
        Dictionary<string, object> fParameters = new Dictionary<string, object>();
        fParameters[ProductName] = productName;

        FB.LogPurchase(localizedPrice, isoCurrency, fParameters);
    }

	/// <summary>
	/// Returns the current counter and then increments it, so a stored value of 0 gives events 0,
	/// 1, 2 and so on. The counter lives in DataManager.Data, and this method does not call
	/// DataManager.Save itself.
	/// </summary>
	public static long GetSequenceNo()
	{
		long res = DataManager.Data.eventSequenceNo;
		DataManager.Data.eventSequenceNo++;
		return res;
	}
}
