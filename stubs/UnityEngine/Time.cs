// Stand-in for UnityEngine.Time (Unity is not rebuilt here): frames of 1/60 s, scaled.
namespace UnityEngine
{
    public static class Time
    {
        private const float FRAME_SECONDS = 1f / 60;

        public static float timeScale { get; set; } = 1;

        /// <summary>
        /// Fixed, unlike Unity's measured frame time.
        /// </summary>
        public static float deltaTime
        {
            get { return FRAME_SECONDS * timeScale; }
        }
    }
}
