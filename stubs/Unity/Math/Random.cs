// Stand-in for UnityEngine.Random (Unity engine random numbers): backed by a reseedable System.Random.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static int s_Seed = Environment.TickCount;
        private static System.Random s_Rng = new System.Random(s_Seed);

        /// <summary>
        /// Reseeds a System.Random, so the same seed yields a different sequence of values here
        /// than Unity's own generator does.
        /// </summary>
        public static void InitState(int seed)
        {
            s_Seed = seed;
            s_Rng = new System.Random(seed);
        }

        public static float value => s_Rng.Next(0, 16777217) / 16777216F;

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return (int)s_Rng.NextInt64(minInclusive, maxExclusive);
            }
            if (minInclusive > maxExclusive)
            {
                return (int)(minInclusive - s_Rng.NextInt64(0, (long)minInclusive - maxExclusive));
            }
            return minInclusive;
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = s_Rng.NextDouble() * Math.PI * 2.0;
                float r = (float)Math.Sqrt(value);
                return new Vector2((float)Math.Cos(angle) * r, (float)Math.Sin(angle) * r);
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1F, 1F);
                double angle = s_Rng.NextDouble() * Math.PI * 2.0;
                float r = (float)Math.Sqrt(Math.Max(0F, 1F - z * z));
                return new Vector3((float)Math.Cos(angle) * r, (float)Math.Sin(angle) * r, z);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Cbrt(value);

    }
}
