// Part of the engine stand-in: UnityEngine.Networking.UnityWebRequest (GET/POST with a buffer download handler), carried by the WWW stand-in.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal WWW www;
        public byte[] data => www?.bytes;
        public string text => www?.text;
    }
    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        byte[] body;
        WWW www;

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandlerBuffer();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };
        public static UnityWebRequest Post(string uri, string postData) =>
            new UnityWebRequest { url = uri, method = "POST", body = Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData ?? "")) };
        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest { url = uri, method = "POST", body = formData.data };

        public void SetRequestHeader(string name, string value) => headers[name] = value;
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            www = new WWW(url, method == "POST" ? body ?? new byte[0] : null, headers) { done = () => op.Complete() };
            if (downloadHandler != null) downloadHandler.www = www;
            return op;
        }
        public UnityWebRequestAsyncOperation Send() => SendWebRequest();

        public bool isDone => www != null && www.isDone;
        public long responseCode => www == null || !www.responseHeaders.TryGetValue("STATUS", out var s) ? 0 : long.Parse(s.Split(' ')[1]);
        public bool isHttpError => isDone && responseCode >= 400;
        public bool isNetworkError => isDone && www.error != null && !isHttpError;
        public string error => isDone ? www.error : null;
        public float downloadProgress => www == null ? 0f : www.progress;
        public ulong downloadedBytes => (ulong)(www?.bytesDownloaded ?? 0);
        public void Dispose() => www?.Dispose();
    }
}
