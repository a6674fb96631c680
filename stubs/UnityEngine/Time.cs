// Stand-in for UnityEngine.Time (Unity engine): game time advanced by the host, one frame = 1 / Application.targetFrameRate s (30 when unset);
// inside a fixed step, time and deltaTime are the fixed step's, as in Unity.
namespace UnityEngine
{
    public static class Time
    {
        private static float _time;
        private static float _deltaTime;
        private static float _fixedTime;
        private static bool _inFixedStep;

        public static float time => _inFixedStep ? _fixedTime : _time;
        public static float deltaTime => _inFixedStep ? fixedDeltaTime : _deltaTime;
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
            _deltaTime = unscaledDeltaTime * timeScale;
            _time += _deltaTime;
        }

        /// <summary>Starts the next fixed step, if one is due by the frame's time; ends the one before.</summary>
        internal static bool NextFixedStep()
        {
            _inFixedStep = false;
            if (_fixedTime + fixedDeltaTime > _time + 1e-5f)
            {
                return false;
            }

            _fixedTime += fixedDeltaTime;
            _inFixedStep = true;
            return true;
        }

        internal static void Reset()
        {
            _time = _deltaTime = _fixedTime = unscaledTime = unscaledDeltaTime = 0f;
            _inFixedStep = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
