// A plain stand-in for the Unity engine: WWW, a real HTTP request (GET, or POST when a body is given)
// run on a task; coroutines that yield it resume once it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        readonly Task<Result> request;

        sealed class Result
        {
            public byte[] bytes = new byte[0];
            public string error;
            public Dictionary<string, string> headers = new Dictionary<string, string>();
        }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            request = Task.Run(() => Send(url, postData, headers));
        }

        static async Task<Result> Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Result result = new Result();
            try
            {
                HttpRequestMessage message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) message.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (message.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                        {
                            message.Content.Headers.Remove(h.Key);
                            message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                        else message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                if (message.Content != null && message.Content.Headers.ContentType == null)
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                using (HttpResponseMessage response = await client.SendAsync(message).ConfigureAwait(false))
                {
                    result.bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    foreach (var h in response.Headers) result.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    foreach (var h in response.Content.Headers) result.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    result.headers["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    if (!response.IsSuccessStatusCode) result.error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                result.error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            return result;
        }

        public string url { get; private set; }
        public bool isDone { get { return request.IsCompleted; } }
        /// <summary>
        /// Progress jumps from 0 to 1 in this stub, unlike Unity, whose progress rises with the
        /// bytes downloaded.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return request.Result.error; } }
        public byte[] bytes { get { return request.Result.bytes; } }
        public string text { get { return new UTF8Encoding(false).GetString(bytes); } }
        public Dictionary<string, string> responseHeaders { get { return request.Result.headers; } }

        internal void Wait(float seconds) { request.Wait(TimeSpan.FromSeconds(seconds)); }
        /// <summary>
        /// An empty body in this stub: the request keeps running, whereas Unity's Dispose aborts a
        /// download still in progress.
        /// </summary>
        public void Dispose() { }
    }
}
