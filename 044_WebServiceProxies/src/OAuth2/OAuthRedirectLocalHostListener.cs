/*
 * Runs the browser half of an OAuth2 authorization-code flow on a local HTTP listener.
 * ReceiveCodeAsync binds the listener to the first port in the supplied list that can be captured
 * and has the caller build the authorization URL for that port. It then opens the URL in the
 * default browser and waits for the redirect. GetResponseFromListener answers the browser with a
 * success or failure page and returns the redirect's query string. The listener is created once
 * and reused until Dispose cancels and releases it.
 */
using FTM.Shared;
using FTM.Sync.Shared;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace WebServiceProxies.OAuth2
{
    /// <summary>
    /// Class listens for 'authorization_code' from provider.
    /// </summary>
    public class OAuthRedirectLocalHostListener : IDisposable
    {
        private bool disposedValue;
        private HttpListenerController _listener = null;
        private IList<int> _ports;
        private readonly string _pageResponseSuccess;
        private readonly string _pageResponseFail;

        /// <summary>
        /// Holds the authorization URL only while ReceiveCodeAsync is pending, so ReOpenRequestUrl
        /// has something to reopen; the finally block clears it.
        /// </summary>
        private string _authorizationUrlForBrowser = string.Empty;

        /// <summary>
        /// Default ctor
        /// </summary>
        /// <param name="ports">Array of port for listen</param>
        public OAuthRedirectLocalHostListener(IList<int> ports)
        {
            _ports = ports;
            _pageResponseSuccess = GlobalStrings.OAuthHTMLResponse;
            _pageResponseFail = GlobalStrings.OAuthHTMLResponseFail;
        }

        /// <summary>
        /// Redirect uri.
        /// </summary>
        public string RedirectUri
        {
            // Reading this creates the listener as a side effect, so a port is captured even
            // before ReceiveCodeAsync runs.
            get { CreateListener(); return _listener.Address.AbsoluteUri; }
        }

        /// <summary>
        /// Used port
        /// </summary>
        public int Port
        {
            // 0 until the listener has been created.
            get { return _listener?.Port ?? 0; }
        }

        /// <summary>
        /// Create Http listener (with port from the list '_ports')
        /// </summary>
        private HttpListenerController CreateListener()
        {
            // Tries ports in list order and stops at the first StartListening call that returns
            // nonzero; for ports 8080 and 8081, a 0 from 8080 moves on to 8081. An empty list, or
            // 0 from every port, throws.
            if (_listener == null)
            { 
                _listener = new HttpListenerController(0, false);
                int rez = 0;
                for (int i = 0; i < _ports.Count; i++)
                {
                    rez = _listener.StartListening(_ports[i]);
                    if (rez != 0)
                        break;
                }
                if (rez == 0)
                    throw new InvalidOperationException($"Can't capture network port");
            }
            return _listener;
        }
        /// <summary>
        /// Generate result from Http request
        /// </summary>
        /// <param name="context">Http listener context object</param>
        private async Task<string> GetResponseFromListener(HttpListenerContext context)
        {
            NameValueCollection coll = context.Request.QueryString;
            bool success = false;
            // Success depends only on a "code" key being present in the query; its value is not
            // checked.
            if(coll.AllKeys.Contains("code"))
            {
                success = true;
            }
            // Respond to the listener.
            var bytes_to_send = System.Text.Encoding.UTF8.GetBytes(success ? _pageResponseSuccess : _pageResponseFail);
            context.Response.ContentLength64 = bytes_to_send.Length;
            // Sends the page with an exact Content-Length, no chunking and no keep-alive, then
            // closes the response so the browser finishes loading.
            context.Response.SendChunked = false;
            context.Response.KeepAlive = false;
            var output = context.Response.OutputStream;
            await output.WriteAsync(bytes_to_send, 0, bytes_to_send.Length).ConfigureAwait(false);
            await output.FlushAsync().ConfigureAwait(false);
            output.Close();
            context.Response.Close();
            StringBuilder sb = new StringBuilder();
            // Rebuilds the query string from the decoded values, e.g. ?code=abc&state=xyz yields
            // "code=abc&state=xyz"; values are not re-encoded.
            foreach (var key in coll.AllKeys)
            {
                if (sb.Length > 0)
                    sb.Append("&");
                sb.Append(key + "=" + coll[key]);
            }
            return sb.ToString();
        }

        internal void ReOpenRequestUrl()
        {
            // Does nothing when no authorization is pending; browser launch errors are ignored
            // here.
            if(!string.IsNullOrEmpty(_authorizationUrlForBrowser))
            {
                try
                {
                    Utils.OpenUrlInBrowser(_authorizationUrlForBrowser);
                }
                catch { }
            }
        }

        /// <summary>
        /// Create request for user authentication via OAUth2 (in the default browser).
        /// </summary>
        /// <param name="getCodeRequestUrl">Function for creation request url</param>
        /// <param name="taskCancellationToken">Cancel state object</param>
        public async Task<string> ReceiveCodeAsync(Func<int, Uri> getCodeRequestUrl, CancellationToken taskCancellationToken)
        {
            try
            {
                CreateListener();
                // The caller builds the authorization URL around the captured port so the redirect
                // can reach this listener.
                Uri uri = getCodeRequestUrl(_listener.Port);
                _authorizationUrlForBrowser = uri.AbsoluteUri;
                try
                {
                    Utils.OpenUrlInBrowser(_authorizationUrlForBrowser);
                }
                catch (Exception exception)
                {
                    // A launch failure is rethrown as NotSupportedException carrying the URL and
                    // the original exception.
                    throw new NotSupportedException($"Failed to launch browser with \"{_authorizationUrlForBrowser}\" for authorization. See inner exception for details.", exception);
                }
                // Hands GetResponseFromListener to the listener as the handler for the incoming
                // redirect and returns the query string it builds.
                return await _listener.WaitingResponceAsync2(GetResponseFromListener, taskCancellationToken).ConfigureAwait(false);
            }
            finally
            {
                _authorizationUrlForBrowser = string.Empty;
            }
        }

        /// <summary>
        /// Clean elements
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Guarded so repeated Dispose calls do nothing; listening is cancelled before the
            // listener is disposed.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // dispose managed state (managed objects)
                    _listener?.CancelListening();
                    _listener?.Dispose();
                    _listener = null;
                }
                disposedValue = true;
            }
        }
        /// <summary>
        /// disposes the object reference
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

    }
}
