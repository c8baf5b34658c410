/*
 * Holds stateless 2D geometry helpers.
 */
using UnityEngine;

namespace Pelnelin
{
    public static class DalMath
    {
        public static Vector2 GetClosestPointOnLineSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float sqrLength = ab.x * ab.x + ab.y * ab.y;
            // A zero-length segment would divide by zero below, so a itself is returned as the
            // closest point.
            if (sqrLength == 0f)
            {
                return a;
            }
            // t is p's projection onto ab as a fraction of ab's length. For example, a = (0,0), b
            // = (2,0) and p = (3,1) give t = 6 / 4 = 1.5, which is clamped to 1 and yields b.
            float t = ((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / sqrLength;
            return a + ab * Mathf.Clamp01(t);
        }

        // Zero counts as positive.
        public static bool AreSignsSame(float a, float b)
        {
            return (a >= 0f) == (b >= 0f);
        }

        // How far the direction lies clockwise of the reference, in degrees 0..360 (right is 90 from up).
        public static float ClockwiseAngle(Vector2 direction, Vector2 reference)
        {
            float cross = direction.x * reference.y - direction.y * reference.x;
            float dot = direction.x * reference.x + direction.y * reference.y;
            // Atan2 returns -180..180 degrees; adding 360 and taking the remainder maps that to
            // 0..360, so -90 becomes 270.
            return (Mathf.Atan2(cross, dot) * Mathf.Rad2Deg + 360f) % 360f;
        }
    }
}
