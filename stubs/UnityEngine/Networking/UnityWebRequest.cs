// Stand-in for UnityEngine.Networking.UnityWebRequest, UnityWebRequestAsyncOperation, DownloadHandler and DownloadHandlerBuffer (the engine is not rebuilt).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;
        public string text => m_Data == null ? null : Encoding.UTF8.GetString(m_Data);
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone { get { if (!webRequest.isDone) return false; Complete(); return true; } }
        public override float progress => isDone ? 1f : 0f;
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public const string kHttpVerbGET = "GET";

        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        WebFetch fetch;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) =>
            new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (fetch != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be changed");
            fetch = new WebFetch(url, method, headers, timeout);
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        [Obsolete("Use SendWebRequest")]
        public AsyncOperation Send() => SendWebRequest();

        public bool isDone
        {
            get
            {
                if (fetch == null || !fetch.isDone) return false;
                // The handler gets the bytes only once isDone, result, responseCode or error is
                // read after completion, leaving its text null until then; Unity fills it as data
                // arrives.
                if (downloadHandler != null && downloadHandler.m_Data == null) downloadHandler.m_Data = fetch.data;
                return true;
            }
        }

        public Result result =>
            !isDone ? Result.InProgress
            : fetch.connectionFailed ? Result.ConnectionError
            : fetch.code >= 400 ? Result.ProtocolError : Result.Success;

        public long responseCode => isDone ? fetch.code : -1;

        public string error =>
            result == Result.ConnectionError ? fetch.error
            : result == Result.ProtocolError ? "HTTP/1.1 " + fetch.code + " " + fetch.status : null;

        /// <summary>
        /// The download handler is not disposed here; Unity by default disposes it along with the
        /// request.
        /// </summary>
        public void Dispose() { if (fetch != null && !fetch.isDone) fetch.Abort(); }
    }
}
