// Stand-in for UnityEngine's Time (engine not available here): the frame clock advanced by EngineRuntime.Frame.
namespace UnityEngine
{
    public static class Time
    {
        private static double _time;

        public static float time
        {
            get { return (float)_time; }
        }

        public static float deltaTime { get; private set; }

        public static int frameCount { get; private set; }

        internal static void Advance(float delta)
        {
            deltaTime = delta;
            _time += delta;
            frameCount++;
        }

        internal static void Reset()
        {
            _time = 0;
            deltaTime = 0f;
            frameCount = 0;
        }
    }
}
