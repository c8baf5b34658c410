// Stand-in for UnityEngine.Analytics.Analytics (Unity Analytics service, not available here): prints each event.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Host.Log.WriteLine("Analytics: " + ParamFormat.OneLine(customEventName) + " " + ParamFormat.Format(eventData));
            return AnalyticsResult.Ok;
        }
    }
}
