// The stand-in for the Unity engine: Random, one seedable generator for the whole game.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        // Restarts the sequence, so the same seed gives the same numbers.
        public static void InitState(int seed) { generator = new System.Random(seed); }

        // min inclusive, max exclusive; min when max is not above it.
        public static int Range(int min, int max)
        {
            if (max <= min)
                return min;
            return generator.Next(min, max);
        }

        // Both ends inclusive.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // 0..1, both ends inclusive.
        public static float value { get { return (float)(generator.Next(0, 0x1000001) / (double)0x1000000); } }

        // A random point on the sphere of radius 1.
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = Range(0f, 2f * Mathf.PI);
                float r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
                return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
            }
        }
    }
}
