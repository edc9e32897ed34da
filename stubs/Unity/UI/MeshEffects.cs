// Stand-in for Unity UI mesh effects (UIVertex, VertexHelper, BaseMeshEffect, Shadow, Outline): vertex lists edited as Unity's are; the stand-in draws nothing, so nothing calls ModifyMesh by itself.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0;
        public Vector2 uv1;

        public static UIVertex simpleVert = new UIVertex
        {
            position = Vector3.zero,
            normal = Vector3.back,
            tangent = new Vector4(1f, 0f, 0f, -1f),
            color = new Color32(255, 255, 255, 255),
            uv0 = Vector2.zero,
            uv1 = Vector2.zero
        };
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public VertexHelper() { }

        public VertexHelper(Mesh m)
        {
            Vector3[] positions = m.vertices;
            Color32[] colors = m.colors32;
            Vector2[] uv0s = m.uv;
            Vector2[] uv1s = m.uv2;
            Vector3[] normals = m.normals;
            Vector4[] tangents = m.tangents;
            for (int i = 0; i < positions.Length; i++)
            {
                UIVertex v = UIVertex.simpleVert;
                v.position = positions[i];
                if (colors != null && i < colors.Length) v.color = colors[i];
                if (uv0s != null && i < uv0s.Length) v.uv0 = uv0s[i];
                if (uv1s != null && i < uv1s.Length) v.uv1 = uv1s[i];
                if (normals != null && i < normals.Length) v.normal = normals[i];
                if (tangents != null && i < tangents.Length) v.tangent = tangents[i];
                m_Verts.Add(v);
            }
            m_Indices.AddRange(m.triangles);
        }

        public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }
        public void Dispose() { Clear(); }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            if (verts == null) return;
            int start = m_Verts.Count;
            m_Verts.AddRange(verts);
            for (int i = 0; i < verts.Count; i++) m_Indices.Add(start + i);
        }

        // One vertex per triangle corner, in index order.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices) stream.Add(m_Verts[i]);
        }

        public void FillMesh(Mesh mesh)
        {
            mesh.Clear();
            int n = m_Verts.Count;
            var positions = new Vector3[n];
            var colors = new Color32[n];
            var uv0s = new Vector2[n];
            var uv1s = new Vector2[n];
            var normals = new Vector3[n];
            var tangents = new Vector4[n];
            for (int i = 0; i < n; i++)
            {
                UIVertex v = m_Verts[i];
                positions[i] = v.position; colors[i] = v.color; uv0s[i] = v.uv0; uv1s[i] = v.uv1; normals[i] = v.normal; tangents[i] = v.tangent;
            }
            mesh.vertices = positions;
            mesh.colors32 = colors;
            mesh.uv = uv0s;
            mesh.uv2 = uv1s;
            mesh.normals = normals;
            mesh.tangents = tangents;
            // No vertex limit is checked; Unity's FillMesh throws an ArgumentException once the
            // helper holds 65000 vertices or more.
            mesh.triangles = m_Indices.ToArray();
        }
    }

    [ExecuteAlways]
    public abstract class BaseMeshEffect : UIBehaviour
    {
        Graphic m_Graphic;

        protected BaseMeshEffect() { }

        protected Graphic graphic
        {
            get
            {
                if (m_Graphic == null) m_Graphic = GetComponent<Graphic>();
                return m_Graphic;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (graphic != null) graphic.SetVerticesDirty();
        }

        protected override void OnDisable()
        {
            if (graphic != null) graphic.SetVerticesDirty();
            base.OnDisable();
        }

        public virtual void ModifyMesh(Mesh mesh)
        {
            using (VertexHelper vh = new VertexHelper(mesh))
            {
                ModifyMesh(vh);
                vh.FillMesh(mesh);
            }
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    // Draws tinted copies of the graphic's triangles behind it, offset by effectDistance.
    public class Shadow : BaseMeshEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);
        [SerializeField] bool m_UseGraphicAlpha = true;

        protected Shadow() { }

        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; if (graphic != null) graphic.SetVerticesDirty(); } }
        /// <summary>
        /// Stored as given; Unity clamps each axis to ±600 and dirties the graphic only when the
        /// value changes.
        /// </summary>
        public Vector2 effectDistance { get { return m_EffectDistance; } set { m_EffectDistance = value; if (graphic != null) graphic.SetVerticesDirty(); } }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            AddCopies(vh, new[] { m_EffectDistance });
        }

        internal void AddCopies(VertexHelper vh, Vector2[] offsets)
        {
            var source = new List<UIVertex>();
            vh.GetUIVertexStream(source);
            var result = new List<UIVertex>(source.Count * (offsets.Length + 1));
            Color32 tint = m_EffectColor;
            foreach (Vector2 offset in offsets)
            {
                foreach (UIVertex v in source)
                {
                    UIVertex copy = v;
                    copy.position = v.position + new Vector3(offset.x, offset.y, 0f);
                    Color32 c = tint;
                    if (m_UseGraphicAlpha) c.a = (byte)(c.a * v.color.a / 255);
                    copy.color = c;
                    result.Add(copy);
                }
            }
            result.AddRange(source);
            vh.Clear();
            vh.AddUIVertexTriangleStream(result);
        }
    }

    // A shadow on all four diagonal sides of the graphic.
    public class Outline : Shadow
    {
        protected Outline() { }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            Vector2 d = effectDistance;
            AddCopies(vh, new[] { d, new Vector2(d.x, -d.y), new Vector2(-d.x, d.y), new Vector2(-d.x, -d.y) });
        }
    }
}
