// Stand-in for Unity's UnityWebRequest family (UnityWebRequest, UnityWebRequestAsyncOperation, download handlers,
// UnityWebRequestTexture): real HTTP with System.Net on a worker thread, every URL through HostMap.Map.
// The worker only fills the request; the main thread publishes it (isDone, result, the `completed` event) when it
// polls isDone: the game's code, or the frame loop, which polls the requests in flight at the end of each frame
// (Loop.inflight). So the game sees a finished request only on its own thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine.StandIn;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        readonly string url, method;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        byte[] body;
        UnityWebRequestAsyncOperation operation;
        volatile HttpWebRequest http;            // the request in flight, aborted by Dispose
        // Written by the worker before it sets `finished`; read by the main thread once published.
        long code;
        Result outcome;
        string failure;
        volatile bool finished;
        volatile float received;                 // download progress while in flight
        bool published;

        internal UnityWebRequest(string url, string method, DownloadHandler handler)
        {
            this.url = url; this.method = method; downloadHandler = handler;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandler());

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var request = new UnityWebRequest(uri, "POST", new DownloadHandler());
            byte[] data = formData.data;
            request.body = data.Length > 0 ? data : null;
            foreach (var h in formData.headers) request.headers[h.Key] = h.Value;
            return request;
        }

        public DownloadHandler downloadHandler { get; }
        public int timeout { get; set; }         // seconds; 0 = none
        public Result result => published ? outcome : Result.InProgress;
        public string error => published ? failure : null;
        public long responseCode => published ? code : 0;
        public float downloadProgress => published ? 1f : received;

        public void SetRequestHeader(string name, string value)
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent and its request headers cannot be altered");
            headers[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; each request can only be sent once");
            operation = new UnityWebRequestAsyncOperation(this);
            string target = HostMap.Map(url);
            Loop.inflight.Add(operation);
            ThreadPool.QueueUserWorkItem(_ => Run(target));
            return operation;
        }

        public void Dispose() { http?.Abort(); }

        // Main thread: makes a finished request visible, once; true when it is.
        internal bool Publish()
        {
            if (published) return true;
            if (!finished) return false;
            published = true;
            operation.Finish();
            return true;
        }

        void Run(string target)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(target);
                http = request;
                request.Method = method;
                request.ServicePoint.Expect100Continue = false;   // Unity sends no "Expect: 100-continue"
                request.KeepAlive = false;                         // a reused connection answers ~40 ms late under Mono
                // Unity's timeout limits the whole request. Here it limits connecting and each
                // read or write on its own, so a download that keeps receiving data can run past
                // timeout seconds.
                if (timeout > 0) request.Timeout = request.ReadWriteTimeout = timeout * 1000;
                foreach (var h in headers)
                    switch (h.Key.ToLowerInvariant())
                    {
                        case "content-type": request.ContentType = h.Value; break;
                        case "accept": request.Accept = h.Value; break;
                        case "user-agent": request.UserAgent = h.Value; break;
                        default: request.Headers[h.Key] = h.Value; break;
                    }
                if (method == "POST")
                {
                    request.ContentLength = body?.Length ?? 0;
                    if (body != null) using (Stream s = request.GetRequestStream()) s.Write(body, 0, body.Length);
                }
                HttpWebResponse response;
                try { response = (HttpWebResponse)request.GetResponse(); }
                catch (WebException e) when (e.Response is HttpWebResponse r) { response = r; }
                using (response)
                using (Stream s = response.GetResponseStream())
                {
                    var data = new MemoryStream();
                    var buffer = new byte[16384];
                    for (int n; (n = s.Read(buffer, 0, buffer.Length)) > 0;)
                    {
                        data.Write(buffer, 0, n);
                        if (response.ContentLength > 0) received = Math.Min(1f, (float)data.Length / response.ContentLength);
                    }
                    downloadHandler.bytes = data.ToArray();
                    code = (long)response.StatusCode;
                    outcome = code >= 400 ? Result.ProtocolError : Result.Success;
                    if (code >= 400) failure = "HTTP/1.1 " + code + " " + response.StatusDescription;
                }
            }
            catch (Exception e)
            {
                outcome = Result.ConnectionError;
                failure = Describe(e);
            }
            finally { finished = true; }
        }

        // Unity's wording for the usual connection failures.
        static string Describe(Exception e)
        {
            var web = e as WebException ?? e.InnerException as WebException;
            switch (web?.Status)
            {
                case WebExceptionStatus.NameResolutionFailure: return "Cannot resolve destination host";
                case WebExceptionStatus.ConnectFailure: return "Cannot connect to destination host";
                case WebExceptionStatus.Timeout: return "Request timeout";
                case WebExceptionStatus.RequestCanceled: return "Request aborted";
                case WebExceptionStatus.SecureChannelFailure:
                case WebExceptionStatus.TrustFailure: return "Unable to complete SSL connection";
                default: return e.Message;
            }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

        public UnityWebRequest webRequest { get; }
        public override bool isDone => webRequest.Publish();
        public override float progress => webRequest.downloadProgress;
    }

    public class DownloadHandler
    {
        internal byte[] bytes = new byte[0];
        public byte[] data => bytes;
        /// <summary>
        /// The bytes are always decoded as UTF-8 here. Unity uses the charset given in the
        /// response's Content-Type and uses UTF-8 only when none is given.
        /// </summary>
        public string text => Encoding.UTF8.GetString(bytes);
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D m_Texture;

        // Made on first use, on the main thread: a Texture2D loaded from the downloaded bytes.
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D(2, 2);
                    m_Texture.LoadImage(bytes);
                }
                return m_Texture;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www) => ((DownloadHandlerTexture)www.downloadHandler).texture;
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerTexture());
    }
}
