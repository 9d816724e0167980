// Stands in for the sign-in client's adapter that turns service exceptions into messages for the
// user; the shell hands it its message box service at start.
using System;
using System.Diagnostics;
using System.Net;
using System.Security.Authentication;
using Sync.JALTALOR.SSO.Client;

namespace Sync.JALTALOR.Utils
{
    public static class ExceptionToUserMessageAdapter
    {
        public static object DefaultMessageBoxService { get; set; }

        /// <summary>
        /// Where the adapter logs the exceptions it processes; null means nowhere.
        /// </summary>
        public static object DefaultLogService { get; set; }

        /// <summary>
        /// Whether the service failed on its side or could not be reached (an answer of 500 or above).
        /// </summary>
        public static bool IsServerUnavailableFromException(this Exception e)
        {
            return e is HttpApiException api && api.ErrorCode >= 500;
        }

        /// <summary>
        /// Whether the connection failed because the server's certificate is not trusted.
        /// </summary>
        public static bool HasCertificateTrustFailure(this Exception e)
        {
            for (; e != null; e = e.InnerException)
            {
                if (e is AuthenticationException || (e is WebException web && web.Status == WebExceptionStatus.TrustFailure))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Tells the user what went wrong. The stand-in has no message box of its own: the message
        /// goes to the trace, and no button is ever pressed.
        /// </summary>
        public static void Process(Exception e, Action<object, int> onButtonClicked = null)
        {
            Trace.TraceError(e.Message);
        }
    }
}
