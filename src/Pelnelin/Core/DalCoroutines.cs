using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelnelin
{
    public static class DalCoroutines
    {
        private static DalCoroutineRunner runner;

        // A MonoBehaviour on a hidden DontDestroyOnLoad object, created when first needed.
        internal static MonoBehaviour Runner
        {
            get
            {
                // Unity's null check is also true after the runner's object is destroyed, so a new
                // runner is made then.
                if (runner == null)
                {
                    GameObject go = new GameObject("DalCoroutines");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    runner = go.AddComponent<DalCoroutineRunner>();
                }
                return runner;
            }
        }

        // f gets the normalized time 0..1 each frame; stops when f returns false. The last call is f(1).
        public static IEnumerator PlayAnimationLoop(float duration, Func<float, bool> f)
        {
            float time = 0f;
            while (time < duration)
            {
                if (!f(time / duration))
                {
                    yield break;
                }
                yield return null;
                // Time is added after the yield, so the first call gets 0; a duration of 0 skips
                // the loop and only f(1) runs.
                time += Time.deltaTime;
            }
            f(1f);
        }

        // Endless cycles of the given duration; f gets the normalized time and the cycle number (from 0).
        public static IEnumerator PlayAnimationLoopRepeat(float duration, Func<float, int, bool> f)
        {
            float time = 0f;
            int counter = 0;
            while (f(time / duration, counter))
            {
                yield return null;
                time += Time.deltaTime;
                // The loop catches frames longer than one cycle, e.g. with a duration of 1.5, a
                // time of 3.2 becomes 0.2 and the counter goes up by 2.
                while (duration > 0f && time >= duration)
                {
                    time -= duration;
                    counter++;
                }
            }
        }

        // Calls f each frame while the owner lives and f returns true.
        public static IEnumerator PlayUpdateLoop(MonoBehaviour owner, Func<bool> f)
        {
            while (owner != null && f())
            {
                yield return null;
            }
        }

        // Starts an event's coroutine handler on the runner; it runs until it ends or its owner's GameObject is
        // gone (a component that destroys only itself still finishes its work). Returns "still running".
        internal static Func<bool> StartHandler(object target, Func<IEnumerator> handler)
        {
            Component owner = target as Component;
            // A destroyed Unity target gets no handler; its null result counts as finished in
            // WaitAll.
            if (target is UnityEngine.Object unityTarget && unityTarget == null)
            {
                return null;
            }

            bool done = false;
            Runner.StartCoroutine(RunWhileAlive(owner, handler(), () => done = true));
            // The flag is set when the routine ends or stops because its owner's GameObject is
            // gone.
            return () => !done;
        }

        internal static IEnumerator WaitAll(List<Func<bool>> running)
        {
            // Null entries count as finished.
            while (running.Exists(isRunning => isRunning != null && isRunning()))
            {
                yield return null;
            }
        }

        private static IEnumerator RunWhileAlive(Component owner, IEnumerator routine, Action onEnd)
        {
            // ReferenceEquals tells "no owner" apart from a destroyed one; only the GameObject is
            // checked on each step.
            bool owned = !ReferenceEquals(owner, null);
            GameObject ownerObject = owned ? owner.gameObject : null;
            while ((!owned || ownerObject != null) && routine.MoveNext())
            {
                yield return routine.Current;
            }
            onEnd();
        }
    }
}
