// Stand-in for the web server that hosts the ASP.NET web console (IIS on Windows). Debian's xsp4 4.2 cannot start on
// Mono 6.8 (its Mono.Security types are gone), so this small host runs the web folder through ASP.NET's own hosting
// API: every request that HttpListener takes is handed to the application's domain and processed by ASP.NET.
// Usage: mono AspNetHost.exe <web folder> [prefix], default prefix http://127.0.0.1:8080/
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Hosting;

namespace AspNetHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string folder = Path.GetFullPath(args[0]);
            string prefix = args.Length > 1 ? args[1] : "http://127.0.0.1:8080/";

            // ASP.NET creates the application's domain on the web folder, which loads the host from bin/.
            string self = typeof(Program).Assembly.Location;
            Directory.CreateDirectory(Path.Combine(folder, "bin"));
            File.Copy(self, Path.Combine(folder, "bin", Path.GetFileName(self)), true);
            var application = (Application)ApplicationHost.CreateApplicationHost(typeof(Application), "/", folder);

            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Serving " + folder + " on " + prefix);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                System.Threading.ThreadPool.QueueUserWorkItem(_ => Answer(application, context));
            }
        }

        static void Answer(Application application, HttpListenerContext context)
        {
            try
            {
                HttpListenerRequest request = context.Request;
                var body = new MemoryStream();
                request.InputStream.CopyTo(body);
                Reply reply = application.Process(new Request
                {
                    Method = request.HttpMethod,
                    Path = request.Url.AbsolutePath,
                    Query = request.Url.Query.TrimStart('?'),
                    Headers = request.Headers.AllKeys.ToDictionary(k => k, k => request.Headers[k]),
                    Body = body.ToArray(),
                    Remote = request.RemoteEndPoint.Address.ToString(),
                    Port = request.LocalEndPoint.Port
                });
                context.Response.StatusCode = reply.Status;
                foreach (KeyValuePair<string, string> header in reply.Headers)
                {
                    if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        context.Response.ContentType = header.Value;
                    else if (!header.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                        context.Response.Headers[header.Key] = header.Value;
                }
                // Any Content-Length that ASP.NET sends is dropped, and the length is set from the
                // buffered body instead. So every reply goes out with a fixed length and none is
                // chunked.
                context.Response.ContentLength64 = reply.Body.Length;
                context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
        }
    }

    [Serializable]
    public class Request
    {
        public string Method, Path, Query, Remote;
        public int Port;
        public Dictionary<string, string> Headers;
        public byte[] Body;
    }

    [Serializable]
    public class Reply
    {
        public int Status = 200;
        public Dictionary<string, string> Headers = new Dictionary<string, string>();
        public byte[] Body = new byte[0];
    }

    /// <summary>
    /// Lives in the application's domain and runs each request through ASP.NET.
    /// </summary>
    public class Application : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public Reply Process(Request request)
        {
            var worker = new WorkerRequest(request);
            HttpRuntime.ProcessRequest(worker);
            worker.Done.WaitOne();
            worker.Reply.Body = worker.Output.ToArray();
            return worker.Reply;
        }
    }

    class WorkerRequest : SimpleWorkerRequest
    {
        readonly Request request;
        public readonly Reply Reply = new Reply();
        public readonly MemoryStream Output = new MemoryStream();
        public readonly System.Threading.ManualResetEvent Done = new System.Threading.ManualResetEvent(false);

        public WorkerRequest(Request request)
            : base(request.Path.TrimStart('/'), request.Query, TextWriter.Null)
        {
            this.request = request;
        }

        public override string GetHttpVerbName() { return request.Method; }
        public override string GetUriPath() { return request.Path; }
        public override string GetRawUrl() { return request.Query.Length > 0 ? request.Path + "?" + request.Query : request.Path; }
        public override string GetQueryString() { return request.Query; }
        public override string GetRemoteAddress() { return request.Remote; }
        public override int GetLocalPort() { return request.Port; }
        public override byte[] GetPreloadedEntityBody() { return request.Body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        public override string GetKnownRequestHeader(int index)
        {
            return GetUnknownRequestHeader(GetKnownRequestHeaderName(index));
        }

        public override string GetUnknownRequestHeader(string name)
        {
            string value;
            return request.Headers.TryGetValue(name, out value) ? value : null;
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            return request.Headers.Where(h => GetKnownRequestHeaderIndex(h.Key) < 0).Select(h => new[] { h.Key, h.Value }).ToArray();
        }

        public override void SendStatus(int statusCode, string statusDescription) { Reply.Status = statusCode; }
        public override void SendKnownResponseHeader(int index, string value) { Reply.Headers[GetKnownResponseHeaderName(index)] = value; }
        public override void SendUnknownResponseHeader(string name, string value) { Reply.Headers[name] = value; }
        public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }
        /// <summary>
        /// ASP.NET's flushes send nothing here: output only piles up in Output, and the client gets
        /// nothing until EndOfRequest lets Process return the whole reply. IIS, by contrast, sends
        /// flushed output to the client while the request runs.
        /// </summary>
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() { Done.Set(); }
    }
}
