// The host's side of the stand-in engine (what the Unity player does): scenes, frames, input, reset, log.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        private static TextWriter log;
        private static bool inFrame;

        // Run by Reset after everything is destroyed (stand-ins clear their caches: Resources, PlayerPrefs, tweens...).
        internal static Action OnReset;

        // Run every frame after LateUpdate (DOTween's update).
        internal static Action OnLateFrame;

        // Where Debug.Log & co write; Console.Out unless set.
        public static TextWriter Log
        {
            get { return log ?? Console.Out; }
            set { log = value; }
        }

        public static void RegisterScene(string name, Action build)
        {
            SceneManager.builders[name] = build;
        }

        // One frame of 1/60 s (times Time.timeScale) of game time.
        public static void Frame()
        {
            if (inFrame)
            {
                Debug.LogError("Host.Frame called from inside a frame");
                return;
            }
            inFrame = true;
            try
            {
                Lifecycle.RunFrame();
            }
            finally
            {
                inFrame = false;
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60.0 - 1e-6);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void Reset()
        {
            Lifecycle.Reset();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            OnReset?.Invoke();
        }

        public static void SetMousePosition(Vector2 screen)
        {
            Input.mousePosition = new Vector3(screen.x, screen.y, 0f);
        }

        // GetMouseButtonDown is true for the next frame only; GetMouseButton until MouseUp.
        public static void MouseDown()
        {
            Input.mouseHeld = true;
            Input.mouseDown = true;
        }

        public static void MouseUp()
        {
            Input.mouseHeld = false;
            Input.mouseUp = true;
        }

        // GetKeyDown and GetKey for the next frame, GetKeyUp the frame after.
        public static void PressKey(KeyCode key)
        {
            Input.keysDown.Add(key);
            Input.keysHeld.Add(key);
            Input.keysToRelease.Add(key);
        }

        public static void ApplicationPause(bool paused)
        {
            Lifecycle.SendToAll(m => m.OnApplicationPause, paused);
        }

        public static void ApplicationQuit()
        {
            Lifecycle.SendToAll(m => m.OnApplicationQuit);
        }
    }
}
