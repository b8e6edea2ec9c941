// Stand-in for the Unity engine: WWW, handed on to HttpClient (file:// URLs read the file).
// If the environment variable UNITY_WWW_HOST is set (e.g. "http://localhost:8080"), it replaces the scheme and host of
// every http(s) URL, so the game's server addresses can point at a local stand-in server.
// A coroutine that yields a WWW resumes once it is done; the request itself runs on the thread pool.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_client = new HttpClient();
        volatile bool m_done;
        byte[] m_bytes = new byte[0];
        string m_error;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Task.Run(() => Fetch(Redirect(url), postData, headers));
        }

        public string url { get; }
        public string error => m_done ? m_error : null;
        public byte[] bytes => m_done ? m_bytes : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public AssetBundle assetBundle => m_done && m_error == null ? AssetBundle.LoadFromMemory(m_bytes) : null;
        public override bool keepWaiting => !m_done;

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

        static string Redirect(string url)
        {
            var host = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
            if (string.IsNullOrEmpty(host) || !Uri.TryCreate(url, UriKind.Absolute, out var u) || !u.Scheme.StartsWith("http")) return url;
            return host.TrimEnd('/') + u.PathAndQuery;
        }

        async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url.StartsWith("file://"))
                {
                    m_bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                    return;
                }
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                    foreach (var h in headers)
                        if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                        {
                            request.Content.Headers.Remove(h.Key);
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                        else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (var response = await s_client.SendAsync(request))
                {
                    m_bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { m_error = e.InnerException?.Message ?? e.Message; }
            finally { m_done = true; }
        }

        public void Dispose() { }
    }
}
