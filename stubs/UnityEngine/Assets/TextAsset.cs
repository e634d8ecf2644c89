// Stand-in for Unity's TextAsset and Font: a file's bytes (and its text); a font's file content is not used.

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }
        public string text { get { return AssetKinds.Text(m_Bytes); } }

        public override string ToString() { return text; }
    }

    public sealed class Font : Object
    {
    }
}
