/*
 * Translates game events into GameAnalytics calls. Real-money purchases become business events,
 * and diamond gains and spending become resource events in the Diamond currency. Level start and
 * completion become progression events keyed by the level number as text, and other events become
 * design events.
 */
using GameAnalyticsSDK;
using UnityEngine.Purchasing;

/// <summary>
/// Wrapper class to use Game Analytics.
/// </summary>
public static class GameAnalyticsWrapper
{
    private const string GaCurrency = "Diamond";
    private const string GaItemTypeDiamondPack = "DiamondPack";
    private const string GaItemTypeTheme = "Theme";
    private const string GaItemTypeHint = "Hint";
    private const string GaItemTypeOthers = "Other";

    public static void SendPurchaseEvent(string productName, string className, ProductMetadata metaData)
    {
        // Converts the price to hundredths, truncating: 1.99 becomes 199 and 0.999 becomes 99.
        int amount = (int)(metaData.localizedPrice * 100); //cent
        if(productName == "remove_ads")
        {
            GameAnalytics.NewBusinessEvent(metaData.isoCurrencyCode, amount, GaItemTypeOthers, productName, className);
        }
        else
        {
             GameAnalytics.NewBusinessEvent(metaData.isoCurrencyCode, amount, GaItemTypeDiamondPack, productName, className);

             // A product name not listed below records a source of 0 diamonds. The amounts here
             // must match those granted in IAPManager.ProcessPurchase.
             int diamonds = 0;
             if(productName == "diamonds_100")
             {
                diamonds = 100;
             }
            else if(productName == "diamonds_300")
             {
                diamonds = 300;
             }
            else if(productName == "diamonds_750")
             {
                diamonds = 750;
             }
            else if(productName == "diamonds_1500")
             {
                diamonds = 1500;
             }
             GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, GaCurrency, diamonds, GaItemTypeDiamondPack, productName);
        }     
    }

    public static void SendThemeBuyEvent(GameTheme theme)
    {
        // Theme purchases are a sink: theme.price diamonds leave the balance, tagged with the
        // theme name.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, GaCurrency, theme.price, GaItemTypeTheme, theme.themeName);
    }

    public static void SendHintBuyEvent(string hintPackName, int priceInDiamonds)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, GaCurrency, priceInDiamonds, GaItemTypeHint, hintPackName);
    }

    public static void SendLevelStart()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, CustomSceneManager.CurrentLevel + string.Empty);
    }

    public static void SendLevelComplete()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, CustomSceneManager.CurrentLevel + string.Empty);
    }

    public static void SendDesignEvent(string name, float value)
    {
        GameAnalytics.NewDesignEvent(name, value);
    }
}
