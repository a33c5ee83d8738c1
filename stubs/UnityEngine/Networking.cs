// Stand-in for Unity's web access (UnityEngine.Networking.UnityWebRequest, UnityEngine.WWW/WWWForm): real HTTP via HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal class HttpResult
    {
        public byte[] data;
        public long code;
        public string error;
        public bool networkError;
        public Dictionary<string, string> headers = new Dictionary<string, string>();

        /// <summary>
        /// Every request here gives up after 30 seconds, while UnityWebRequest by default sets no
        /// timeout.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        // Runs the request on the thread pool; done(result) is called from there when the response is complete.
        public static void Start(string method, string url, HttpContent content, Dictionary<string, string> headers, Action<HttpResult> done)
        {
            var r = new HttpResult();
            Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                    {
                        var path = Uri.UnescapeDataString(url.Substring(5));
                        while (path.StartsWith("//")) path = path.Substring(1);
                        r.data = File.ReadAllBytes(path);
                        r.code = 200;
                    }
                    else
                    {
                        var req = new HttpRequestMessage(new HttpMethod(method), url) { Content = content };
                        foreach (var h in headers)
                            if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { if (content != null) content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse(h.Value); }
                            else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        using var resp = await client.SendAsync(req);
                        r.code = (long)resp.StatusCode;
                        r.data = await resp.Content.ReadAsByteArrayAsync();
                        foreach (var h in resp.Headers.Concat(resp.Content.Headers)) r.headers[h.Key] = string.Join(", ", h.Value);
                        if (r.code >= 400) r.error = $"HTTP/1.1 {r.code} {resp.ReasonPhrase}";
                    }
                }
                catch (Exception e)
                {
                    r.networkError = true;
                    r.error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Cannot open file" : "Cannot connect to destination host";
                    Console.Error.WriteLine($"[web] {method} {url}: {e.Message}");
                }
                done(r);
            });
        }
    }

    public class DownloadHandler
    {
        internal byte[] bytes;
        public byte[] data => bytes;
        public string text => bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { public UnityWebRequest webRequest { get; internal set; } }

    public class UnityWebRequest : IDisposable
    {
        readonly string url, method;
        HttpContent content;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        HttpResult result;
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();

        UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields) =>
            new UnityWebRequest(uri, "POST") { content = new FormUrlEncodedContent(formFields) };
        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");

        public void SetRequestHeader(string name, string value) => headers[name] = value;
        public AsyncOperation Send() => SendWebRequest();
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            HttpResult.Start(method, url, content, headers, r =>
            {
                result = r;
                if (downloadHandler != null) downloadHandler.bytes = r.data;
                op.done = true;
            });
            return op;
        }

        public bool isNetworkError => result?.networkError ?? false;
        public long responseCode => result?.code ?? 0;
        public string error => result?.error;
        public Dictionary<string, string> GetResponseHeaders() => result?.headers;
        public void Dispose() { }
    }
}

namespace UnityEngine
{
    using UnityEngine.Networking;

    public class WWWForm
    {
        internal readonly MultipartFormDataContent content = new MultipartFormDataContent();
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            var part = new ByteArrayContent(contents ?? new byte[0]);
            part.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse(string.IsNullOrEmpty(mimeType) ? "application/octet-stream" : mimeType);
            content.Add(part, fieldName, fileName);
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        HttpResult result;
        volatile bool done;
        public WWW(string url) { HttpResult.Start("GET", url, null, new Dictionary<string, string>(), r => { result = r; done = true; }); }
        public WWW(string url, WWWForm form) { HttpResult.Start("POST", url, form.content, new Dictionary<string, string>(), r => { result = r; done = true; }); }
        public override bool keepWaiting => !done;
        public bool isDone => done;
        public string error => done ? result.error : null;
        public byte[] bytes => done ? result.data ?? new byte[0] : null;
        public string text => done && result.data != null ? System.Text.Encoding.UTF8.GetString(result.data) : "";
        public Texture2D texture => new Texture2D(8, 8, TextureFormat.RGBA32, false) { name = "www" };
        public void Dispose() { }
    }
}
