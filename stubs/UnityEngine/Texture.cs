// Stand-in for UnityEngine.Texture (Unity is not rebuilt here): a size, no pixels.
namespace UnityEngine
{
    public class Texture
    {
        public int width { get; protected set; }

        public int height { get; protected set; }
    }
}
