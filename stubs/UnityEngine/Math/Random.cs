// Stand-in for Unity's UnityEngine.Random (Range; the int form excludes max, as Unity's).
namespace UnityEngine
{
    public static partial class Random
    {
        public static float Range(float min, float max)
        {
            return min + (float)System.Random.Shared.NextDouble() * (max - min);
        }

        public static int Range(int min, int max)
        {
            if (min == max)
                return min;
            return min < max ? System.Random.Shared.Next(min, max) : max + 1 + System.Random.Shared.Next(0, min - max);
        }
    }
}
