// Stand-in for UnityEngine.Mesh: vertex streams and triangles held as set (read and written by UI mesh effects).
using System.Collections.Generic;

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

        public int vertexCount { get { return m_Vertices.Length; } }
        public Bounds bounds { get; set; }

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = Copy(value); } }
        public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = Copy(value); } }
        public Vector4[] tangents { get { return (Vector4[])m_Tangents.Clone(); } set { m_Tangents = Copy(value); } }
        public Color32[] colors32 { get { return (Color32[])m_Colors.Clone(); } set { m_Colors = Copy(value); } }
        public Color[] colors
        {
            get
            {
                var result = new Color[m_Colors.Length];
                for (int i = 0; i < result.Length; i++) result[i] = m_Colors[i];
                return result;
            }
            set
            {
                m_Colors = new Color32[value == null ? 0 : value.Length];
                for (int i = 0; i < m_Colors.Length; i++) m_Colors[i] = value[i];
            }
        }
        public Vector2[] uv { get { return (Vector2[])m_UVs[0].Clone(); } set { m_UVs[0] = Copy(value); } }
        public Vector2[] uv2 { get { return (Vector2[])m_UVs[1].Clone(); } set { m_UVs[1] = Copy(value); } }
        public Vector2[] uv3 { get { return (Vector2[])m_UVs[2].Clone(); } set { m_UVs[2] = Copy(value); } }
        public Vector2[] uv4 { get { return (Vector2[])m_UVs[3].Clone(); } set { m_UVs[3] = Copy(value); } }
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

        public void SetVertices(List<Vector3> inVertices) { m_Vertices = inVertices.ToArray(); }
        public void SetNormals(List<Vector3> inNormals) { m_Normals = inNormals.ToArray(); }
        public void SetTangents(List<Vector4> inTangents) { m_Tangents = inTangents.ToArray(); }
        public void SetColors(List<Color32> inColors) { m_Colors = inColors.ToArray(); }
        public void SetColors(List<Color> inColors) { colors = inColors.ToArray(); }
        public void SetUVs(int channel, List<Vector2> uvs) { m_UVs[channel] = uvs.ToArray(); }
        public void SetTriangles(List<int> triangles, int submesh) { m_Triangles = triangles.ToArray(); }
        public void SetTriangles(int[] triangles, int submesh) { m_Triangles = Copy(triangles); }
        public int[] GetIndices(int submesh) { return (int[])m_Triangles.Clone(); }

        public void GetVertices(List<Vector3> vertices) { vertices.Clear(); vertices.AddRange(m_Vertices); }
        public void GetColors(List<Color32> colors) { colors.Clear(); colors.AddRange(m_Colors); }
        public void GetUVs(int channel, List<Vector2> uvs) { uvs.Clear(); uvs.AddRange(m_UVs[channel]); }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = default(Bounds); return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
            bounds = b;
        }

        static T[] Copy<T>(T[] source) { return source == null ? new T[0] : (T[])source.Clone(); }
    }
}
