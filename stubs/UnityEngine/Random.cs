// Stand-in for UnityEngine.Random (seedable random numbers)
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }
        // 0..1, both ends included as in Unity
        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
        public static float Range(float min, float max) => min + (max - min) * value;
        // max excluded; an empty range gives min
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
    }
}
