// Stand-in for the Unity engine: the global random number generator (one seedable stream).

namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Stream = new System.Random();

        /// <summary>Restarts the stream from seed, so what follows repeats exactly.</summary>
        public static void InitState(int seed)
        {
            s_Stream = new System.Random(seed);
        }

        /// <summary>0..1, both ends included.</summary>
        public static float value
        {
            get { return (float)(s_Stream.Next(0, 16777217) / 16777216.0); }
        }

        /// <summary>min..max, both ends included (max may be below min).</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>min..max-1: the top is excluded; min when both are equal; a reversed range
        /// gives max+1..min.</summary>
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (max > min)
            {
                return (int)(min + (long)(s_Stream.NextDouble() * ((long)max - min)));
            }
            return (int)(min - (long)(s_Stream.NextDouble() * ((long)min - max)));
        }
    }
}
