using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace WebServiceProxies.OAuth2
{
    /// <summary>
    /// An HttpListener on a loopback port that waits for the browser's redirect and hands the
    /// request to a handler.
    /// </summary>
    public class HttpListenerController : IDisposable
    {
        private HttpListener _listener;

        /// <summary>
        /// port: the port to listen on (0: none yet, StartListening picks one); start: listen at once.
        /// </summary>
        public HttpListenerController(int port, bool start)
        {
            if (start && port != 0)
                StartListening(port);
        }

        public int Port { get; private set; }

        public Uri Address { get; private set; }

        /// <summary>
        /// Listens on http://127.0.0.1:port/. Returns the port, or 0 when it can't be captured.
        /// </summary>
        public int StartListening(int port)
        {
            CancelListening();
            var address = new Uri($"http://127.0.0.1:{port}/");
            var listener = new HttpListener();
            listener.Prefixes.Add(address.AbsoluteUri);
            try
            {
                listener.Start();
            }
            catch (Exception)
            {
                listener.Close();
                return 0;
            }
            _listener = listener;
            Port = port;
            Address = address;
            return port;
        }

        /// <summary>
        /// Waits for one request and returns what the handler makes of it; the token cancels the wait.
        /// </summary>
        public async Task<string> WaitingResponceAsync2(Func<HttpListenerContext, Task<string>> handler, CancellationToken cancellationToken)
        {
            var listener = _listener ?? throw new InvalidOperationException("Not listening");
            using (cancellationToken.Register(CancelListening))
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (cancellationToken.IsCancellationRequested)
                {
                    throw new OperationCanceledException(cancellationToken);
                }
                return await handler(context).ConfigureAwait(false);
            }
        }

        public void CancelListening()
        {
            var listener = _listener;
            _listener = null;
            if (listener != null)
            {
                try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
            }
        }

        public void Dispose()
        {
            CancelListening();
        }
    }
}
