// Stand-in for the AppsFlyer Unity SDK's AppsFlyer class (attribution SDK, not available here): prints each call.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Each call is only written to Host.Log; the AppsFlyer SDK itself sends these calls to the
/// AppsFlyer service.
/// </summary>
public static class AppsFlyer
{
    public static void setIsDebug(bool shouldEnable)
    {
        Host.Log.WriteLine("AppsFlyer setIsDebug: " + shouldEnable);
    }

    public static void setAppsFlyerKey(string key)
    {
        Host.Log.WriteLine("AppsFlyer setAppsFlyerKey: " + ParamFormat.OneLine(key));
    }

    public static void setAppID(string appleAppId)
    {
        Host.Log.WriteLine("AppsFlyer setAppID: " + ParamFormat.OneLine(appleAppId));
    }

    public static void init(string devKey)
    {
        Host.Log.WriteLine("AppsFlyer init: " + ParamFormat.OneLine(devKey));
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Host.Log.WriteLine("AppsFlyer trackRichEvent: " + ParamFormat.OneLine(eventName) + " " + ParamFormat.Format(eventValues));
    }
}
