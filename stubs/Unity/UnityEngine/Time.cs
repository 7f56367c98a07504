// Stand-in for Unity: the frame clock, advanced by Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        private static double scaledTotal;
        private static double unscaledTotal;
        private static float scale = 1f;

        public static float deltaTime { get; private set; }

        public static float time
        {
            get { return (float)scaledTotal; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledTotal; }
        }

        /// <summary>
        /// This stub gives the same value as unscaledTime, while Unity reports the time at which
        /// the latest fixed step began.
        /// </summary>
        public static float fixedUnscaledTime
        {
            get { return (float)unscaledTotal; }
        }

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float unscaledDelta)
        {
            frameCount++;
            unscaledTotal += unscaledDelta;
            deltaTime = unscaledDelta * scale;
            scaledTotal += deltaTime;
        }

        internal static void Reset()
        {
            scaledTotal = 0;
            unscaledTotal = 0;
            scale = 1f;
            deltaTime = 0f;
            frameCount = 0;
        }
    }
}
