// Stand-in for Unity's UnityEngine.UI.Selectable, Button, Toggle, Slider and InputField: pointer state and values
// with their events (no transitions, navigation or keyboard editing).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] bool m_Interactable = true;
        [NonSerialized] bool isPointerInside;
        [NonSerialized] bool isPointerDown;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        public virtual bool IsInteractable() { return m_Interactable; }

        // Held down by the left button while the pointer is over it.
        protected bool IsPressed() { return IsActive() && isPointerInside && isPointerDown; }

        protected override void OnDisable()
        {
            isPointerInside = false;
            isPointerDown = false;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
                isPointerDown = true;
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
                isPointerDown = false;
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; }
        public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; }
    }

    /// <summary>
    /// A left click is the only way to fire onClick here, while Unity's Button also fires on a
    /// submit event.
    /// </summary>
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
                m_OnClick.Invoke();
        }
    }

    /// <summary>
    /// There is no ToggleGroup, so a click always flips the value. Unity's toggle in a group that
    /// disallows switching off stays on.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                m_OnValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
                isOn = !isOn;
        }
    }

    /// <summary>
    /// Dragging does not set the value here, unlike Unity's Slider, and there is no wholeNumbers
    /// rounding.
    /// </summary>
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;
        SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
        public virtual float value { get { return m_Value; } set { Set(value); } }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
            if (v == m_Value)
                return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    // Keeps text and shows it in textComponent; a caret object ("<name> Input Caret") is made when it is enabled.
    public class InputField : Selectable
    {
        public enum LineType
        {
            SingleLine = 0,
            MultiLineSubmit = 1,
            MultiLineNewline = 2
        }

        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] Text m_TextComponent;
        [SerializeField] string m_Text = "";
        [SerializeField] LineType m_LineType;
        SubmitEvent m_OnEndEdit = new SubmitEvent();
        OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        /// <summary>
        /// This is never invoked in this stub, while Unity raises it when editing ends.
        /// </summary>
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public LineType lineType { get { return m_LineType; } set { m_LineType = value; } }

        // Assigning the label leaves its text as it is (TextSelector reads it back right after).
        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; } }

        // A single-line field drops line breaks; a change updates the label and is reported.
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_LineType == LineType.SingleLine)
                    value = value.Replace("\n", "").Replace("\r", "");
                if (m_Text == value)
                    return;
                m_Text = value;
                UpdateLabel();
                m_OnValueChanged.Invoke(value);
            }
        }

        void UpdateLabel()
        {
            if (m_TextComponent != null)
                m_TextComponent.text = m_Text;
        }

        protected override void OnEnable()
        {
            if (m_TextComponent == null || m_TextComponent.transform.parent == null)
                return;
            Transform parent = m_TextComponent.transform.parent;
            string caretName = transform.name + " Input Caret";
            if (parent.Find(caretName) != null)
                return;
            // The caret gets no LayoutElement, while Unity adds one set to ignore layout.
            GameObject caret = new GameObject(caretName, typeof(RectTransform), typeof(CanvasRenderer));
            caret.layer = gameObject.layer;
            caret.transform.SetParent(parent, false);
            caret.transform.SetAsFirstSibling();
            UpdateLabel();
        }
    }
}
