// Stand-in for UnityEngine.Time (Unity engine): game time advanced by the host, one frame = 1 / Application.targetFrameRate s (30 when unset).
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        internal static float unscaledTime { get; private set; }
        internal static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static float FrameLength => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);

        internal static void Advance()
        {
            unscaledDeltaTime = FrameLength;
            unscaledTime += unscaledDeltaTime;
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
