// Stand-in for Unity's math types: Random (System.Random inside; first seed from GAME_SEED when set, else time).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng;
        static int current;

        static System.Random Rng
        {
            get
            {
                if (rng == null)
                {
                    int s;
                    seed = int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out s) ? s : Environment.TickCount;
                }
                return rng;
            }
        }

        public static int seed
        {
            get { if (rng == null) _ = Rng; return current; }
            set { current = value; rng = new System.Random(value); }
        }

        /// In [0, 1], both ends included.
        public static float value { get { return Rng.Next(0, 16777217) / 16777216f; } }

        /// In [min, max]; between the two when min > max.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// In [min, max); min when equal; in (max, min] when min > max.
        public static int Range(int min, int max)
        {
            if (min < max) return Rng.Next(min, max);
            return min == max ? min : max + 1 + Rng.Next(min - max);
        }
    }
}
