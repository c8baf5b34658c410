// Stand-in for the Facebook Unity SDK's FB (Facebook.Unity, not available here): prints each call.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Analytics;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        static FB()
        {
            Host.OnReset += () => IsInitialized = false;
        }

        public static bool IsInitialized { get; private set; }

        // Initializes at once and calls back (the real SDK answers later).
        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            Host.Log.WriteLine("Facebook Init");
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            // Only prints; the real SDK logs an app activation event to Facebook.
            Host.Log.WriteLine("Facebook ActivateApp");
        }

        /// <summary>
        /// Only prints the event and its sorted parameters; the real SDK sends it to Facebook.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string value = valueToSum.HasValue ? " " + ParamFormat.Value(valueToSum.Value) : string.Empty;
            Host.Log.WriteLine("Facebook LogAppEvent: " + ParamFormat.OneLine(logEvent) + value + " " + ParamFormat.Format(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Host.Log.WriteLine("Facebook LogPurchase: " + logPurchase.ToString(CultureInfo.InvariantCulture) + " "
                + ParamFormat.OneLine(currency) + " " + ParamFormat.Format(parameters));
        }
    }
}
