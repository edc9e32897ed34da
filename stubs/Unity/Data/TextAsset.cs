// Stand-in for UnityEngine.TextAsset (text/binary asset): holds the file's text and bytes.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_Text;
        readonly byte[] m_Bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text)
        {
            m_Text = text ?? "";
            m_Bytes = Encoding.UTF8.GetBytes(m_Text);
        }
        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes ?? Array.Empty<byte>();
            int bom = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
            m_Text = Encoding.UTF8.GetString(m_Bytes, bom, m_Bytes.Length - bom);
        }

        /// <summary>
        /// Unlike Unity's TextAsset, there is no public bytes property.
        /// </summary>
        public string text { get { return m_Text; } }

        public override string ToString() { return m_Text; }
    }
}
