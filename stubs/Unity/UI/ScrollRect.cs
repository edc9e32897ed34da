// Stand-in for UnityEngine.UI.ScrollRect (Unity UI): holds its scroll position; it does not move the content.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    [ExecuteAlways]
    public class ScrollRect : UIBehaviour
    {
        Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        protected ScrollRect() { }

        public Vector2 normalizedPosition
        {
            get { return m_NormalizedPosition; }
            set { m_NormalizedPosition = value; }
        }
        public float verticalNormalizedPosition
        {
            get { return m_NormalizedPosition.y; }
            set { normalizedPosition = new Vector2(m_NormalizedPosition.x, value); }
        }
    }
}
