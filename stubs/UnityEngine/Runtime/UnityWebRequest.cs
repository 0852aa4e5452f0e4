// Part of the engine stand-in: UnityEngine.Networking.UnityWebRequest (GET into a buffer), carried by the WWW stand-in.
using System;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal WWW www;
        public byte[] data => www?.bytes;
        public string text => www?.text;
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        WWW www;
        public string url { get; set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            // Sending a second time starts a new fetch here; Unity throws
            // InvalidOperationException when a request is sent again.
            www = downloadHandler.www = new WWW(url) { done = () => op.Complete() };
            return op;
        }
        public bool isDone => www != null && www.isDone;
        public string error => isDone ? www.error : null;
        public void Dispose() => www?.Dispose();
    }
}
