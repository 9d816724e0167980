// Stand-in for the update server FTMUpdater (040) asks: answers HEAD and GET on 127.0.0.1 with the
// files of one folder (the update manifest, its change log, the update archive and its parts), by
// the path of the URL. What it serves is whatever the folder holds; nothing is made up here.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace UpdateServer
{
    public sealed class UpdateFileServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _folder;

        public UpdateFileServer(string folder, int port)
        {
            _folder = Path.GetFullPath(folder);
            Port = port;
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public int Port { get; }

        public TextWriter Log { get; set; }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "UpdateServer" }.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            string relative = Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
            string path = Path.GetFullPath(Path.Combine(_folder, relative));
            try
            {
                if (!path.StartsWith(_folder + Path.DirectorySeparatorChar) || !File.Exists(path))
                    response.StatusCode = 404;
                else if (request.HttpMethod != "GET" && request.HttpMethod != "HEAD")
                    response.StatusCode = 405;
                else
                {
                    response.ContentType = ContentType(path);
                    using (var file = File.OpenRead(path))
                    {
                        response.ContentLength64 = file.Length;
                        if (request.HttpMethod == "GET")
                            file.CopyTo(response.OutputStream);
                    }
                }
                Log?.WriteLine("{0} {1} -> {2}", request.HttpMethod, request.Url.AbsolutePath, response.StatusCode);
            }
            catch (Exception ex)
            {
                Log?.WriteLine("{0} {1} failed: {2}", request.HttpMethod, request.Url.AbsolutePath, ex.Message);
            }
            finally
            {
                try { response.Close(); } catch (Exception) { }
            }
        }

        private static string ContentType(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".xml": return "text/xml";
                case ".txt": return "text/plain; charset=utf-8";
                case ".htm":
                case ".html": return "text/html; charset=utf-8";
                default: return "application/octet-stream";
            }
        }

        public void Dispose()
        {
            if (_listener.IsListening) _listener.Stop();
            _listener.Close();
        }
    }
}
