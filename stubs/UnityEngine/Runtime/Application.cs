// Stand-in for UnityEngine's Application (Unity engine, not available here).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string dataPath;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static bool isMobilePlatform
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string identifier
        {
            get { return "com.example.ignis"; }
        }

        // English unless the host (or a test) sets another.
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        // $IGNIS_DATA, else ./save; the host may set it. Created when asked for.
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("IGNIS_DATA");
                    dataPath = Path.GetFullPath(string.IsNullOrEmpty(env) ? "save" : env);
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value == null ? null : Path.GetFullPath(value); }
        }

        public static void OpenURL(string url)
        {
            Host.Log.WriteLine("OpenURL: " + url);
        }
    }
}
