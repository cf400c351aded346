// Stand-in for the transfer behind UnityEngine.WWW and UnityWebRequest (the engine is not rebuilt): reads file:// at once and http(s):// on a background task.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class WebFetch
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task task;

        public byte[] data = new byte[0];
        public long code;
        public string status, error;
        public bool connectionFailed;
        volatile bool aborted;

        public bool isDone => task.IsCompleted;

        public WebFetch(string url, string method, Dictionary<string, string> headers, int timeoutSeconds)
        {
            Uri uri;
            if (!Uri.TryCreate(url ?? "", UriKind.Absolute, out uri)) { Fail("Cannot resolve destination host"); task = Task.CompletedTask; return; }
            // Local files are read at once, so a run does not depend on thread timing.
            if (uri.IsFile) { ReadFile(uri.LocalPath); task = Task.CompletedTask; return; }
            if (uri.Scheme != "http" && uri.Scheme != "https") { Fail("Unsupported Protocol"); task = Task.CompletedTask; return; }
            if (timeoutSeconds > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            task = Task.Run(() => Run(uri, method, headers));
        }

        void ReadFile(string path)
        {
            try { data = File.ReadAllBytes(path); code = 200; status = "OK"; }
            catch (Exception) { Fail("Cannot connect to destination host"); }
        }

        public void Abort() { aborted = true; cancel.Cancel(); }

        async Task Run(Uri uri, string method, Dictionary<string, string> headers)
        {
            try
            {
                using (var req = new HttpRequestMessage(new HttpMethod(method), uri))
                {
                    if (headers != null) foreach (var h in headers) req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using (var resp = await client.SendAsync(req, cancel.Token))
                    {
                        code = (long)resp.StatusCode;
                        status = resp.ReasonPhrase;
                        data = await resp.Content.ReadAsByteArrayAsync(cancel.Token);
                    }
                }
            }
            catch (OperationCanceledException) { Fail(aborted ? "Request aborted" : "Request timeout"); }
            catch (HttpRequestException e) { Fail(e.HttpRequestError == HttpRequestError.NameResolutionError ? "Cannot resolve destination host" : "Cannot connect to destination host"); }
            catch (Exception e) { Fail(e.Message); }
        }

        void Fail(string message) { connectionFailed = true; error = message; code = 0; data = new byte[0]; }
    }
}
