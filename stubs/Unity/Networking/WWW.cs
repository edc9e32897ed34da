// Stand-in for UnityEngine.WWW (old download API): real HTTP through .NET's HttpClient; `yield return www` waits for the reply.
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebCall m_Call;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_Call = WebCall.Start(url, postData == null ? "GET" : "POST", postData, headers, "application/x-www-form-urlencoded", 0);
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Call.isDone; } }
        public override bool keepWaiting { get { return !isDone; } }

        public byte[] bytes { get { return m_Call.result?.data ?? new byte[0]; } }

        // Image data is not decoded: a PNG gives a blank texture of its size, anything else an 8x8 blank one.
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(bytes); }

        public void Dispose()
        {
            if (!m_Call.isDone) m_Call.Abort();
        }
    }
}
