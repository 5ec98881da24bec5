// Stands in for UnityEngine.Time: simulated time, advanced by Player one fixed step a frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)Player.ScaledTime;
        public static float deltaTime => Player.DeltaTime;
        public static float unscaledDeltaTime => Player.UnscaledDeltaTime;
        public static int frameCount => Player.FrameCount;
        public static float timeScale { get; set; } = 1f;
    }
}
