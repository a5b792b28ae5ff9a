// The stand-in for the Unity engine: Time, advanced by the host's fixed step.
namespace UnityEngine
{
    public static class Time
    {
        static double now;

        public static float time
        {
            get { return (float)now; }
        }

        public static float deltaTime { get; private set; }

        // The frame loop's step: one FixedUpdate a frame.
        public static float fixedDeltaTime { get; private set; } = 1f / 30;

        public static int frameCount { get; private set; }

        // Real time follows the frames run, at the loop's 30 frames a second.
        public static float realtimeSinceStartup
        {
            get { return frameCount / 30f; }
        }

        internal static void Advance(float step)
        {
            frameCount++;
            now += step;
            deltaTime = step;
            fixedDeltaTime = step;
        }

        internal static void Reset()
        {
            now = 0;
            deltaTime = 0;
            frameCount = 0;
        }
    }
}
