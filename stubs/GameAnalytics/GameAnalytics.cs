// Stand-in for GameAnalyticsSDK.GameAnalytics (GameAnalytics Unity SDK, not available here): prints each call.
using UnityEngine;
using UnityEngine.Analytics;

namespace GameAnalyticsSDK
{
    /// <summary>
    /// Every method here only prints its arguments, while the real SDK sends events to the
    /// GameAnalytics servers.
    /// </summary>
    public static class GameAnalytics
    {
        public static void Initialize()
        {
            Host.Log.WriteLine("GameAnalytics Initialize");
        }

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            Host.Log.WriteLine("GameAnalytics BusinessEvent: " + ParamFormat.OneLine(currency) + " " + amount + " "
                + ParamFormat.OneLine(itemType) + " " + ParamFormat.OneLine(itemId) + " cart=" + ParamFormat.OneLine(cartType));
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Host.Log.WriteLine("GameAnalytics ResourceEvent: " + flowType + " " + ParamFormat.OneLine(currency) + " "
                + ParamFormat.Value(amount) + " " + ParamFormat.OneLine(itemType) + " " + ParamFormat.OneLine(itemId));
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Host.Log.WriteLine("GameAnalytics ProgressionEvent: " + progressionStatus + " " + ParamFormat.OneLine(progression01));
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Host.Log.WriteLine("GameAnalytics DesignEvent: " + ParamFormat.OneLine(eventName) + " " + ParamFormat.Value(eventValue));
        }
    }
}
