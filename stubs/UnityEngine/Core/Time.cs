// Stand-in for UnityEngine.Time (the engine is not rebuilt): a fixed 1/60 s frame, advanced only by EngineHost frames.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameSeconds = 1f / 60f;
        internal static float s_Time, s_UnscaledTime, s_FixedTime, s_LevelLoadTime, s_TimeScale = 1f, s_FixedDeltaTime = 0.02f;
        internal static int s_FrameCount;

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = s_FixedTime = s_LevelLoadTime = 0f;
            s_TimeScale = 1f; s_FixedDeltaTime = 0.02f; s_FrameCount = 0;
            maximumDeltaTime = 1f / 3f; captureFramerate = 0;
        }
        internal static void Advance()
        {
            s_FrameCount++;
            s_Time += FrameSeconds * s_TimeScale;
            s_UnscaledTime += FrameSeconds;
        }

        /// <summary>
        /// This is a fixed 1/60 s times timeScale, not the measured frame time that Unity gives.
        /// </summary>
        public static float deltaTime => Engine.InFixed ? s_FixedDeltaTime : FrameSeconds * s_TimeScale;
        public static float unscaledDeltaTime => FrameSeconds;
        public static float fixedDeltaTime { get => s_FixedDeltaTime; set => s_FixedDeltaTime = value < 0.0001f ? 0.0001f : value; }
        public static float timeScale { get => s_TimeScale; set => s_TimeScale = value < 0f ? 0f : value; }
        public static float time => Engine.InFixed ? s_FixedTime : s_Time;
        public static float fixedTime => s_FixedTime;
        /// <summary>
        /// This counts 1/60 s per simulated frame here, not the wall-clock time that Unity reports.
        /// </summary>
        public static float realtimeSinceStartup => s_UnscaledTime;
        public static float timeSinceLevelLoad => s_Time - s_LevelLoadTime;
        public static int frameCount => s_FrameCount;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static int captureFramerate { get; set; }
    }
}
