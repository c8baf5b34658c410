// Stand-in for UnityEngine.SceneManagement (Unity engine, not available here): scenes are builders the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int handle;
        private string sceneName;

        internal Scene(int handle, string name)
        {
            this.handle = handle;
            sceneName = name;
        }

        public string name
        {
            get { return sceneName ?? ""; }
        }
    }

    public static class SceneManager
    {
        internal const int DontDestroyOnLoadHandle = -1;
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<KeyValuePair<string, AsyncOperation>> pending = new List<KeyValuePair<string, AsyncOperation>>();
        private static Scene active;
        private static int nextHandle = 1;

        public static event Action<Scene, Scene> activeSceneChanged;

        internal static int ActiveHandle
        {
            get { return active.handle; }
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        // Both forms load at the start of the next frame.
        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
                return null;
            }
            var operation = new AsyncOperation();
            pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, operation));
            return operation;
        }

        // Frame start: each load asked for before this frame destroys the scene objects (not DontDestroyOnLoad), then builds the new scene.
        internal static void LoadPending()
        {
            KeyValuePair<string, AsyncOperation>[] loads = pending.ToArray();
            pending.Clear();
            foreach (KeyValuePair<string, AsyncOperation> load in loads)
            {
                foreach (GameObject root in Lifecycle.Roots.ToArray())
                {
                    if (root.sceneHandle != DontDestroyOnLoadHandle)
                    {
                        Lifecycle.DestroyNow(root);
                    }
                }
                Scene old = active;
                active = new Scene(nextHandle++, load.Key);
                Lifecycle.BeginDefer();
                try
                {
                    builders[load.Key]();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    Lifecycle.EndDefer();
                }
                load.Value.isDone = true;
                try
                {
                    activeSceneChanged?.Invoke(old, active);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void Reset()
        {
            pending.Clear();
            active = default(Scene);
            activeSceneChanged = null;
        }
    }
}
