// Stand-in for the maker's server (the `defaulturl` of AlsaTec.exe.Config and the URLs derived from it),
// which cannot be had here. An HTTP listener on 127.0.0.1 that answers only the calls the parts make,
// computed from what it was sent and from what it holds: a data folder it is given. Requests whose path
// names a file under that folder get the file; the other calls are answered by the methods marked with
// [Route] in the Routes.*.cs files beside this one (one file per area). Started by the tests, or by hand:
//   mono stubs/Server/bin/Server.exe DATA_FOLDER [PORT]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;

namespace StubServer
{
    /// <summary>Marks a method of Server that answers a path, or a path with a given methodName.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class RouteAttribute : Attribute
    {
        public string Path { get; private set; }
        public string MethodName { get; set; }
        public RouteAttribute(string path) { Path = path; }
    }

    /// <summary>One request as a route sees it.</summary>
    public class Call
    {
        public HttpListenerContext Context;
        public string Body;
        public NameValueCollection Query;
        public NameValueCollection Form;

        /// <summary>A value from the query string, else from a form-encoded body.</summary>
        public string this[string name] { get { return Query[name] ?? Form[name]; } }
    }

    public partial class Server : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, MethodInfo> routes = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
        private Thread thread;

        public string DataDir { get; private set; }
        public int Port { get; private set; }
        public string Url { get { return "http://127.0.0.1:" + Port; } }
        /// <summary>Every request received, as "METHOD path?query", in order.</summary>
        public List<string> Received = new List<string>();

        public Server(string dataDir, int port = 0)
        {
            DataDir = Path.GetFullPath(dataDir);
            Directory.CreateDirectory(DataDir);
            Port = port != 0 ? port : FreePort();
            foreach (var m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                foreach (RouteAttribute r in m.GetCustomAttributes(typeof(RouteAttribute), false))
                    routes[Key(r.Path, r.MethodName)] = m;
            listener.Prefixes.Add(Url + "/");
        }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private static string Key(string path, string methodName)
        {
            return path.TrimEnd('/').ToLowerInvariant() + (methodName == null ? "" : "?" + methodName.ToLowerInvariant());
        }

        public Server Start()
        {
            listener.Start();
            thread = new Thread(Loop) { IsBackground = true };
            thread.Start();
            return this;
        }

        public void Stop()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }

        public void Dispose() { Stop(); }

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            try
            {
                var req = ctx.Request;
                lock (Received) Received.Add(req.HttpMethod + " " + req.Url.PathAndQuery);
                string body;
                using (var reader = new StreamReader(req.InputStream, req.ContentEncoding ?? Encoding.UTF8))
                    body = reader.ReadToEnd();
                var call = new Call
                {
                    Context = ctx,
                    Body = body,
                    Query = HttpUtility.ParseQueryString(req.Url.Query, Encoding.UTF8),
                    Form = (req.ContentType ?? "").Contains("form-urlencoded") ? HttpUtility.ParseQueryString(body, Encoding.UTF8) : new NameValueCollection()
                };
                string path = HttpUtility.UrlDecode(req.Url.AbsolutePath);
                MethodInfo route;
                string methodName = call["methodName"];
                if ((methodName != null && routes.TryGetValue(Key(path, methodName), out route)) || routes.TryGetValue(Key(path, null), out route))
                {
                    object answer = route.Invoke(this, new object[] { call });
                    if (answer != null) Reply(ctx, 200, answer as byte[] ?? Encoding.UTF8.GetBytes(answer.ToString()));
                    return;
                }
                string file = FindFile(path);
                if (file != null) Reply(ctx, 200, File.ReadAllBytes(file));
                else Reply(ctx, 404, Encoding.UTF8.GetBytes("not found: " + path));
            }
            catch (Exception e)
            {
                try { Reply(ctx, 500, Encoding.UTF8.GetBytes(e.ToString())); } catch (Exception) { }
            }
        }

        /// <summary>The file under DataDir that a URL path names, its letter case ignored (the clients mix it).</summary>
        public string FindFile(string urlPath)
        {
            string dir = DataDir;
            var parts = urlPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length; i++)
            {
                bool last = i == parts.Length - 1;
                var entries = last ? Directory.GetFiles(dir) : Directory.GetDirectories(dir);
                string match = entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase));
                if (match == null) return null;
                dir = match;
            }
            return parts.Length > 0 ? dir : null;
        }

        private static void Reply(HttpListenerContext ctx, int status, byte[] data)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.OutputStream.Close();
        }

        public static void Main(string[] args)
        {
            var server = new Server(args.Length > 0 ? args[0] : "server-data", args.Length > 1 ? int.Parse(args[1]) : 8099).Start();
            Console.WriteLine("listening on " + server.Url + ", data folder " + server.DataDir);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
