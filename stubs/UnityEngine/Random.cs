// Stand-in for UnityEngine's Random (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        // A number from min (inclusive) to max (exclusive); min when max <= min.
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            lock (generator)
            {
                return generator.Next(min, max);
            }
        }

        // A number from min to max, both inclusive.
        public static float Range(float min, float max)
        {
            double unit;
            lock (generator)
            {
                unit = generator.Next(0, 0x1000001) / (double)0x1000000;
            }
            return min + (max - min) * (float)unit;
        }
    }
}
