using System.Linq;
using System.Net;
using WebServiceProxies.API3.Exception;

namespace System
{
    /// <summary>
    /// Util methods for using with API3 exceptions.
    /// </summary>
    public static class API3ExceptionUtils
    {
        /// <summary>
        /// Returns true if error is used when too many requests are sent to server and should try again later.
        /// </summary>
        public static bool Is429TooManyRequestsError(this Exception exception)
        {
            // This walks the InnerException chain, and a null exception returns false.
            while (exception != null)
            {
                var aggregateException = exception as AggregateException;
                if (aggregateException != null)
                {
                    // Aggregates are searched in every branch, not only in the first inner
                    // exception.
                    if (aggregateException.Is429TooManyRequestsError())
                        return true;
                }
                else if (exception is RestServiceProvider429WebException)
                {
                    return true;
                }

                exception = exception.InnerException;
            }

            return false;
        }

        /// <summary>
        /// Returns true if error is used when too many requests are sent to server and should try again later.
        /// </summary>
        public static bool Is429TooManyRequestsError(this AggregateException exception)
        {
            if (exception?.InnerException != null && exception.InnerException.Is429TooManyRequestsError())
                return true;

            // InnerException is only the first of InnerExceptions, so this loop covers the rest. A
            // match in either place returns true.
            if (exception?.InnerExceptions != null && exception.InnerExceptions.Any())
            {
                foreach (var ex in exception.InnerExceptions)
                {
                    if (ex.Is429TooManyRequestsError())
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true if the cancellation came from the client when they were asked to authenticate.
        /// </summary>
        public static bool IsAuthorizationCancelled(this Exception exception)
        {
            // This is the same walk as the 429 check, matching API3AuthorizationCancelledException
            // at any depth.
            while (exception != null)
            {
                var aggregateException = exception as AggregateException;
                if (aggregateException != null)
                {
                    if (aggregateException.IsAuthorizationCancelled())
                        return true;
                }
                else if (exception is API3AuthorizationCancelledException)
                {
                    return true;
                }

                exception = exception.InnerException;
            }

            return false;
        }

        /// <summary>
        /// Returns true if the cancellation came from the client when they were asked to authenticate.
        /// </summary>
        public static bool IsAuthorizationCancelled(this AggregateException exception)
        {
            if (exception?.InnerException != null && exception.InnerException.IsAuthorizationCancelled())
                return true;

            if (exception?.InnerExceptions != null && exception.InnerExceptions.Any())
            {
                foreach (var ex in exception.InnerExceptions)
                {
                    if (ex.IsAuthorizationCancelled())
                        return true;
                }
            }

            return false;
        }

        public static bool IsWebExceptionStatus(
            this Exception exception, 
            params WebExceptionStatus[] webExceptionStatuses)
        {
            // An empty status list never matches, so IsWebExceptionStatus() with no arguments is
            // false.
            if (webExceptionStatuses.Length == 0)
                return false;

            while (exception != null)
            {
                // A WebException whose status is not listed still walks on to its InnerException.
                // Passing WebExceptionStatus.Timeout matches the exception the WebRequest
                // GetResponseAsync overload raises on timeout. It does not match the
                // OperationCanceledException raised by the HttpWebRequest overload.
                if (exception is WebException webException
                    && webExceptionStatuses.Contains(webException.Status))
                {
                    return true;
                }
                else if (exception is AggregateException aggregateException
                    && aggregateException.InnerExceptions.Any(x => x.IsWebExceptionStatus(webExceptionStatuses)))
                {
                    return true;
                }

                exception = exception.InnerException;
            }

            return false;
        }
    }
}
