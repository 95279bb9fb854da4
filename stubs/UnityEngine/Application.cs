// Stand-in for UnityEngine.Application (Unity is not rebuilt here): Quit is seen by the host.
namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate { get; set; }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }
}
