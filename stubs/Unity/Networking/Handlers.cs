// Stand-in for UnityEngine.Networking.UploadHandler(Raw) and DownloadHandler(Buffer): the request body and the reply bytes.
using System.Text;

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] m_Data;

        internal UploadHandler() { }

        public byte[] data { get { return m_Data; } }
        public string contentType { get; set; } = "application/octet-stream";
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { m_Data = data; }
    }

    public class DownloadHandler
    {
        internal byte[] m_Data;

        internal DownloadHandler() { }

        /// <summary>
        /// Always UTF-8 here; Unity honours the reply's charset.
        /// </summary>
        public string text { get { return m_Data == null ? null : Encoding.UTF8.GetString(m_Data); } }
        public bool isDone { get; internal set; }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public DownloadHandlerBuffer() { }
    }
}
