// Stand-in for UnityEngine.Renderer and its plain kinds (SpriteRenderer, MeshRenderer, TrailRenderer): hold what the scripts set.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;
        int m_MaterialOwner;

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }

        // The first read makes a copy of the shared material that belongs to this renderer only.
        public Material material
        {
            get
            {
                if (m_Material == null || m_MaterialOwner != GetInstanceID())
                {
                    Material copy = m_Material == null ? new Material() : new Material(m_Material);
                    copy.name = copy.name + " (Instance)";
                    m_Material = copy;
                    m_MaterialOwner = GetInstanceID();
                }
                return m_Material;
            }
            set { m_Material = value; m_MaterialOwner = GetInstanceID(); }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class TrailRenderer : Renderer { }
}
