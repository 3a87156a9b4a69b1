// Stand-in for UnityEngine.Time (Unity engine, not available here): simulated clock advanced by EngineLoop.Tick.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Unscaled, s_FixedTime;
        static float s_DeltaTime, s_UnscaledDelta, s_Smooth, s_TimeScale = 1f;
        static bool s_InFixed;

        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_DeltaTime;

        public static float unscaledDeltaTime => s_UnscaledDelta;

        public static float smoothDeltaTime => s_Smooth;

        public static float time => (float)timeAsDouble;

        public static double timeAsDouble => s_InFixed ? s_FixedTime : s_Time;

        public static float fixedDeltaTime { get; set; } = 1f / 60f;

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => s_TimeScale;
            set
            {
                if (value < 0f)
                    throw new ArgumentException("Time.timeScale can't be negative");
                s_TimeScale = value;
            }
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            s_UnscaledDelta = dt;
            // The frame time dt is used as given, while Unity caps deltaTime at
            // Time.maximumDeltaTime, which this stub does not have.
            s_DeltaTime = dt * s_TimeScale;
            s_Time += s_DeltaTime;
            s_Unscaled += dt;
            s_Smooth = frameCount == 1 ? s_DeltaTime : s_Smooth + (s_DeltaTime - s_Smooth) * 0.2f;
        }

        internal static void BeginFixed()
        {
            s_FixedTime += fixedDeltaTime;
            s_InFixed = true;
        }

        internal static void EndFixed() => s_InFixed = false;

        internal static void ResetState()
        {
            s_Time = s_Unscaled = s_FixedTime = 0;
            s_DeltaTime = s_UnscaledDelta = s_Smooth = 0f;
            s_TimeScale = 1f;
            s_InFixed = false;
            fixedDeltaTime = 1f / 60f;
            frameCount = 0;
        }
    }
}
