using UnityEngine;

namespace Pelnelin
{
    public static class DalMath
    {
        public static Vector2 GetClosestPointOnLineSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float sqrLength = ab.x * ab.x + ab.y * ab.y;
            if (sqrLength == 0f)
            {
                return a;
            }
            float t = ((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / sqrLength;
            return a + ab * Mathf.Clamp01(t);
        }

        // Zero counts as positive.
        public static bool AreSignsSame(float a, float b)
        {
            return (a >= 0f) == (b >= 0f);
        }

        // Angle turning clockwise from one direction to the other, in degrees 0..360.
        public static float ClockwiseAngle(Vector2 from, Vector2 to)
        {
            float cross = from.x * to.y - from.y * to.x;
            float dot = from.x * to.x + from.y * to.y;
            float counterClockwise = Mathf.Atan2(cross, dot) * Mathf.Rad2Deg;
            return (360f - counterClockwise) % 360f;
        }
    }
}
