/*
 * Waits a frame, then finds the InputField's caret child by its generated name and gives its
 * CanvasRenderer the default UI material with a white texture. While the component is enabled, it
 * also nudges the caret's local x repeatedly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Zero.TelnoLio.UI
{
    public class testFixInputCaret : MonoBehaviour
    {
        public Transform caretgo;
        public InputField inputfield = null;

        IEnumerator Start()
        {
            yield return null;
            if (inputfield == null)
                inputfield = GetComponent<InputField>();
            if (inputfield != null)
            {
                caretgo = inputfield.transform.Find(inputfield.transform.name + " Input Caret");
                // A missing caret is not looked for again; tick then does nothing.
                if (caretgo == null)
                    yield return null;
                else
                    caretgo.GetComponent<CanvasRenderer>().SetMaterial(Graphic.defaultGraphicMaterial, Texture2D.whiteTexture);
            }
            yield break;
        }
        int flag = 0;
        void tick()
        {
            if (caretgo == null)
                return;
            flag++;
            flag %= 3;
            // The offsets cycle 0, +0.5, -0.5, so every three ticks the caret is back where it
            // started.
            caretgo.localPosition = new Vector3(caretgo.localPosition.x + 0.5f * (flag - 1), caretgo.localPosition.y, caretgo.localPosition.z);
        }
        public void OnDisable()
        {
            CancelInvoke("tick");
        }
        public void OnEnable()
        {
            // The first tick comes after 1 s, then every 0.2 s; OnDisable cancels it by name, so
            // re-enabling restarts it.
            InvokeRepeating("tick", 1.0f, 0.2f);
        }
    }
}
