// Stand-in for DOTween's TweenExtensions and TweenSettingsExtensions (DOTween, not available here).
using System;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        // Jumps to the end, calls OnComplete and kills the tween.
        public static void Complete(this Tween t)
        {
            t.Finish();
        }

        public static bool IsActive(this Tween t)
        {
            return !t.killed;
        }

        public static bool IsPlaying(this Tween t)
        {
            return !t.killed && !t.completed;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // -1 = loop forever; each loop restarts from the start values.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.AppendTween(t);
            return s;
        }
    }
}
