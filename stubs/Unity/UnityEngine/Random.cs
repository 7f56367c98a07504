// Stand-in for Unity: random numbers.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random Generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive >= maxExclusive)
            {
                return minInclusive;
            }

            return Generator.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble stays below 1, so maxInclusive is seldom if ever returned, though Unity
            // can return it.
            return minInclusive + (float)Generator.NextDouble() * (maxInclusive - minInclusive);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = Generator.NextDouble() * 2.0 * Math.PI;
                double radius = Math.Sqrt(Generator.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }
    }
}
