using System;
using UnityEngine;

namespace Pelnelin
{
    // A Vector2 from start to end along an easing curve.
    public class DalInterpolationV2
    {
        private readonly Vector2 start;
        private readonly Vector2 end;
        private readonly Func<float, float> inter;

        public DalInterpolationV2(Vector2 start, Vector2 end, Func<float, float> inter)
        {
            this.start = start;
            this.end = end;
            this.inter = inter;
        }

        public Vector2 Interpolate(float t)
        {
            return start + (end - start) * inter(t);
        }

        // The same curve played backwards: end at t = 0, start at t = 1.
        public Vector2 InterpolateReverse(float t)
        {
            return Interpolate(1f - t);
        }

        // Forward over 0..1, backward over 1..2, and so on.
        public Vector2 InterpolatePingPong(float time)
        {
            return Interpolate(Mathf.PingPong(time, 1f));
        }
    }
}
