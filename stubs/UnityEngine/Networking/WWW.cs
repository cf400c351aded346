// Stand-in for UnityEngine.WWW (the engine is not rebuilt): a request that coroutines wait on.
using System;
using System.IO;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebFetch fetch;

        public WWW(string url)
        {
            this.url = url;
            fetch = new WebFetch(url, "GET", null, 0);
        }

        public string url { get; }
        public bool isDone => fetch.isDone;
        public override bool keepWaiting => !isDone;

        public string error =>
            !isDone ? null : fetch.connectionFailed ? fetch.error : fetch.code >= 400 ? fetch.code + " " + fetch.status : null;

        public byte[] bytes => isDone && error == null ? fetch.data : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);

        /// <summary>
        /// Named from the URL only; Unity loads the downloaded bundle.
        /// </summary>
        public AssetBundle assetBundle =>
            isDone && error == null ? new AssetBundle { name = Path.GetFileNameWithoutExtension(new Uri(url).LocalPath) } : null;

        public void Dispose() { if (!fetch.isDone) fetch.Abort(); }
    }
}
