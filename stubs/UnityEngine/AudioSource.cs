// Stand-in for UnityEngine.AudioSource (Unity is not rebuilt here): Play and Stop print a line as speakers would sound.
namespace UnityEngine
{
    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            System.Console.WriteLine("[sound] " + name + " plays");
        }

        public void Stop()
        {
            isPlaying = false;
            System.Console.WriteLine("[sound] " + name + " stops");
        }
    }
}
