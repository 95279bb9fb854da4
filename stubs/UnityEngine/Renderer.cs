// Stand-in for UnityEngine.Renderer (Unity is not rebuilt here): holds a material, draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material { get; set; }

        internal override Component Clone()
        {
            var copy = (Renderer)base.Clone();
            copy.material = material?.Copy();
            return copy;
        }
    }
}
