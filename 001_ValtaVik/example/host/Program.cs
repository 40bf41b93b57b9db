// Host of the example web site (Debian's xsp4 fails on this Mono): an HttpListener on 127.0.0.1
// hands each request to ASP.NET (HttpRuntime.ProcessRequest) in the site's application domain,
// made by ApplicationHost.CreateApplicationHost. This assembly sits in the site's bin/.
// Usage: mono ExampleHost.exe [prefixes, comma-separated; default http://127.0.0.1:8090/ and
// http://localhost:8090/] [site folder; default bin/..]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace ExampleHost
{
    /// <summary>
    /// Exchange is marked [Serializable] so that it can cross into the site's application domain.
    /// The host side must read the Exchange that Process returns, not the one it sent, which is why
    /// Serve uses done and not x after the call.
    /// </summary>
    [Serializable]
    public class Exchange
    {
        /// <summary>
        /// Serve fills these request fields before Process is called; the WorkerRequest callbacks
        /// fill the response fields below.
        /// </summary>
        public string Method, RawUrl, Protocol, Host, RemoteAddress, LocalAddress;
        public int RemotePort, LocalPort;
        public string[][] Headers;
        public byte[] Body;
        /// <summary>
        /// These defaults (200, "OK", no headers, an empty body) stay in place unless ASP.NET calls
        /// SendStatus or EndOfRequest, so Serve can always write a response.
        /// </summary>
        public int Status = 200;
        public string StatusText = "OK";
        public List<string[]> ResponseHeaders = new List<string[]>();
        public byte[] ResponseBody = new byte[0];
    }

    public static class Program
    {
        /// <summary>
        /// root is the physical site folder, set once in Main before any request. host is created
        /// lazily, shared by all worker threads, and guarded by the lock on typeof(Program).
        /// </summary>
        private static string root;
        private static Host host;

        /// <summary>
        /// Main never returns. GetContext blocks until a request arrives, and each context is
        /// queued to the thread pool, so requests are served concurrently.
        /// </summary>
        public static void Main(string[] args)
        {
            // Each comma-separated entry goes to HttpListener.Prefixes unchanged and must be a
            // valid listener prefix ending in "/".
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8090/,http://localhost:8090/";
            // The default root is the parent of the folder holding this assembly, which is the
            // site folder when the exe sits in bin/. TrimEnd matters: for "/srv/site/bin/",
            // GetParent would otherwise return "/srv/site/bin" itself rather than "/srv/site".
            root = args.Length > 1 ? Path.GetFullPath(args[1]) : Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\')).FullName;
            HttpListener listener = new HttpListener();
            foreach (string p in prefix.Split(',')) listener.Prefixes.Add(p);
            listener.Start();
            Console.WriteLine("Serving " + root + " at " + prefix);
            while (true) ThreadPool.QueueUserWorkItem(Serve, listener.GetContext());
        }

        /// <summary>
        /// The lock makes concurrent first requests create only one application domain.
        /// CreateApplicationHost maps virtual "/" to root and returns a proxy to the Host inside
        /// that domain.
        /// </summary>
        private static Host Current()
        {
            lock (typeof(Program)) {
                if (host == null) host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", root);
                return host;
            }
        }

        private static void Serve(object state)
        {
            HttpListenerContext context = (HttpListenerContext)state;
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            try {
                Exchange x = new Exchange();
                x.Method = request.HttpMethod;
                x.RawUrl = request.RawUrl;
                // For example, version 1.1 gives "HTTP/1.1".
                x.Protocol = "HTTP/" + request.ProtocolVersion;
                x.Host = request.Url.Host;
                x.RemoteAddress = request.RemoteEndPoint.Address.ToString();
                x.RemotePort = request.RemoteEndPoint.Port;
                x.LocalAddress = request.LocalEndPoint.Address.ToString();
                x.LocalPort = request.LocalEndPoint.Port;
                // Headers are flattened into name/value pairs. A header that is repeated in the
                // request arrives as one comma-joined value from the collection indexer.
                x.Headers = request.Headers.AllKeys.Select(k => new[] { k, request.Headers[k] }).ToArray();
                // The whole body is read into memory up front, because WorkerRequest reports the
                // body as fully preloaded and its ReadEntityBody always returns 0.
                using (MemoryStream body = new MemoryStream()) {
                    request.InputStream.CopyTo(body);
                    x.Body = body.ToArray();
                }
                Exchange done;
                try {
                    done = Current().Process(x);
                } catch (AppDomainUnloadedException) {
                    // ASP.NET restarted the site (for example bin/ or web.config changed).
                    lock (typeof(Program)) host = null;
                    // There is only one retry. A second AppDomainUnloadedException goes to the
                    // outer catch and becomes a 500.
                    done = Current().Process(x);
                }

                response.StatusCode = done.Status;
                response.StatusDescription = done.StatusText;
                foreach (string[] h in done.ResponseHeaders) {
                    // Content-Type and Location go through their dedicated properties. Set-Cookie
                    // goes straight to Headers.Add, one entry per cookie. The framing headers are
                    // dropped because the listener writes its own from ContentLength64 and its
                    // connection handling.
                    if (h[0].Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) response.ContentType = h[1];
                    else if (h[0].Equals("Location", StringComparison.OrdinalIgnoreCase)) response.RedirectLocation = h[1];
                    else if (h[0].Equals("Set-Cookie", StringComparison.OrdinalIgnoreCase)) response.Headers.Add(h[0], h[1]);
                    else if (!new[] { "Content-Length", "Transfer-Encoding", "Connection", "Keep-Alive" }.Contains(h[0], StringComparer.OrdinalIgnoreCase)) response.AddHeader(h[0], h[1]);
                }
                // Content-Length is set before the body is written, so the whole buffered body
                // goes out with an explicit length.
                response.ContentLength64 = done.ResponseBody.Length;
                response.OutputStream.Write(done.ResponseBody, 0, done.ResponseBody.Length);
            } catch (Exception ex) {
                // The exception is logged and a 500 is attempted. Setting the status is wrapped
                // because it throws once the headers have already been sent.
                Console.Error.WriteLine(ex);
                try { response.StatusCode = 500; } catch { }
            } finally {
                // Close runs on every path, so the connection is always finished. Its own
                // exceptions are swallowed so they do not escape the pool thread.
                try { response.Close(); } catch { }
            }
        }
    }

    /// <summary>Lives in the site's application domain.</summary>
    public class Host : MarshalByRefObject
    {
        /// <summary>
        /// A null lease keeps the remoting proxy alive indefinitely. Without it, the default
        /// lifetime lease could end while the proxy that Current caches is idle.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Process runs inside the site's domain: it wraps the Exchange in a WorkerRequest, runs
        /// the ASP.NET pipeline, and returns the same Exchange once it has been filled in.
        /// </summary>
        public Exchange Process(Exchange x)
        {
            WorkerRequest worker = new WorkerRequest(x);
            try {
                HttpRuntime.ProcessRequest(worker);
            } catch (ThreadAbortException) {
                // An abort that got out of the pipeline (Response.End) ends this request only.
                Thread.ResetAbort();
            }
            // ProcessRequest can return before the pipeline finishes, so Process waits for
            // EndOfRequest. After 100 seconds it returns x as it stands, possibly with the empty
            // default body.
            worker.Done.WaitOne(TimeSpan.FromSeconds(100));
            return x;
        }
    }

    public class WorkerRequest : HttpWorkerRequest
    {
        /// <summary>
        /// x receives every status, header and body callback. path is URL-decoded while query stays
        /// raw. output buffers the body until EndOfRequest. Done is signalled only by EndOfRequest.
        /// </summary>
        private readonly Exchange x;
        private readonly string path, query;
        private readonly MemoryStream output = new MemoryStream();
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public WorkerRequest(Exchange x)
        {
            this.x = x;
            // The URL is split at the first '?'. For example, "/a%20b/?x=1" gives path "/a b/"
            // (then "/a b/Default.aspx") and query "x=1".
            int q = x.RawUrl.IndexOf('?');
            path = HttpUtility.UrlDecode(q < 0 ? x.RawUrl : x.RawUrl.Substring(0, q));
            query = q < 0 ? "" : x.RawUrl.Substring(q + 1);
            // The site's start page.
            if (path.EndsWith("/")) path += "Default.aspx";
        }

        private string Header(string name)
        {
            // The match is case-insensitive and the first match wins. Header returns null when the
            // header is absent.
            string[] h = x.Headers.FirstOrDefault(p => p[0].Equals(name, StringComparison.OrdinalIgnoreCase));
            return h == null ? null : h[1];
        }

        /// <summary>
        /// There is no path info, so the URI path and the file path are the same decoded path.
        /// </summary>
        public override string GetUriPath() { return path; }
        public override string GetFilePath() { return path; }
        public override string GetQueryString() { return query; }
        public override string GetRawUrl() { return x.RawUrl; }
        public override string GetHttpVerbName() { return x.Method; }
        public override string GetHttpVersion() { return x.Protocol; }
        public override string GetProtocol() { return "http"; }
        public override string GetServerName() { return x.Host; }
        public override string GetRemoteAddress() { return x.RemoteAddress; }
        public override int GetRemotePort() { return x.RemotePort; }
        public override string GetLocalAddress() { return x.LocalAddress; }
        public override int GetLocalPort() { return x.LocalPort; }
        /// <summary>
        /// These report the virtual "/" and the physical root that CreateApplicationHost gave the
        /// domain.
        /// </summary>
        public override string GetAppPath() { return HttpRuntime.AppDomainAppVirtualPath; }
        public override string GetAppPathTranslated() { return HttpRuntime.AppDomainAppPath; }
        public override string GetFilePathTranslated() { return MapPath(path); }
        public override string MapPath(string virtualPath)
        {
            // Mono asks for "~/x" as "//x".
            virtualPath = "/" + virtualPath.TrimStart('~', '/');
            // Worked example: for "~/img/a.png", TrimStart and the leading "/" give "/img/a.png".
            // With app "/", the test "/img/a.png/" passes and Substring(1) leaves "img/a.png". The
            // appended "/" also matches the bare app root: for app "/site/" and "/site",
            // Substring(5) gives "".
            string app = HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/') + "/";
            string relative = (virtualPath + "/").StartsWith(app) ? virtualPath.Substring(Math.Min(app.Length, virtualPath.Length)) : virtualPath.TrimStart('/');
            // Backslashes become forward slashes before the relative part is joined to the
            // physical application folder.
            return Path.Combine(HttpRuntime.AppDomainAppPath, relative.Replace('\\', '/'));
        }
        public override string GetKnownRequestHeader(int index) { return Header(GetKnownRequestHeaderName(index)); }
        public override string GetUnknownRequestHeader(string name) { return Header(name); }
        public override string[][] GetUnknownRequestHeaders()
        {
            // Unknown headers are those that GetKnownRequestHeaderIndex does not recognise.
            return x.Headers.Where(h => GetKnownRequestHeaderIndex(h[0]) < 0).ToArray();
        }
        /// <summary>
        /// The body is already complete in x.Body, so the preloaded length equals the total length
        /// and ReadEntityBody has nothing left to return.
        /// </summary>
        public override byte[] GetPreloadedEntityBody() { return x.Body; }
        public override int GetPreloadedEntityBodyLength() { return x.Body.Length; }
        public override int GetTotalEntityBodyLength() { return x.Body.Length; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            x.Status = statusCode;
            x.StatusText = statusDescription;
        }
        public override void SendKnownResponseHeader(int index, string value)
        {
            x.ResponseHeaders.Add(new[] { GetKnownResponseHeaderName(index), value });
        }
        public override void SendUnknownResponseHeader(string name, string value)
        {
            x.ResponseHeaders.Add(new[] { name, value });
        }
        /// <summary>
        /// Nothing reaches the listener here. All body output accumulates in output until
        /// EndOfRequest.
        /// </summary>
        public override void SendResponseFromMemory(byte[] data, int length)
        {
            output.Write(data, 0, length);
        }
        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream file = File.OpenRead(filename)) SendResponseFromStream(file, offset, length);
        }
        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            // ownsHandle is false, so disposing this FileStream leaves the handle that ASP.NET
            // passed in open.
            using (FileStream file = new FileStream(new Microsoft.Win32.SafeHandles.SafeFileHandle(handle, false), FileAccess.Read)) SendResponseFromStream(file, offset, length);
        }
        private void SendResponseFromStream(Stream file, long offset, long length)
        {
            // A negative length means "to the end of the file". For example, a 1000-byte file at
            // offset 200 gives 800 bytes. The loop stops early at end of stream, and only the
            // bytes actually read are written.
            if (length < 0) length = file.Length - offset;
            file.Seek(offset, SeekOrigin.Begin);
            byte[] buffer = new byte[length];
            int read = 0;
            while (read < length) {
                int n = file.Read(buffer, read, (int)length - read);
                if (n <= 0) break;
                read += n;
            }
            output.Write(buffer, 0, read);
        }
        /// <summary>
        /// This is a no-op, because the response is sent in one piece by Serve.
        /// </summary>
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest()
        {
            // ResponseBody is filled before Done is set, so Process never returns while the body
            // is still missing.
            x.ResponseBody = output.ToArray();
            Done.Set();
        }
    }
}
