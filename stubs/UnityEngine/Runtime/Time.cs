// Stand-in for UnityEngine's Time (Unity engine, not available here): the simulated clocks that Host.Frame advances.
namespace UnityEngine
{
    public static class Time
    {
        internal static double gameTime;
        internal static double fixedTimeValue;
        internal static double unscaledTimeValue;
        internal static float frameDelta;
        internal static bool inFixedStep;

        public static float time
        {
            get { return (float)(inFixedStep ? fixedTimeValue : gameTime); }
        }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        /// <summary>
        /// Reads a simulated clock here; in Unity it is wall-clock time.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return (float)unscaledTimeValue; }
        }

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            gameTime = 0;
            fixedTimeValue = 0;
            unscaledTimeValue = 0;
            frameDelta = 0f;
            inFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
