// Part of the engine stand-in: UnityEngine.WWW; file:// is read from disk (jar:file://<dataPath>!/assets/, the package's
// assets as on Android, from the data folder's StreamingAssets), http:// is fetched on a background task; either completes on the main thread in a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        static readonly List<WWW> running = new List<WWW>();
        // While a fetch is on its way a frame waits for it up to its 1/60 s of real time, as a real frame would last.
        static WWW() { Engine.OnUpdate += () => { if (running.Count > 0) Task.WaitAny(running.Select(w => w.task).ToArray(), 16); foreach (var w in running.ToArray()) if (w.task.IsCompleted) { running.Remove(w); w.isDone = true; w.done?.Invoke(); } }; }

        readonly Task task;
        internal Action done;
        volatile int received;
        long? total;
        byte[] data = new byte[0];

        public string url { get; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public override bool keepWaiting => !isDone;
        public int bytesDownloaded => received;
        public float progress => isDone ? 1f : total > 0 ? (float)received / total.Value : 0f;
        public byte[] bytes => isDone ? data : new byte[0];
        public string text => isDone ? new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF') : "";
        public Texture2D texture { get { var t = new Texture2D(2, 2); if (isDone) t.LoadImage(data); return t; } }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                task = Fetch(postData, headers);
            else
            {
                // The whole file is read here in the constructor, blocking the caller; Unity reads
                // it in the background. In both, isDone turns true only in a later frame.
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) ReadFile(Uri.UnescapeDataString(url.Substring(7)));
                else if (url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase)) ReadFile(url.Substring(11).Replace("!/assets/", "/StreamingAssets/"));
                else error = "<url> malformed";
                task = Task.CompletedTask;
            }
            running.Add(this);
        }

        void ReadFile(string path)
        {
            while (path.StartsWith("//")) path = path.Substring(1);
            if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
            try { data = File.ReadAllBytes(path); received = data.Length; total = data.Length; }
            catch (Exception) { error = "Couldn't open file " + path; }
        }

        async Task Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                foreach (var h in headers ?? new Dictionary<string, string>())
                    if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null) { req.Content.Headers.Remove(h.Key); req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
                using (var resp = await http.SendAsync(req, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                {
                    total = resp.Content.Headers.ContentLength;
                    var ms = new MemoryStream();
                    var buf = new byte[16384];
                    using (var s = await resp.Content.ReadAsStreamAsync().ConfigureAwait(false))
                        for (int n; (n = await s.ReadAsync(buf, 0, buf.Length).ConfigureAwait(false)) > 0; received += n) ms.Write(buf, 0, n);
                    data = ms.ToArray();
                    if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
        }

        /// <summary>
        /// Disposing only stops tracking the fetch here. The fetch keeps running, but isDone never
        /// turns true and done never fires; Unity aborts the download.
        /// </summary>
        public void Dispose() => running.Remove(this);
    }
}
