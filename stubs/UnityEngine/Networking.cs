// Stand-in for UnityEngine.Networking (UnityWebRequest and its Texture and Multimedia variants,
// download and upload handlers) and UnityEngine.WWW. Requests go through one HttpClient that keeps
// the session's cookies, or read the file of a file:// address; errors and response codes are
// reported as Unity reports them. Requests go out one after another, in the order they were sent;
// a frame waits for the requests in flight, so they complete in the frame after SendWebRequest.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbDELETE = "DELETE";

        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), UseCookies = true }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        readonly System.Collections.Generic.Dictionary<string, string> m_Headers = new System.Collections.Generic.Dictionary<string, string>();
        System.Collections.Generic.Dictionary<string, string> m_ResponseHeaders = new System.Collections.Generic.Dictionary<string, string>();
        static Task s_Previous = Task.CompletedTask;
        Task m_Task;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(Uri uri) : this(uri.AbsoluteUri) { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }
        public UnityWebRequest(Uri uri, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(uri.AbsoluteUri, method, downloadHandler, uploadHandler) { }

        public string url { get; set; }
        public Uri uri { get { return new Uri(url); } set { url = value.AbsoluteUri; } }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public int timeout { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; }
        public bool isDone { get { return m_Task != null && m_Task.IsCompleted; } }
        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }
        /// <summary>
        /// Progress jumps straight from 0 to 1 in this stub, unlike Unity, which reports
        /// intermediate values while the download runs.
        /// </summary>
        public float downloadProgress { get { return isDone ? 1f : 0f; } }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        public static UnityWebRequest Get(Uri uri) { return Get(uri.AbsoluteUri); }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }
        public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, kHttpVerbDELETE); }

        public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }
        public string GetResponseHeader(string name) { return m_ResponseHeaders.TryGetValue(name, out string v) ? v : null; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            result = Result.InProgress;
            m_Task = s_Previous = s_Previous.ContinueWith(_ => Send()).Unwrap();
            Engine.PendingWork.Add(() => m_Task.IsCompleted);
            return new UnityWebRequestAsyncOperation { webRequest = this, m_IsDone = () => m_Task.IsCompleted };
        }

        async Task Send()
        {
            byte[] body = null;
            try
            {
                var address = new Uri(url);
                if (address.IsFile)
                {
                    body = File.ReadAllBytes(address.LocalPath);
                    responseCode = 200;
                }
                else
                {
                    using var message = new HttpRequestMessage(new HttpMethod(method), address);
                    if (uploadHandler != null && uploadHandler.data != null)
                    {
                        message.Content = new ByteArrayContent(uploadHandler.data);
                        if (uploadHandler.contentType != null) message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                    }
                    foreach (var h in m_Headers)
                        if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null) message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    // A timeout of 0 gives a 10-minute limit here, unlike Unity, where 0 means
                    // that no timeout applies.
                    using var cancel = new System.Threading.CancellationTokenSource(timeout > 0 ? TimeSpan.FromSeconds(timeout) : TimeSpan.FromMinutes(10));
                    using HttpResponseMessage response = await s_Client.SendAsync(message, cancel.Token);
                    body = await response.Content.ReadAsByteArrayAsync();
                    responseCode = (long)response.StatusCode;
                    m_ResponseHeaders = response.Headers.Concat(response.Content.Headers).ToDictionary(h => h.Key, h => string.Join(", ", h.Value), StringComparer.OrdinalIgnoreCase);
                    if (responseCode >= 400)
                    {
                        error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                        result = Result.ProtocolError;
                    }
                }
            }
            catch (TaskCanceledException) { error = "Request timeout"; result = Result.ConnectionError; }
            catch (Exception e) when (e is HttpRequestException || e is IOException || e is UnauthorizedAccessException)
            {
                error = "Cannot connect to destination host";
                result = Result.ConnectionError;
            }
            if (result == Result.InProgress) result = Result.Success;
            if (downloadHandler != null) downloadHandler.Receive(body ?? new byte[0], url);
        }

        /// <summary>
        /// The body is empty and both disposeDownloadHandlerOnDispose and
        /// disposeUploadHandlerOnDispose are ignored, unlike Unity, which frees the request and,
        /// when those flags are set, its handlers.
        /// </summary>
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; private set; }
        public string text { get { return data == null ? null : System.Text.Encoding.UTF8.GetString(data); } }
        public bool isDone { get { return data != null; } }
        internal virtual void Receive(byte[] bytes, string url) { data = bytes; }
        public void Dispose() { }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; private set; }
        internal override void Receive(byte[] bytes, string url)
        {
            base.Receive(bytes, url);
            var tex = new Texture2D(2, 2);
            if (tex.LoadImage(bytes)) texture = tex;
        }
        public static Texture2D GetContent(UnityWebRequest www) { return ((DownloadHandlerTexture)www.downloadHandler).texture; }
    }
    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        public AudioClip audioClip { get; private set; }
        internal override void Receive(byte[] bytes, string url)
        {
            base.Receive(bytes, url);
            audioClip = AudioClip.FromBytes(Path.GetFileNameWithoutExtension(Uri.UnescapeDataString(new Uri(url).AbsolutePath)), bytes);
        }
        public static AudioClip GetContent(UnityWebRequest www) { return ((DownloadHandlerAudioClip)www.downloadHandler).audioClip; }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public void Dispose() { }
    }
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(Uri uri) { return GetTexture(uri.AbsoluteUri); }
        public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(), null); }
    }
    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(Uri uri, AudioType audioType) { return GetAudioClip(uri.AbsoluteUri, audioType); }
        /// <summary>
        /// The audioType argument is ignored; the clip is built by AudioClip.FromBytes, with the
        /// file name from the address as its name, unlike Unity, which uses audioType to decode the
        /// data.
        /// </summary>
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) { return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAudioClip(), null); }
    }
}

namespace UnityEngine
{
    // The old download class: an address without a scheme is read as a file path; reading a
    // result waits for the download.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest m_Request;
        public WWW(string url)
        {
            this.url = url;
            m_Request = new UnityWebRequest(Path.IsPathRooted(url) ? new Uri(url).AbsoluteUri : url, "GET", new DownloadHandlerBuffer(), null);
            m_Request.SendWebRequest();
        }
        public string url { get; private set; }
        public bool isDone { get { return m_Request.isDone; } }
        public override bool keepWaiting { get { return !isDone; } }
        UnityWebRequest Done { get { while (!m_Request.isDone) System.Threading.Thread.Sleep(1); return m_Request; } }
        public string error { get { return Done.error; } }
        public byte[] bytes { get { return Done.downloadHandler.data; } }
        public string text { get { return Done.downloadHandler.text; } }
        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                if (!tex.LoadImage(bytes ?? new byte[0])) tex.Reinitialize(8, 8);
                return tex;
            }
        }
        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes ?? new byte[0]); }
        public void Dispose() { }
    }
}
