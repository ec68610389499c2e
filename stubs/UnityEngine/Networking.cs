// Stand-in for the Unity engine: web requests over System.Net.Http. The reply arrives on another thread
// and is handed to the frame loop, so the scripts see it on a frame after the one it was sent in, never
// from another thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's web request classes over one shared HttpClient. SendWebRequest builds a
    /// request from the form content or upload bytes and the headers, then sends it on a worker
    /// task. Player.Post hands the outcome back, so status, headers, body and isDone change
    /// together on a later frame, when the operation completes.
    /// </summary>
    public enum AudioType { UNKNOWN, MPEG, WAV, OGGVORBIS }

    public class WWWForm
    {
        internal readonly List<(string name, string value, byte[] data, string file, string mime)> fields = new List<(string, string, byte[], string, string)>();
        public void AddField(string fieldName, string value) { fields.Add((fieldName, value, null, null, null)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) { fields.Add((fieldName, null, contents, fileName ?? fieldName + ".dat", mimeType)); }
        /// <summary>
        /// Always a new empty dictionary here, while Unity's WWWForm.headers carries the multipart
        /// Content-Type with its boundary.
        /// </summary>
        public Dictionary<string, string> headers { get { return new Dictionary<string, string>(); } }

        internal HttpContent ToContent()
        {
            MultipartFormDataContent content = new MultipartFormDataContent();
            foreach (var f in fields)
            {
                if (f.data == null) content.Add(new StringContent(f.value ?? string.Empty), f.name);
                else content.Add(new ByteArrayContent(f.data), f.name, f.file);
            }
            return content;
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public abstract class DownloadHandler : IDisposable
    {
        internal byte[] bytes = new byte[0];
        public byte[] data { get { return bytes; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public bool isDone { get; internal set; }
        internal virtual void Received(byte[] body) { bytes = body; isDone = true; }
        public void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;
        public DownloadHandlerFile(string path) { this.path = path; }
        /// <summary>
        /// removeFileOnAbort is never read here, and the file is written in one go once the whole
        /// body has arrived, whereas Unity writes it as the data streams in.
        /// </summary>
        public bool removeFileOnAbort;
        internal override void Received(byte[] body) { base.Received(body); Directory.CreateDirectory(Path.GetDirectoryName(path)); File.WriteAllBytes(path, body); }
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture() { }
        /// <summary>
        /// The readable flag is ignored.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }
        public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public static Texture2D GetContent(UnityWebRequest www) { return ((DownloadHandlerTexture)www.downloadHandler).texture; }
    }

    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        /// <summary>
        /// The crc is ignored, so no CRC check is made, unlike Unity.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc) { }
        public AssetBundle assetBundle { get { return AssetBundle.LoadFromMemory(bytes); } }
        public static AssetBundle GetContent(UnityWebRequest www) { return ((DownloadHandlerAssetBundle)www.downloadHandler).assetBundle; }
    }

    public abstract class UploadHandler : IDisposable
    {
        internal byte[] payload;
        public string contentType;
        public byte[] data { get { return payload; } }
        public void Dispose() { }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { payload = data; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT";
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        HttpContent formContent;
        CancellationTokenSource abort = new CancellationTokenSource();
        Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string url;
        public string method = kHttpVerbGET;
        public DownloadHandler downloadHandler;
        public UploadHandler uploadHandler;
        public int timeout;
        /// <summary>
        /// chunkedTransfer and useHttpContinue have no effect here.
        /// </summary>
        public bool chunkedTransfer, useHttpContinue, disposeDownloadHandlerOnDispose = true, disposeUploadHandlerOnDispose = true;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; }
        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }
        public bool isError { get { return isNetworkError || isHttpError; } }
        /// <summary>
        /// Only 0 before the reply is handed over and 1 after, unlike Unity, which reports values
        /// in between.
        /// </summary>
        public float downloadProgress { get { return isDone ? 1f : 0f; } }
        public float uploadProgress { get { return isDone ? 1f : 0f; } }
        public ulong downloadedBytes { get { return downloadHandler == null ? 0 : (ulong)downloadHandler.bytes.Length; } }
        public ulong uploadedBytes { get { return isDone && uploadHandler != null ? (ulong)uploadHandler.payload.Length : 0; } }

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method) { this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }

        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), null);
            r.formContent = form.ToContent();
            return r;
        }

        public static UnityWebRequest Post(string uri, string postData)
        {
            UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? string.Empty)));
            r.uploadHandler.contentType = "application/x-www-form-urlencoded";
            return r;
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), null);
            r.formContent = new FormUrlEncodedContent(formFields);
            return r;
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData) { return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData)); }

        /// <summary>
        /// Uri.EscapeDataString writes a space as %20 where Unity's EscapeURL writes +, and
        /// UnEscapeURL leaves + as it is.
        /// </summary>
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }
        public string GetRequestHeader(string name) { return headers.TryGetValue(name, out string v) ? v : null; }
        public string GetResponseHeader(string name) { return responseHeaders.TryGetValue(name, out string v) ? v : null; }
        public Dictionary<string, string> GetResponseHeaders() { return responseHeaders; }
        public void Abort() { abort.Cancel(); }
        /// <summary>
        /// Does nothing here, whatever the dispose flags say, unlike Unity, which disposes the
        /// handlers with the request.
        /// </summary>
        public void Dispose() { }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation { webRequest = this };
            HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(method), url);
            HttpContent content = formContent;
            if (content == null && uploadHandler != null) content = new ByteArrayContent(uploadHandler.payload ?? new byte[0]);
            foreach (var h in headers)
            {
                if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { if (content != null && formContent == null) content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
                else msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            if (content != null && uploadHandler?.contentType != null && !headers.Keys.Any(k => k.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)))
                content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
            msg.Content = content;
            if (timeout > 0) abort.CancelAfter(TimeSpan.FromSeconds(timeout));
            Player.BeginPending();
            int sent = Time.frameCount;
            Task.Run(async () =>
            {
                long code = 0; byte[] body = null; string err = null; Result res;
                Dictionary<string, string> rh = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                try
                {
                    using (HttpResponseMessage resp = await client.SendAsync(msg, abort.Token))
                    {
                        code = (long)resp.StatusCode;
                        body = await resp.Content.ReadAsByteArrayAsync(abort.Token);
                        foreach (var h in resp.Headers.Concat(resp.Content.Headers)) rh[h.Key] = string.Join(",", h.Value);
                        res = resp.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                        if (!resp.IsSuccessStatusCode) err = "HTTP/1.1 " + code + " " + resp.ReasonPhrase;
                    }
                }
                catch (OperationCanceledException) { res = Result.ConnectionError; err = timeout > 0 ? "Request timeout" : "Request aborted"; }
                catch (Exception e) { res = Result.ConnectionError; err = e is HttpRequestException ? "Cannot connect to destination host" : e.Message; }
                Player.Post(sent, () =>
                {
                    responseCode = code; error = err; result = res; responseHeaders = rh;
                    if (body != null && downloadHandler != null) downloadHandler.Received(body);
                    isDone = true;
                    op.Complete();
                });
            });
            return op;
        }

        [Obsolete("Use SendWebRequest")]
        public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(), null); }
        /// <summary>
        /// nonReadable is ignored.
        /// </summary>
        public static UnityWebRequest GetTexture(string uri, bool nonReadable) { return GetTexture(uri); }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri, uint crc = 0) { return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, crc), null); }
    }

    /// <summary>Sound is not decoded: the clip is a blank one named after the file.</summary>
    public class DownloadHandlerAudioClip : DownloadHandler
    {
        readonly string uri;
        public DownloadHandlerAudioClip(string uri, AudioType audioType) { this.uri = uri; }
        public AudioClip audioClip { get { return new AudioClip { name = Path.GetFileNameWithoutExtension(new Uri(uri).LocalPath) }; } }
        public static AudioClip GetContent(UnityWebRequest www) { return ((DownloadHandlerAudioClip)www.downloadHandler).audioClip; }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) { return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAudioClip(uri, audioType), null); }
    }
}
