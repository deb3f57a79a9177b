// Engine stand-in: seedable random numbers, as the game's scripts call them.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private const int DefaultSeed = 12345;
        private static System.Random generator = new System.Random(DefaultSeed);

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        internal static void ResetState()
        {
            InitState(DefaultSeed);
        }

        // Both ends included.
        public static float value => generator.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        public static Vector2 insideUnitCircle
        {
            get
            {
                float radius = MathF.Sqrt(value);
                float angle = value * 2f * MathF.PI;
                return new Vector2(MathF.Cos(angle) * radius, MathF.Sin(angle) * radius);
            }
        }

        // Max excluded; returns min when the range is empty.
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive > minInclusive ? (int)generator.NextInt64(minInclusive, maxExclusive) : minInclusive;
        }

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
    }
}
