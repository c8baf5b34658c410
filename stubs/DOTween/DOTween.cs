// Stand-in for DOTween's DOTween class and its tween updater (DOTween, not available here).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        // Tweens a float from getter()'s value (read at the first update) to endValue.
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(null, duration, () => start = getter(), t => setter(start + (endValue - start) * t));
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    // Advances the playing tweens once a frame (after LateUpdate) by Time.deltaTime; a tween that throws is killed
    // (and logged); Host.Reset kills them all.
    internal static class TweenManager
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        static TweenManager()
        {
            Host.OnLateFrame += Update;
            Host.OnReset += KillAll;
        }

        public static void Add(Tween t)
        {
            s_Tweens.Add(t);
        }

        static void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (t.killed || t.nested)
                {
                    continue;
                }
                if (t.IsTargetDead())
                {
                    t.killed = true;
                    continue;
                }
                try
                {
                    t.Advance(deltaTime);
                }
                catch (Exception e)
                {
                    t.killed = true;
                    Debug.LogException(e);
                }
            }
            s_Tweens.RemoveAll(t => t.killed || t.nested);
        }

        static void KillAll()
        {
            foreach (Tween t in s_Tweens)
            {
                t.killed = true;
            }
            s_Tweens.Clear();
        }
    }
}
