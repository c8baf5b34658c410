// Stand-in for UnityEngine's Input and Touch (Unity engine, not available here): fed by Host, one-frame flags.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public int fingerId { get; set; }
    }

    public static class Input
    {
        internal static bool mouseHeld;
        internal static bool mouseDown;
        internal static bool mouseUp;
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysToRelease = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static int touchCount
        {
            // Always 0 in this stub, whereas Unity reports the number of fingers currently
            // touching the screen.
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            throw new System.ArgumentException("Index out of bounds.");
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 is tracked in this stub, so GetMouseButtonDown and GetMouseButtonUp
            // give false for the right (1) and middle (2) buttons, which Unity does report.
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        // After each frame: pressed keys are released (GetKeyUp next frame), down/up flags end.
        internal static void EndFrame()
        {
            mouseDown = false;
            mouseUp = false;
            keysDown.Clear();
            keysUp.Clear();
            foreach (KeyCode key in keysToRelease)
            {
                keysHeld.Remove(key);
                keysUp.Add(key);
            }
            keysToRelease.Clear();
        }

        internal static void Reset()
        {
            mouseHeld = false;
            mouseDown = false;
            mouseUp = false;
            keysHeld.Clear();
            keysDown.Clear();
            keysUp.Clear();
            keysToRelease.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
