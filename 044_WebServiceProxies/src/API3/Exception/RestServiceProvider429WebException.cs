using Sync.BRATAVO.Model;
using System;
using System.Net;

namespace WebServiceProxies.API3.Exception
{
    /// <summary>
    /// RestServiceProvider429WebException
    /// </summary>
    /// <seealso cref="RestServiceProviderException" />
    /// <seealso cref="System.IDisposable" />
    public class RestServiceProvider429WebException : RestServiceProviderException, IDisposable
    {
        /// <summary>
        /// Gets or sets the response429.
        /// </summary>
        /// <value>
        /// The response429.
        /// </value>
        public HttpWebResponse Response429 { get; protected set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="RestServiceProvider429WebException"/> class.
        /// </summary>
        /// <param name="web429Response">The web429 response.</param>
        /// <param name="exception">The exception.</param>
        /// <param name="content">The content.</param>
        public RestServiceProvider429WebException(HttpWebResponse web429Response, WebException exception, String content = "") : base(exception, content)
        {
            // The HttpWebResponse holds its connection until disposed, so whoever catches this
            // exception must dispose it.
            Response429 = web429Response;
        }



        #region IDisposable Support
        /// <summary>
        /// To detect redundant calls
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// This code added to correctly implement the disposable pattern.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Errors while disposing are swallowed so Dispose never throws. The reference
                    // is cleared either way.
                    try
                    {
                        Response429?.Dispose();

                    }
                    catch { }
                    Response429 = null;
                }

                // There is no finalizer, so cleanup only happens when Dispose is called
                // explicitly.
                disposedValue = true;
            }
        }

        // This code added to implement IDisposable.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in main Dispose/Close.
            Dispose(true);
        }
        #endregion

    }
}
