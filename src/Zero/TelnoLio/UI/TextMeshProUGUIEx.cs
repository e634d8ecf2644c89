/*
 * Fills the text with one inline sprite tag per id, replacing whatever it held; an empty array
 * clears the text.
 */
using System.Text;
using TMPro;
using UnityEngine;

namespace Zero.TelnoLio.UI
{
    /// <summary>
    /// TMP批量插入图文拓展
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public static class TextMeshProUGUIEx
    {
        /// <summary>
        /// Only the builder's starting capacity per tag; longer ids just make the StringBuilder
        /// grow.
        /// </summary>
        const int _SPRITEIDLEN = 12;
        public static void SetSprites(this TextMeshProUGUI text, int[] spriteIds)
        {
            int count = spriteIds.Length;
            StringBuilder builder = new StringBuilder(_SPRITEIDLEN * count);

            foreach (var id in spriteIds)
               builder.Append("<sprite=")
                   .Append(id)
                   .Append(">");

            text.text = builder.ToString();
        }
    }
}
