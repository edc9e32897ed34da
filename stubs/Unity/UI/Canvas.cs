// Stand-in for UnityEngine.Canvas, CanvasGroup and UnityEngine.UI.CanvasScaler: hold their values; the scaler sizes its canvas from the screen as Unity does.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    [ExecuteAlways]
    [DisallowMultipleComponent]
    public class CanvasScaler : UIBehaviour
    {
        /// <summary>
        /// This enum lacks Unity's third mode, ConstantPhysicalSize, so only constant-pixel and
        /// screen-size scaling can be chosen here.
        /// </summary>
        public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1 }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

        [SerializeField] ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField] float m_ScaleFactor = 1f;
        [SerializeField] Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField] ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        [SerializeField] float m_MatchWidthOrHeight;

        protected override void OnEnable()
        {
            base.OnEnable();
            Handle();
        }

        protected virtual void Update() { Handle(); }

        // A screen-space canvas is as large as the screen divided by its scale factor.
        protected virtual void Handle()
        {
            Canvas canvas = GetComponent<Canvas>();
            float width = Screen.width, height = Screen.height;
            // Unity's scaler returns early for a canvas that is not a root canvas, and handles a
            // world-space canvas separately; this stub scales any canvas it sits on the same way.
            if (canvas == null || width <= 0f || height <= 0f) return;
            float scale = m_ScaleFactor;
            if (m_UiScaleMode == ScaleMode.ScaleWithScreenSize && m_ReferenceResolution.x > 0f && m_ReferenceResolution.y > 0f)
            {
                float w = width / m_ReferenceResolution.x, h = height / m_ReferenceResolution.y;
                switch (m_ScreenMatchMode)
                {
                    case ScreenMatchMode.Expand: scale = Mathf.Min(w, h); break;
                    case ScreenMatchMode.Shrink: scale = Mathf.Max(w, h); break;
                    default: scale = Mathf.Pow(2f, Mathf.Lerp(Mathf.Log(w, 2f), Mathf.Log(h, 2f), m_MatchWidthOrHeight)); break;
                }
            }
            canvas.scaleFactor = scale;
            RectTransform rt = transform as RectTransform;
            if (rt != null) rt.sizeDelta = new Vector2(width / scale, height / scale);
        }
    }
}
