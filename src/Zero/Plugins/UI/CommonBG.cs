// The maker's start-up background: a full-screen black image under a canvas until the loading view shows.
using UnityEngine;
using UnityEngine.UI;

namespace Zero.Plugins.UI
{
    /// <summary>
    /// A lazily made instance that holds no state; each AddBG call makes a separate background, and
    /// the caller keeps it to pass to DestroyBG.
    /// </summary>
    public class CommonBG
    {
        private static CommonBG _instance;

        public static CommonBG Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new CommonBG();
                return _instance;
            }
        }

        public GameObject AddBG(Transform parent)
        {
            GameObject bg = new GameObject("CommonBG", typeof(RectTransform));
            // With worldPositionStays set to false, the local values stay as set, so the anchors
            // below apply in the parent's space.
            bg.transform.SetParent(parent, false);
            RectTransform rt = bg.GetComponent<RectTransform>();
            // Anchors from 0 to 1 with a zero sizeDelta make the image fill the parent's rect
            // exactly.
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.sizeDelta = Vector2.zero;
            bg.AddComponent<Image>().color = Color.black;
            return bg;
        }

        public void DestroyBG(GameObject bg)
        {
            // Unity's null check also returns false for an object already destroyed.
            if (bg != null)
                Object.Destroy(bg);
        }
    }
}
