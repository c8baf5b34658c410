// Stand-in for DOTween's Ease and its ease curves (DOTween, not available here).
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        OutBack
    }

    internal static class EaseFunctions
    {
        const float Overshoot = 1.70158f;

        // Eased progress for t in 0..1 (0 -> 0, 1 -> 1; OutBack overshoots in between).
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                default:
                    return t;
            }
        }
    }
}
