// Stand-in helper (not a Unity API) behind UnityWebRequest and WWW: one HTTP exchange through .NET's HttpClient on the thread pool,
// each after the one sent before it.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class WebResult
    {
        public long responseCode = -1;
        public byte[] data = new byte[0];
        public string networkError;
        public string reason;
    }

    internal sealed class WebCall
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        internal static int s_Pending;
        // One exchange at a time, in the order sent, so that no reply overtakes an earlier request's.
        static readonly object s_Order = new object();
        static Task s_Last = Task.CompletedTask;

        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        WebResult m_Result;
        volatile bool m_Aborted;

        public WebResult result { get { return Volatile.Read(ref m_Result); } }
        public bool isDone { get { return result != null; } }

        // Content headers (Content-Type...) go on the body; a body without one gets defaultContentType.
        public static WebCall Start(string url, string method, byte[] body, IEnumerable<KeyValuePair<string, string>> headers, string defaultContentType, int timeoutSeconds)
        {
            var call = new WebCall();
            Interlocked.Increment(ref s_Pending);
            HttpRequestMessage message;
            try
            {
                if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                    throw new UriFormatException();
                message = new HttpRequestMessage(new HttpMethod(method), uri);
            }
            catch (Exception)
            {
                call.Finish(new WebResult { networkError = "Malformed URL" });
                return call;
            }
            if (body != null) message.Content = new ByteArrayContent(body);
            bool hasContentType = false;
            if (headers != null)
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (message.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
                    if (message.Content == null) continue;
                    message.Content.Headers.Remove(h.Key);
                    message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) hasContentType = true;
                }
            if (message.Content != null && !hasContentType && defaultContentType != null)
                message.Content.Headers.TryAddWithoutValidation("Content-Type", defaultContentType);
            if (timeoutSeconds > 0) call.m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            // Requests run strictly one after another here. Unity runs several at once, so its
            // replies can finish in any order.
            lock (s_Order) s_Last = s_Last.ContinueWith(_ => call.Run(message)).Unwrap();
            return call;
        }

        async Task Run(HttpRequestMessage message)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.SendAsync(message, m_Cancel.Token))
                {
                    byte[] data = await response.Content.ReadAsByteArrayAsync(m_Cancel.Token);
                    Finish(new WebResult { responseCode = (long)response.StatusCode, data = data, reason = response.ReasonPhrase });
                }
            }
            catch (OperationCanceledException)
            {
                Finish(new WebResult { networkError = m_Aborted ? "Request aborted" : "Request timeout" });
            }
            catch (HttpRequestException e)
            {
                string text = e.HttpRequestError == HttpRequestError.NameResolutionError ? "Cannot resolve destination host" : "Cannot connect to destination host";
                Finish(new WebResult { networkError = text });
            }
            catch (Exception e)
            {
                Finish(new WebResult { networkError = e.Message });
            }
            finally
            {
                message.Dispose();
            }
        }

        void Finish(WebResult r)
        {
            if (Interlocked.CompareExchange(ref m_Result, r, null) == null) Interlocked.Decrement(ref s_Pending);
        }

        public void Abort()
        {
            m_Aborted = true;
            Finish(new WebResult { networkError = "Request aborted" });
            try { m_Cancel.Cancel(); } catch (ObjectDisposedException) { }
        }
    }

    // Stand-in hook (not a Unity API): lets the host, whose frames may run faster than real time, wait for replies in flight.
    public static class PendingRequests
    {
        public static int count { get { return Volatile.Read(ref WebCall.s_Pending); } }

        // Returns true when no request is left in flight within the given real seconds.
        public static bool Wait(float seconds)
        {
            DateTime until = DateTime.UtcNow.AddSeconds(seconds);
            while (count > 0)
            {
                if (DateTime.UtcNow >= until) return false;
                Thread.Sleep(1);
            }
            return true;
        }
    }
}
