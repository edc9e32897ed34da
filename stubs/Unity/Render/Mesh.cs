// Stand-in for UnityEngine.Mesh: vertex streams and triangles held as set (read and written by UI mesh effects).

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector4[] m_Tangents = new Vector4[0];
        Color32[] m_Colors = new Color32[0];
        Vector2[][] m_UVs = { new Vector2[0], new Vector2[0], new Vector2[0], new Vector2[0] };
        int[] m_Triangles = new int[0];

        public Mesh() { }

        public Bounds bounds { get; set; }

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = Copy(value); } }
        public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = Copy(value); } }
        public Vector4[] tangents { get { return (Vector4[])m_Tangents.Clone(); } set { m_Tangents = Copy(value); } }
        public Color32[] colors32 { get { return (Color32[])m_Colors.Clone(); } set { m_Colors = Copy(value); } }
        public Vector2[] uv { get { return (Vector2[])m_UVs[0].Clone(); } set { m_UVs[0] = Copy(value); } }
        public Vector2[] uv2 { get { return (Vector2[])m_UVs[1].Clone(); } set { m_UVs[1] = Copy(value); } }
        /// <summary>
        /// Any index array is kept without checking it against the vertex count, where Unity
        /// refuses triangles that point past the vertices.
        /// </summary>
        public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = Copy(value); } }

        public void Clear() { Clear(true); }
        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_Tangents = new Vector4[0];
            m_Colors = new Color32[0];
            for (int i = 0; i < m_UVs.Length; i++) m_UVs[i] = new Vector2[0];
            m_Triangles = new int[0];
            bounds = default(Bounds);
        }

        static T[] Copy<T>(T[] source) { return source == null ? new T[0] : (T[])source.Clone(); }
    }
}
