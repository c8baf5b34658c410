// Stand-in for Unity's player loop (Unity engine, not available here): messages, deferred Awake, coroutines, destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal enum Wait
        {
            NextFrame,
            Seconds,
            FixedUpdate,
            Async,
            Coroutine
        }

        // The messages a MonoBehaviour type receives, found once per type (most derived declaration wins).
        internal sealed class Messages
        {
            private static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();

            internal readonly MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy;
            internal readonly MethodInfo OnApplicationPause, OnApplicationQuit, OnRenderImage;

            private Messages(Type type)
            {
                Awake = Find(type, "Awake");
                OnEnable = Find(type, "OnEnable");
                Start = Find(type, "Start");
                FixedUpdate = Find(type, "FixedUpdate");
                Update = Find(type, "Update");
                LateUpdate = Find(type, "LateUpdate");
                OnDisable = Find(type, "OnDisable");
                OnDestroy = Find(type, "OnDestroy");
                OnApplicationPause = Find(type, "OnApplicationPause", typeof(bool));
                OnApplicationQuit = Find(type, "OnApplicationQuit");
                OnRenderImage = Find(type, "OnRenderImage", typeof(RenderTexture), typeof(RenderTexture));
            }

            internal static Messages Of(Type type)
            {
                if (!cache.TryGetValue(type, out Messages messages))
                {
                    messages = new Messages(type);
                    cache[type] = messages;
                }
                return messages;
            }

            private static MethodInfo Find(Type type, string name, params Type[] parameters)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo method = t.GetMethod(name, flags, null, parameters, null);
                    if (method != null)
                    {
                        return method;
                    }
                }
                return null;
            }
        }

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<GameObject> deferred = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        private static int deferDepth;
        private static long fixedSteps;
        private static RenderTexture renderSource;
        private static RenderTexture renderDestination;

        internal static bool Deferring
        {
            get { return deferDepth > 0; }
        }

        // While deferring, objects that get components or become active wait for EndDefer to get Awake/OnEnable.
        internal static void BeginDefer()
        {
            deferDepth++;
        }

        internal static void EndDefer()
        {
            if (deferDepth > 0)
            {
                deferDepth--;
            }
            while (deferDepth == 0 && deferred.Count > 0)
            {
                GameObject[] batch = deferred.OrderBy(go => go.transform.Depth()).ToArray();
                deferred.Clear();
                foreach (GameObject go in batch)
                {
                    ActivateTree(go);
                }
            }
        }

        internal static void Touched(GameObject go)
        {
            if (deferDepth > 0)
            {
                deferred.Add(go);
            }
        }

        internal static object Call(MonoBehaviour target, MethodInfo method, params object[] args)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // ---- activation ----

        internal static void Activate(GameObject go)
        {
            if (deferDepth > 0)
            {
                deferred.Add(go);
            }
            else
            {
                ActivateTree(go);
            }
        }

        private static void ActivateTree(GameObject go)
        {
            if (go.isDestroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Wake(behaviour);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    ActivateTree(child.gameObject);
                }
            }
        }

        // Awake once, then OnEnable if enabled; queues Start.
        internal static void Wake(MonoBehaviour behaviour)
        {
            if (behaviour.isDestroyed || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                behaviour.messages = Messages.Of(behaviour.GetType());
                behaviours.Add(behaviour);
                Call(behaviour, behaviour.messages.Awake);
                if (behaviour.isDestroyed || !behaviour.gameObject.activeInHierarchy)
                {
                    return;
                }
            }
            if (behaviour.enabled && !behaviour.enabledCalled)
            {
                behaviour.enabledCalled = true;
                if (!behaviour.started && !behaviour.startQueued)
                {
                    behaviour.startQueued = true;
                    pendingStart.Add(behaviour);
                }
                Call(behaviour, behaviour.messages.OnEnable);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Disable(behaviour);
                    StopCoroutines(behaviour);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        private static void Disable(MonoBehaviour behaviour)
        {
            if (behaviour.enabledCalled)
            {
                behaviour.enabledCalled = false;
                Call(behaviour, behaviour.messages.OnDisable);
            }
        }

        internal static void EnabledChanged(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken || behaviour.isDestroyed || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!behaviour.enabled)
            {
                Disable(behaviour);
            }
            else if (deferDepth > 0)
            {
                deferred.Add(behaviour.gameObject);
            }
            else
            {
                Wake(behaviour);
            }
        }

        // ---- destroying ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.gameTime + delay));
        }

        private static void RunDueDestroys()
        {
            while (true)
            {
                var due = new List<Object>();
                pendingDestroys.RemoveAll(entry =>
                {
                    bool ready = entry.Value <= Time.gameTime + 1e-9;
                    if (ready)
                    {
                        due.Add(entry.Key);
                    }
                    return ready;
                });
                if (due.Count == 0)
                {
                    return;
                }
                foreach (Object obj in due)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.isDestroyed)
            {
                return;
            }
            if ((obj as GameObject ?? (obj as Component)?.gameObject)?.isAsset == true)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour)
                {
                    Disable(behaviour);
                    StopCoroutines(behaviour);
                    if (behaviour.awoken)
                    {
                        Call(behaviour, behaviour.messages.OnDestroy);
                    }
                }
                component.isDestroyed = true;
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        // OnDisable for the live behaviours of the tree, then OnDestroy (parents first), then gone.
        private static void DestroyGameObject(GameObject go)
        {
            if (go.destroying)
            {
                return;
            }
            ForTree(go, g => g.destroying = true);
            if (go.activeInHierarchy)
            {
                Deactivate(go);
            }
            ForTree(go, g =>
            {
                foreach (Component component in g.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour && behaviour.awoken && !behaviour.isDestroyed)
                    {
                        StopCoroutines(behaviour);
                        Call(behaviour, behaviour.messages.OnDestroy);
                    }
                }
            });
            Transform parent = go.transform.parentTransform;
            if (parent != null)
            {
                parent.children.Remove(go.transform);
            }
            else
            {
                Roots.Remove(go);
            }
            ForTree(go, MarkDestroyed);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.isDestroyed = true;
            go.components.ForEach(c => c.isDestroyed = true);
        }

        private static void ForTree(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                ForTree(child.gameObject, action);
            }
        }

        // ---- finding ----

        // Active objects in pre-order over the roots of the loaded scenes (incl. DontDestroyOnLoad), never assets.
        internal static IEnumerable<GameObject> LiveObjects()
        {
            var stack = new Stack<GameObject>();
            for (int i = Roots.Count - 1; i >= 0; i--)
            {
                stack.Push(Roots[i]);
            }
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                if (go.isDestroyed || !go.activeSelf || go.isAsset)
                {
                    continue;
                }
                yield return go;
                List<Transform> children = go.transform.children;
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    stack.Push(children[i].gameObject);
                }
            }
        }

        internal static List<Object> FindLive(Type type, bool firstOnly)
        {
            var found = new List<Object>();
            foreach (GameObject go in LiveObjects().ToArray())
            {
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component component in go.components)
                {
                    if (type.IsInstanceOfType(component) && !component.isDestroyed)
                    {
                        found.Add(component);
                    }
                }
                if (firstOnly && found.Count > 0)
                {
                    break;
                }
            }
            return found;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(Coroutine coroutine)
        {
            if (!coroutine.done)
            {
                Finish(coroutine);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner == (object)owner && !coroutine.done)
                {
                    Finish(coroutine);
                }
            }
        }

        // Runs a coroutine until it yields something to wait for; nested enumerators run on its stack.
        private static void Step(Coroutine coroutine)
        {
            if (coroutine.running)
            {
                return;
            }
            coroutine.running = true;
            try
            {
                while (!coroutine.done)
                {
                    IEnumerator top = coroutine.stack.Peek();
                    bool more;
                    try
                    {
                        more = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        Finish(coroutine);
                        return;
                    }
                    if (coroutine.done)
                    {
                        return;
                    }
                    if (!more)
                    {
                        coroutine.stack.Pop();
                        if (coroutine.stack.Count == 0)
                        {
                            Finish(coroutine);
                            return;
                        }
                        continue;
                    }
                    object yielded = top.Current;
                    if (yielded is IEnumerator nested)
                    {
                        coroutine.stack.Push(nested);
                        continue;
                    }
                    if (yielded is Coroutine other)
                    {
                        if (other.done)
                        {
                            continue;
                        }
                        coroutine.wait = Wait.Coroutine;
                        coroutine.waitingOn = other;
                        other.waiters.Add(coroutine);
                        return;
                    }
                    coroutine.waitingOn = yielded;
                    coroutine.stamp = Time.frameCount;
                    if (yielded is WaitForSeconds seconds)
                    {
                        coroutine.wait = Wait.Seconds;
                        coroutine.until = Time.gameTime + seconds.seconds;
                    }
                    else if (yielded is WaitForFixedUpdate)
                    {
                        coroutine.wait = Wait.FixedUpdate;
                        coroutine.stamp = fixedSteps;
                    }
                    else if (yielded is AsyncOperation)
                    {
                        coroutine.wait = Wait.Async;
                    }
                    else
                    {
                        coroutine.wait = Wait.NextFrame;
                    }
                    return;
                }
            }
            finally
            {
                coroutine.running = false;
            }
        }

        // Ends a coroutine (finished, failed or stopped); whoever waits for it goes on at once.
        private static void Finish(Coroutine coroutine)
        {
            coroutine.done = true;
            coroutine.stack.Clear();
            Coroutine[] waiters = coroutine.waiters.ToArray();
            coroutine.waiters.Clear();
            foreach (Coroutine waiter in waiters)
            {
                if (!waiter.done && waiter.waitingOn == coroutine)
                {
                    waiter.waitingOn = null;
                    Step(waiter);
                }
            }
        }

        private static void Resume(Func<Coroutine, bool> ready)
        {
            int count = coroutines.Count;
            for (int i = 0; i < count && i < coroutines.Count; i++)
            {
                Coroutine coroutine = coroutines[i];
                if (!coroutine.done && !coroutine.running && ready(coroutine))
                {
                    Step(coroutine);
                }
            }
        }

        private static bool ReadyInFrame(Coroutine c)
        {
            if (c.stamp >= Time.frameCount)
            {
                return false;
            }
            switch (c.wait)
            {
                case Wait.NextFrame:
                    return true;
                case Wait.Seconds:
                    return Time.gameTime >= c.until - 1e-9;
                case Wait.Async:
                    return ((AsyncOperation)c.waitingOn).isDone;
                default:
                    return false;
            }
        }

        // ---- the frame ----

        private static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                MonoBehaviour[] batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour behaviour in batch)
                {
                    behaviour.startQueued = false;
                    if (behaviour.started || behaviour.isDestroyed || !behaviour.enabledCalled)
                    {
                        continue;
                    }
                    behaviour.started = true;
                    if (Call(behaviour, behaviour.messages.Start) is IEnumerator routine)
                    {
                        behaviour.StartCoroutine(routine);
                    }
                }
            }
        }

        private static void SendToLive(Func<Messages, MethodInfo> pick)
        {
            int count = behaviours.Count;
            for (int i = 0; i < count && i < behaviours.Count; i++)
            {
                MonoBehaviour behaviour = behaviours[i];
                MethodInfo method = pick(behaviour.messages);
                if (method != null && behaviour.started && behaviour.enabledCalled && !behaviour.isDestroyed)
                {
                    Call(behaviour, method);
                }
            }
        }

        // A message to every awoken behaviour on an active object (application pause / quit).
        internal static void SendToAll(Func<Messages, MethodInfo> pick, params object[] args)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                MethodInfo method = pick(behaviour.messages);
                if (method != null && !behaviour.isDestroyed && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, method, args);
                }
            }
        }

        private static void Render()
        {
            foreach (Camera camera in Camera.all.ToArray())
            {
                if (!camera.isActiveAndEnabled)
                {
                    continue;
                }
                foreach (Component component in camera.gameObject.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour && behaviour.enabledCalled && !behaviour.isDestroyed
                        && behaviour.messages.OnRenderImage != null)
                    {
                        // Unlike Unity, which hands each OnRenderImage the camera's rendered image
                        // (or the previous effect's output) as source, this stub passes one shared
                        // screen-sized pair of textures to every such behaviour on every camera.
                        if (renderSource == null || renderSource.width != Screen.width || renderSource.height != Screen.height)
                        {
                            renderSource = new RenderTexture(Screen.width, Screen.height, 24);
                            renderDestination = new RenderTexture(Screen.width, Screen.height, 24);
                        }
                        Call(behaviour, behaviour.messages.OnRenderImage, renderSource, renderDestination);
                    }
                }
            }
        }

        internal static void RunFrame()
        {
            Time.frameCount++;
            // Each frame adds exactly 1/60 s of unscaled time here, whereas Unity measures the
            // real time the frame took.
            Time.unscaledTimeValue += 1.0 / 60.0;
            double delta = Time.timeScale / 60.0;
            Time.frameDelta = (float)delta;
            Time.gameTime += delta;

            SceneManagement.SceneManager.LoadPending();

            double step = (double)(decimal)Time.fixedDeltaTime;
            // No Time.maximumDeltaTime cap applies in this stub. With a large timeScale, every
            // fixed step that is owed runs in this frame, whereas Unity limits how far the fixed
            // steps catch up in one frame.
            while (step > 0 && Time.fixedTimeValue + step <= Time.gameTime + 1e-9)
            {
                RunStarts();
                Time.fixedTimeValue += step;
                Time.inFixedStep = true;
                try
                {
                    SendToLive(m => m.FixedUpdate);
                    // As in Unity, a WaitForFixedUpdate yielded by this step's Start or FixedUpdate ends in this step.
                    fixedSteps++;
                    Resume(c => c.wait == Wait.FixedUpdate && c.stamp < fixedSteps);
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }

            RunStarts();
            SendToLive(m => m.Update);
            Resume(ReadyInFrame);
            SendToLive(m => m.LateUpdate);
            try
            {
                Host.OnLateFrame?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Render();
            // Destroy calls that are due run after rendering in this stub, whereas Unity destroys
            // them after the current Update loop and before rendering.
            RunDueDestroys();
            Input.EndFrame();

            behaviours.RemoveAll(b => b.isDestroyed);
            coroutines.RemoveAll(c => c.done);
        }

        // Destroys every object (with OnDisable/OnDestroy) and forgets all pending work.
        internal static void Reset()
        {
            deferDepth = 0;
            deferred.Clear();
            for (int pass = 0; pass < 3 && Roots.Count > 0; pass++)
            {
                foreach (GameObject root in Roots.ToArray())
                {
                    DestroyNow(root);
                }
            }
            // Objects that OnDisable/OnDestroy code made again are dropped without messages.
            foreach (GameObject root in Roots)
            {
                ForTree(root, MarkDestroyed);
            }
            Roots.Clear();
            foreach (Coroutine coroutine in coroutines)
            {
                coroutine.done = true;
            }
            coroutines.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            pendingDestroys.Clear();
            deferred.Clear();
            Camera.all.Clear();
            fixedSteps = 0;
            renderSource = null;
            renderDestination = null;
        }
    }
}
