/*
 * Each curve maps 0 to 0 and 1 to 1. SmoothStart raises t to a power, SmoothStop mirrors that as 1
 * - (1 - t)^n, and the combined curves blend the two using t as the weight.
 */
using System;
using UnityEngine;

namespace Pelnelin
{
    // Easing curves over normalized time 0..1 (input clamped).
    public static class DalEasing
    {
        public static float SmoothStart2(float t)
        {
            t = Mathf.Clamp01(t);
            return t * t;
        }

        public static float SmoothStart3(float t)
        {
            t = Mathf.Clamp01(t);
            return t * t * t;
        }

        public static float SmoothStart4(float t)
        {
            t = Mathf.Clamp01(t);
            return t * t * t * t;
        }

        public static float SmoothStop2(float t)
        {
            float r = 1f - Mathf.Clamp01(t);
            // For example, t = 0.5 gives r = 0.5, so the result is 1 - 0.25 = 0.75, ahead of the
            // linear 0.5.
            return 1f - r * r;
        }

        public static float SmoothStop3(float t)
        {
            float r = 1f - Mathf.Clamp01(t);
            return 1f - r * r * r;
        }

        // Slow start blended into slow stop over the time.
        public static float SmoothStart2Stop2(float t)
        {
            t = Mathf.Clamp01(t);
            // For example, at t = 0.25 the start curve gives 0.0625 and the stop curve gives
            // 0.4375, so the mix is 0.0625 + 0.375 * 0.25 = 0.15625.
            return Mix(SmoothStart2(t), SmoothStop2(t), t);
        }

        public static float SmoothStart3Stop3(float t)
        {
            t = Mathf.Clamp01(t);
            return Mix(SmoothStart3(t), SmoothStop3(t), t);
        }

        public static Vector2 Interpolate(Vector2 a, Vector2 b, float t, Func<float, float> inter)
        {
            // t reaches inter unclamped here, so any clamping comes from the chosen curve; the
            // curves in this class all clamp.
            return a + (b - a) * inter(t);
        }

        private static float Mix(float a, float b, float weightOfB)
        {
            return a + (b - a) * weightOfB;
        }
    }
}
