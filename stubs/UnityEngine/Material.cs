// Stand-in for UnityEngine.Material (Unity is not rebuilt here): a main texture and its tiling.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material
    {
        private const string MAIN_TEXTURE = "_MainTex";

        private Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();

        public Texture mainTexture { get; set; }

        public string[] GetTexturePropertyNames()
        {
            // Unity lists all the shader's texture properties; this stub names only the main
            // texture.
            return new[] { MAIN_TEXTURE };
        }

        public void SetTextureScale(string name, Vector2 scale)
        {
            textureScales[name] = scale;
        }

        public Vector2 GetTextureScale(string name)
        {
            return textureScales.TryGetValue(name, out var scale) ? scale : new Vector2(1, 1);
        }

        internal Material Copy()
        {
            var copy = (Material)MemberwiseClone();
            copy.textureScales = new Dictionary<string, Vector2>(textureScales);
            return copy;
        }
    }
}
