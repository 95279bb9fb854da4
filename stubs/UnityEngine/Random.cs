// Stand-in for UnityEngine.Random (Unity is not rebuilt here): int ranges exclude max, float ranges include it.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static float value
        {
            get { return (float)random.NextDouble(); }
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
