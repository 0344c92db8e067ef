// Stand-in for UnityEngine's Random (engine not available here): numbers from System.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        public static float value
        {
            get { return (float)_random.NextDouble(); }
        }

        // Float range: min and max inclusive, as in the engine.
        public static float Range(float min, float max)
        {
            return min + (float)_random.NextDouble() * (max - min);
        }

        // Int range: min inclusive, max exclusive (returns min when max <= min), as in the engine.
        public static int Range(int min, int max)
        {
            return max <= min ? min : _random.Next(min, max);
        }
    }
}
