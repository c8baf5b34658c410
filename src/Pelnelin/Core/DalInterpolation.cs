using System;

namespace Pelnelin
{
    // A float from start to end along an easing curve.
    public class DalInterpolation
    {
        private readonly float start;
        private readonly float end;
        private readonly Func<float, float> inter;

        public DalInterpolation(float start, float end, Func<float, float> inter)
        {
            this.start = start;
            this.end = end;
            this.inter = inter;
        }

        public float Interpolate(float t)
        {
            return start + (end - start) * inter(t);
        }

        // The same curve played backwards: end at t = 0, start at t = 1.
        public float InterpolateReverse(float t)
        {
            return Interpolate(1f - t);
        }

        // Even cycles forward, odd cycles backward.
        public float InterpolatePingPong(float nTime, int counter)
        {
            return counter % 2 == 0 ? Interpolate(nTime) : InterpolateReverse(nTime);
        }
    }
}
