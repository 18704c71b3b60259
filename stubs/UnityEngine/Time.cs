// Stand-in for UnityEngine: Time, advanced by EngineLoop.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static double s_FixedTime;
        internal static double s_LevelLoadTime;
        internal static bool s_InFixedStep;
        private static float s_DeltaTime;
        private static float s_FixedDeltaTime = 0.02f;
        private static float s_MaximumDeltaTime = 1f / 3f;

        public static float time => s_InFixedStep ? (float)s_FixedTime : (float)s_Time;

        public static float deltaTime => s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime;

        public static float timeSinceLevelLoad => (float)(s_Time - s_LevelLoadTime);

        /// <summary>
        /// The value is the sum of the unscaled deltas passed to Advance. It therefore stays the
        /// same throughout a frame. Unity reads the real clock, which moves on between calls.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_UnscaledTime;

        public static int frameCount { get; private set; }

        public static float fixedDeltaTime
        {
            get => s_FixedDeltaTime;
            set => s_FixedDeltaTime = value < 0.0001f ? 0.0001f : value;
        }

        public static float maximumDeltaTime
        {
            get => s_MaximumDeltaTime;
            set => s_MaximumDeltaTime = value;
        }

        internal static void Advance(float unscaledDelta)
        {
            frameCount++;
            s_UnscaledTime += unscaledDelta;
            s_DeltaTime = Mathf.Min(unscaledDelta, s_MaximumDeltaTime);
            s_Time += s_DeltaTime;
        }

        internal static void OnLevelLoaded()
        {
            s_LevelLoadTime = s_Time;
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_UnscaledTime = 0;
            s_FixedTime = 0;
            s_LevelLoadTime = 0;
            s_InFixedStep = false;
            s_DeltaTime = 0f;
            s_FixedDeltaTime = 0.02f;
            s_MaximumDeltaTime = 1f / 3f;
            frameCount = 0;
        }
    }
}
