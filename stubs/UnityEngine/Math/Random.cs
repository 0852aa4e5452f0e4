// Part of the engine stand-in: UnityEngine.Random, on System.Random with a settable seed so runs repeat.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static int s_Seed;
        static System.Random s_Rng = new System.Random(0);

        /// <summary>
        /// Seeding makes runs repeat, but the numbers come from System.Random, so a given seed
        /// yields other values than Unity's generator does.
        /// </summary>
        public static void InitState(int seed) { s_Seed = seed; s_Rng = new System.Random(seed); }

        [Obsolete("Deprecated. Use InitState() function or Random.state property instead.")]
        public static int seed { get => s_Seed; set => InitState(value); }

        public static float value => (float)(s_Rng.Next() / (double)(int.MaxValue - 1));

        public static float Range(float min, float max) => min + (max - min) * value;

        public static int Range(int min, int max)
        {
            if (min < max) return min + (int)((uint)s_Rng.Next() % (uint)(max - min));
            if (min > max) return min - (int)((uint)s_Rng.Next() % (uint)(min - max));
            return min;
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value);
                return new Vector2(r * Mathf.Cos(angle), r * Mathf.Sin(angle));
            }
        }
    }
}
