// Stand-in for UnityEngine.UI.Selectable, Button, Toggle and InputField (Unity UI): interactable state, the click event, on/off and text values.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    [ExecuteAlways]
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        protected Selectable() { }

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
        public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }

        protected override void Awake()
        {
            base.Awake();
            if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        protected Button() { }

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [SerializeField] bool m_IsOn;

        protected Toggle() { }

        public bool isOn
        {
            get { return m_IsOn; }
            // Only stores; Unity's setter also raises onValueChanged and informs the toggle group.
            set { m_IsOn = value; }
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] int m_CharacterLimit;

        protected InputField() { }

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? string.Empty;
                if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
                // Unity also runs content-type validation and raises onValueChanged here; this
                // stub only truncates.
                m_Text = v;
            }
        }
    }
}
