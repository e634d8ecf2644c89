// Stand-in for Unity's UnityEngine.Time, advanced by EngineLoop.Step; realtimeSinceStartup is the wall clock.
using System.Diagnostics;

namespace UnityEngine
{
    public static partial class Time
    {
        static Stopwatch s_Clock = Stopwatch.StartNew();
        // Stand-in: the scene part sets this to Time.time when a level loads.
        internal static float s_LevelLoadTime;

        public static float time { get; private set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
        public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
        }

        internal static void EndFrame()
        {
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = s_LevelLoadTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
            s_Clock = Stopwatch.StartNew();
        }
    }
}
