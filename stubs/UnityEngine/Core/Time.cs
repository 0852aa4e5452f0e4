// Part of the engine stand-in: Time, driven by the simulated frame loop (60 frames per simulated second, never the wall clock).
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameDt = 1f / 60f;
        internal static double t, ut, ft, levelLoad;
        internal static bool inFixed;
        static float dt = FrameDt, scale = 1f;
        internal static double Now => inFixed ? ft : t;

        public static float deltaTime => inFixed ? fixedDeltaTime : dt;
        public static float unscaledDeltaTime => FrameDt;
        /// <summary>
        /// Here smoothDeltaTime is just the current frame's scaled delta with no smoothing across
        /// frames; Unity averages it over recent frames.
        /// </summary>
        public static float smoothDeltaTime => dt;
        public static float time => (float)Now;
        public static float unscaledTime => (float)ut;
        public static float realtimeSinceStartup => (float)ut;
        public static float timeSinceLevelLoad => (float)(Now - levelLoad);
        public static float fixedTime => (float)ft;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float timeScale
        {
            get => scale;
            set { if (value < 0f || value > 100f) Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); else scale = value; }
        }
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            ut += FrameDt;
            dt = Math.Min(FrameDt, maximumDeltaTime) * scale;
            t += dt;
        }
        internal static bool NextFixed()
        {
            inFixed = false;
            if (fixedDeltaTime <= 0f || ft + fixedDeltaTime > t + 1e-7) return false;
            ft += fixedDeltaTime;
            return inFixed = true;
        }
        internal static void Reset()
        {
            t = ut = ft = levelLoad = 0; inFixed = false; frameCount = 0;
            scale = 1f; dt = FrameDt; fixedDeltaTime = 0.02f; maximumDeltaTime = 1f / 3f;
        }
    }
}
