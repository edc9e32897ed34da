// Stand-in for UnityEngine.Material and Shader: hold their name, colour and main texture placement.
namespace UnityEngine
{
    public sealed class Shader : Object
    {
        Shader() { }
    }

    public class Material : Object
    {
        internal Material() { }
        /// <summary>
        /// Copies only these six properties; Unity copies every property of the source material.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
    }
}
