// Stand-in for UnityEngine.Random (Unity engine, not available here): seeded xorshift128 generator. The default seed is fixed (0) so runs are reproducible; InitState reseeds, and so does EngineLoop.Reset.
namespace UnityEngine
{
    public static class Random
    {
        private static uint s0, s1, s2, s3;

        static Random()
        {
            InitState(0);
            EngineLoop.OnReset += () => InitState(0);
        }

        public static void InitState(int seed)
        {
            uint x = unchecked((uint)seed);
            s0 = x = unchecked(1812433253u * (x ^ (x >> 30)) + 1u);
            s1 = x = unchecked(1812433253u * (x ^ (x >> 30)) + 2u);
            s2 = x = unchecked(1812433253u * (x ^ (x >> 30)) + 3u);
            s3 = unchecked(1812433253u * (x ^ (x >> 30)) + 4u);
        }

        private static uint NextUInt()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // Inclusive of both 0 and 1.
        public static float value => (NextUInt() & 0x7FFFFFu) / (float)0x7FFFFFu;

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // Max is exclusive; when max < min the result lies in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive)
            {
                return (int)(minInclusive + (long)(NextUInt() % (uint)((long)maxExclusive - minInclusive)));
            }
            return (int)(minInclusive - (long)(NextUInt() % (uint)((long)minInclusive - maxExclusive)));
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f) return p;
                }
            }
        }

    }
}
