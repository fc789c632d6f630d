// Stand-in for the Unity engine: Time, advanced by EngineLoop.Tick once per frame.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_LastTick = -1;
        static bool s_InFixed;
        static float s_DeltaTime;
        static float s_TimeScale = 1f;

        public static float deltaTime
        {
            get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; }
        }

        public static float unscaledDeltaTime { get; private set; }

        /// <summary>
        /// Inside a fixed step this still gives the frame's time, unlike Unity, which gives
        /// fixedTime when read from FixedUpdate.
        /// </summary>
        public static float time { get; private set; }

        public static float realtimeSinceStartup
        {
            get { return (float)s_Clock.Elapsed.TotalSeconds; }
        }

        public static float fixedTime { get; private set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        const float maximumDeltaTime = 0.3333333f;

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void BeginFrame(float dt)
        {
            double now = s_Clock.Elapsed.TotalSeconds;
            if (dt < 0f)
                dt = s_LastTick < 0 ? 1f / 60f : (float)(now - s_LastTick);
            s_LastTick = now;
            unscaledDeltaTime = dt;
            s_DeltaTime = (dt > maximumDeltaTime ? maximumDeltaTime : dt) * s_TimeScale;
            time += s_DeltaTime;
            frameCount++;
        }

        internal static void BeginFixedStep()
        {
            s_InFixed = true;
            fixedTime += fixedDeltaTime;
        }

        internal static void EndFixedStep()
        {
            s_InFixed = false;
        }

    }
}
