// Stand-in for UnityEngine's Time (the Unity engine is not rebuilt here): time advances by HeadlessEngine.FrameTime per frame, not by the wall clock.
namespace UnityEngine
{
    /// <summary>
    /// Advance adds one frame of scaled and unscaled time. realtimeSinceStartup here mirrors
    /// unscaledTime, whereas Unity's follows the real clock.
    /// </summary>
    public static class Time
    {
        private static float timeScaleValue = 1f;
        private static double scaledTime;
        private static double unscaledTimeValue;
        private static int frames;

        public static float deltaTime
        {
            get { return HeadlessEngine.FrameTime * timeScaleValue; }
        }

        public static float unscaledDeltaTime
        {
            get { return HeadlessEngine.FrameTime; }
        }

        public static float time
        {
            get { return (float)scaledTime; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledTimeValue; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)unscaledTimeValue; }
        }

        public static float timeScale
        {
            get { return timeScaleValue; }
            set { timeScaleValue = value < 0f ? 0f : value; }
        }

        public static int frameCount
        {
            get { return frames; }
        }

        internal static void Advance()
        {
            frames++;
            scaledTime += deltaTime;
            unscaledTimeValue += unscaledDeltaTime;
        }

        internal static void Reset()
        {
            timeScaleValue = 1f;
            scaledTime = 0;
            unscaledTimeValue = 0;
            frames = 0;
        }
    }
}
