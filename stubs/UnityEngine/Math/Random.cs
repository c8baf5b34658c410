// Stand-in for UnityEngine's Random (Unity engine, not available here): one seeded generator per process.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        // Both ends inclusive, like Unity.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static float value
        {
            get { return (float)(generator.Next(0, 16777217) / 16777216.0); }
        }
    }
}
