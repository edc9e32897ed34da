// Stand-in for Unity UI layout (LayoutGroup, GridLayoutGroup, LayoutElement, LayoutUtility): hold their settings; children are not arranged.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    [ExecuteAlways]
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;

        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        /// <summary>
        /// Unity's enum also has FixedRowCount; this one stops at FixedColumnCount.
        /// </summary>
        public enum Constraint { Flexible = 0, FixedColumnCount = 1 }

        [SerializeField] protected Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] protected int m_ConstraintCount = 2;

        protected GridLayoutGroup() { }

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Math.Max(1, value); } }
    }

    [RequireComponent(typeof(RectTransform))]
    [ExecuteAlways]
    public class LayoutElement : UIBehaviour
    {
        [SerializeField] float m_PreferredWidth = -1f;
        [SerializeField] float m_PreferredHeight = -1f;

        protected LayoutElement() { }

        public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
        public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
    }

    // Preferred sizes: an enabled LayoutElement's preferred value when set, else the RectTransform's own size.
    public static class LayoutUtility
    {
        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            LayoutElement element = rect.GetComponent<LayoutElement>();
            if (element != null && element.isActiveAndEnabled)
            {
                float preferred = axis == 0 ? element.preferredWidth : element.preferredHeight;
                if (preferred >= 0f) return preferred;
            }
            // Falls back to the rect's size; Unity instead asks every layout component on the
            // object (Text, Image, groups, LayoutElement) and returns 0 when none gives a value.
            return axis == 0 ? rect.rect.width : rect.rect.height;
        }
        public static float GetPreferredHeight(RectTransform rect) { return GetPreferredSize(rect, 1); }
    }
}
