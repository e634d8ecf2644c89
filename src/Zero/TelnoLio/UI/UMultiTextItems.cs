// The rich text's parse results: matched tokens, content pieces, links and inline images (values, copied and written back).
using System.Collections.Generic;
using UnityEngine;

namespace Zero.TelnoLio.UI
{
    public enum UMultContentType
    {
        Normal,
        NewLine,
        Color,
        Image,
        Animation,
        LinkBegin,
        LinkEnd,
    }

    /// <summary>
    /// Here itemType is a plain int, while SubContentItem holds a UMultContentType, so moving a
    /// value between the two needs a cast.
    /// </summary>
    public struct MatchItem
    {
        public int itemType;
        public string key;
        public string value;
    }

    public struct SubContentItem
    {
        public UMultContentType itemType;
        public string key;
        public string value;
    }

    /// <summary>
    /// LinkItem is a struct but imageList is a reference, so a copied LinkItem still shares one
    /// List with the original, and images added through either copy show in both.
    /// </summary>
    public struct LinkItem
    {
        public int start;
        public int stop;
        public string linkString;
        public List<GameObject> imageList;
    }

    public struct ImageItem
    {
        public GameObject image;
        public bool active;
        public UIImageAnimationFace ani;
        public int start;
        public int lenght;
        public float height;
    }
}
