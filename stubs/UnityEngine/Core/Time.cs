// Stand-in for the Unity engine: Time, simulated clocks that move only when the host steps a frame.
using System;

namespace UnityEngine
{
    public sealed class Time
    {
        // Kept in double so long runs do not drift; read as float like Unity.
        internal static double s_Time;
        internal static double s_FixedTime;
        internal static double s_UnscaledTime;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static float s_FixedDeltaTime = 0.02f;
        internal static float s_TimeScale = 1f;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;

        internal static void Reset()
        {
            s_Time = 0;
            s_FixedTime = 0;
            s_UnscaledTime = 0;
            s_DeltaTime = 0f;
            s_UnscaledDeltaTime = 0f;
            s_FixedDeltaTime = 0.02f;
            s_TimeScale = 1f;
            s_FrameCount = 0;
            s_InFixedStep = false;
        }

        /// <summary>Scaled time at the start of this frame (the fixed step's time inside FixedUpdate).</summary>
        public static float time
        {
            get { return (float)(s_InFixedStep ? s_FixedTime : s_Time); }
        }

        public static float deltaTime
        {
            get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = Math.Max(0.0001f, value); }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0f, value); }
        }

        public static float unscaledDeltaTime
        {
            get { return s_UnscaledDeltaTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)s_UnscaledTime; }
        }
    }
}
