// Stand-in for the game's server: the HTTP listener, route dispatch, uploads and downloads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;

namespace StubServer
{
    using Row = Dictionary<string, object>;

    public static class Server
    {
        /// <summary>The in-memory store the routes answer from; tests may seed, read or replace it.</summary>
        public static Store Store = new Store();
        public static string DataFolder { get; private set; }

        static readonly object gate = new object();
        static HttpListener listener;
        static int listenPort;

        public static void Start(int port, string dataFolder = null)
        {
            lock (gate)
            {
                if (listener != null)
                {
                    if (listenPort == port) return;
                    Stop();
                }
                DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "EkServerStub");
                Directory.CreateDirectory(DataFolder);
                var l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + port + "/");
                l.Start();
                listener = l;
                listenPort = port;
                new Thread(() => Loop(l)) { IsBackground = true, Name = "StubServer" }.Start();
            }
        }

        public static void Stop()
        {
            lock (gate)
            {
                if (listener == null) return;
                listener.Close();
                listener = null;
            }
        }

        static void Loop(HttpListener l)
        {
            while (true)
            {
                HttpListenerContext c;
                try { c = l.GetContext(); } catch { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(c));
            }
        }

        static void Handle(HttpListenerContext c)
        {
            try
            {
                string path = c.Request.Url.AbsolutePath.Trim('/');
                string[] parts = path.Split('/', 2);
                bool post = c.Request.HttpMethod == "POST";
                if (!post && parts[0] == "data" && parts.Length == 2)
                {
                    string file = Path.Combine(DataFolder, Uri.UnescapeDataString(parts[1]));
                    if (File.Exists(file)) Reply(c, 200, "application/octet-stream", File.ReadAllBytes(file));
                    else Json(c, 404, new Row { ["success"] = false });
                }
                else if (post && parts[0] == "upload" && parts.Length == 2)
                    Json(c, 200, new Row { ["success"] = Upload(c.Request, parts[1]) });
                else if (post && Routes.Map.TryGetValue(path, out var handler))
                {
                    Row reply;
                    lock (Store.Lock) reply = handler(Fields(c.Request));
                    Json(c, 200, reply);
                }
                else Json(c, 404, new Row { ["success"] = false });
            }
            catch (Exception e)
            {
                Console.WriteLine("StubServer: " + e);
                try { Json(c, 500, new Row { ["success"] = false }); } catch { }
            }
        }

        // The client's `datas`: a JSON object of strings (a non-string value is kept as its JSON text).
        static Dictionary<string, string> Fields(HttpListenerRequest req)
        {
            var d = new Dictionary<string, string>();
            string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
            if (string.IsNullOrWhiteSpace(body)) return d;
            using (var doc = JsonDocument.Parse(body))
                foreach (var p in doc.RootElement.EnumerateObject())
                    d[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
            return d;
        }

        // multipart/form-data: field `file` (its filename is the saved name), optional text field `folder`; names quoted or not.
        static bool Upload(HttpListenerRequest req, string kind)
        {
            var ms = new MemoryStream();
            req.InputStream.CopyTo(ms);
            string text = Encoding.Latin1.GetString(ms.ToArray());
            string boundary = "--" + Regex.Match(req.ContentType ?? "", "boundary=\"?([^\";]+)").Groups[1].Value;
            string folder = kind, name = null;
            byte[] data = null;
            foreach (string part in text.Split(boundary))
            {
                int h = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (h < 0) continue;
                string head = Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(part.Substring(0, h)));
                string content = part.Substring(h + 4);
                if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
                var fn = Regex.Match(head, "filename=\"?([^\";\r\n]*)");
                if (fn.Success) { name = fn.Groups[1].Value; data = Encoding.Latin1.GetBytes(content); }
                else if (Regex.IsMatch(head, "\\bname=\"?folder\"?(;|\r|$)") && content != "")
                    folder = Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(content));
            }
            if (string.IsNullOrEmpty(name) || data == null) return false;
            string dir = Path.Combine(DataFolder, folder);
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, Path.GetFileName(name)), data);
            return true;
        }

        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        static void Json(HttpListenerContext c, int status, Row reply) =>
            Reply(c, status, "application/json", JsonSerializer.SerializeToUtf8Bytes(reply, JsonOptions));

        static void Reply(HttpListenerContext c, int status, string type, byte[] body)
        {
            c.Response.StatusCode = status;
            c.Response.ContentType = type;
            c.Response.ContentLength64 = body.Length;
            c.Response.OutputStream.Write(body, 0, body.Length);
            c.Response.Close();
        }
    }
}
