// Stand-in for UnityEngine's Debug (Unity engine, not available here): one line per message to Host.Log.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get; set; }

        public static void Log(object message)
        {
            Host.Log.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Host.Log.WriteLine("[W] " + message);
        }

        public static void LogError(object message)
        {
            Host.Log.WriteLine("[E] " + message);
        }

        public static void LogException(Exception exception)
        {
            LogError(exception);
        }
    }
}
