using System;

namespace WebServiceProxies.API3.Exception
{
    /// <summary>
    /// Raised by the REST providers when a request fails for good (after their retries). Wraps
    /// the failure and keeps the response body, if any was read.
    /// </summary>
    public class RestServiceProviderException : System.Exception
    {
        public string Content { get; }

        public RestServiceProviderException(System.Exception exception = null, string content = "") : base(exception?.Message, exception)
        {
            Content = content;
        }
    }
}
