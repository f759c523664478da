// Stand-in plumbing: a small HTTP listener on 127.0.0.1 (and "localhost") for one AI engine's routes; each engine reports not activated.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace AiEngines
{
    /// <summary>
    /// One engine stand-in: listens on the port its session calls and answers each request through Handle.
    /// </summary>
    public abstract class EngineListener : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>When the last request came (or the start).</summary>
        public DateTime LastRequest { get; private set; } = DateTime.Now;

        protected EngineListener(int port)
        {
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Prefixes.Add($"http://localhost:{port}/");
        }

        public EngineListener Start()
        {
            _listener.Start();
            new Thread(Loop) { IsBackground = true, Name = GetType().Name }.Start();
            return this;
        }

        private void Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); }
                catch (Exception) { return; }
                try
                {
                    string body;
                    using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    LastRequest = DateTime.Now;
                    var reply = Handle(ctx.Request.HttpMethod, ctx.Request.Url.AbsolutePath, ctx.Request.QueryString, body);
                    ctx.Response.StatusCode = reply.Status;
                    ctx.Response.ContentType = reply.ContentType;
                    ctx.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                }
                catch (Exception e)
                {
                    ctx.Response.StatusCode = 500;
                    var b = Encoding.UTF8.GetBytes(e.Message);
                    ctx.Response.OutputStream.Write(b, 0, b.Length);
                }
                finally
                {
                    ctx.Response.Close();
                }
            }
        }

        /// <summary>Answers one request.</summary>
        protected abstract Reply Handle(string method, string path, NameValueCollection query, string body);

        public class Reply
        {
            public int Status = 200;
            public string ContentType = "application/json";
            public byte[] Body = new byte[0];
        }

        protected static Reply Json(object value, int status = 200) =>
            new Reply { Status = status, Body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)) };

        public void Dispose()
        {
            try { _listener.Stop(); _listener.Close(); } catch (Exception) { }
        }
    }
}
