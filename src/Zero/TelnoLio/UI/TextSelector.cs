/*
 * Turns a UI Text into a selectable InputField on a long press, while passing pointer events on to
 * an optional background Button. ChangeText attaches and configures the InputField, and it must
 * run before Update, ActiveInputField or a long press, because field is only assigned there. The
 * field's listeners put the Text's content back on every change, so the shown text cannot be
 * edited, and ending the edit disables the field again.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using Zero.TelnoLio.Base;


namespace Zero.TelnoLio.UI
{

    public class TextSelector : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerClickHandler
    {
        public Button bgButton = null;

        public float durationThreshold = 0.5f;
        bool isPointerDown = false;
        bool longPressTriggered = false;
        float timePressStarted;

        Text textcon;
        InputField field;

        public void ChangeText()
        {
            if (field == null)
            {
                // Any Button already on this object is destroyed at once, with a warning, before
                // the InputField is added.
                if (GetComponent<Button>() != null)
                {
                    ZLogger.Warning("Add textselect and remove origin button!");
                    DestroyImmediate(GetComponent<Button>());
                }
                field = UGUITools.AddMissingComponent(gameObject, "InputField") as InputField;
                textcon = GetComponent<Text>();
                field.textComponent = textcon;
                field.lineType = InputField.LineType.MultiLineNewline;
                // Each change is overwritten with the Text's content, so typing or deleting leaves
                // no lasting effect.
                field.onValueChanged.AddListener(delegate { ee(""); });
                field.onEndEdit.AddListener(delegate { ef(""); } );
            }
            // Stays disabled until a long press or ActiveInputField turns it on.
            field.enabled = false;
            field.text = textcon.text;
        }

        private void ee(string s) => field.text = textcon.text;
        private void ef(string s)
        {
            field.enabled = false;
        }
        void Update()
        {
            if (isPointerDown && !longPressTriggered)
            {
                // Fires once the pointer has been held longer than durationThreshold seconds (0.5
                // by default); longPressTriggered stops it from firing again within the same
                // press.
                if (Time.time - timePressStarted > durationThreshold)
                {
                    longPressTriggered = true;
                    field.enabled = true;
                }
            }
        }

        public void ActiveInputField(bool _active)
        {
            longPressTriggered = _active;
            field.enabled = _active;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            timePressStarted = Time.time;
            isPointerDown = true;
            longPressTriggered = false;
            if (bgButton != null)
            {
                bgButton.OnPointerDown(eventData);
            }
        }
        public void OnPointerUp(PointerEventData eventData)
        {
            isPointerDown = false;
            if (bgButton != null)
            {
                bgButton.OnPointerUp(eventData);
            }
        }
        public void OnPointerExit(PointerEventData eventData)
        {
            // Leaving the object ends the press, so coming back over it does not resume the
            // long-press timer.
            isPointerDown = false;
            if (bgButton != null)
            {
                bgButton.OnPointerExit(eventData);
            }
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            if (bgButton != null)
            {
                bgButton.OnPointerClick(eventData);
            }
        }
    }

}
