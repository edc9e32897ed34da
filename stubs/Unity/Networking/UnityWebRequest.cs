// Stand-in for UnityEngine.Networking.UnityWebRequest (old and new API): real HTTP through .NET's HttpClient.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly List<KeyValuePair<string, string>> m_Headers = new List<KeyValuePair<string, string>>();
        DownloadHandler m_DownloadHandler;
        WebCall m_Call;
        bool m_Delivered;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler
        {
            get { Deliver(); return m_DownloadHandler; }
            set { m_DownloadHandler = value; }
        }

        public bool isDone { get { Deliver(); return m_Call != null && m_Call.isDone; } }
        public bool isNetworkError { get { WebResult r = Result(); return r != null && r.networkError != null; } }
        public bool isError { get { return isNetworkError; } }

        /// <summary>
        /// This stub does not check the name or whether the request was already sent, whereas Unity
        /// throws on a null or empty name and when headers are set after sending.
        /// </summary>
        public void SetRequestHeader(string name, string value)
        {
            m_Headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            m_Headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public AsyncOperation Send() { return SendWebRequest(); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Call != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be changed");
            m_Call = WebCall.Start(url, method, uploadHandler?.data, m_Headers, uploadHandler?.contentType, timeout);
            return new UnityWebRequestAsyncOperation { webRequest = this, m_IsDone = () => isDone };
        }

        public void Abort() { m_Call?.Abort(); }

        public void Dispose()
        {
            if (m_Call != null && !m_Call.isDone) m_Call.Abort();
        }

        WebResult Result()
        {
            Deliver();
            return m_Call?.result;
        }

        // Hands the reply's bytes to the download handler on the thread that reads the request.
        void Deliver()
        {
            if (m_Delivered || m_Call == null) return;
            WebResult r = m_Call.result;
            if (r == null) return;
            m_Delivered = true;
            if (m_DownloadHandler != null)
            {
                m_DownloadHandler.m_Data = r.data;
                m_DownloadHandler.isDone = true;
            }
        }
    }
}
