using FTM.Shared;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using WebServiceProxies.FamilySearch.ServiceAsyncProvider;

namespace System.Net
{
    /// <summary>
    /// Extensions for working with web requests and responses.
    /// </summary>
    public static class WebRequestExtensions
    {
        /// <summary>
        /// Gets the web response from a request in an async manner.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="ct">The cancellation token used to cancel the request external to a timeout.</param>
        /// <returns>The web response</returns>
        public static async Task<HttpWebResponse> GetResponseAsync(this HttpWebRequest request, CancellationToken ct)
        {
            // Cancelling the token aborts the request. Disposing the registration stops a later
            // cancel from aborting it.
            using (ct.Register(request.Abort))
            {
                //MSDN WARNING: HttpWebRequest.Timeout "Timeout affects 'Synchronous' calls methods GetResponse and GetRequestStream. For asynchronous requests, use BeginGetResponse and BeginGetRequestStream.
                var response = await request.GetResponseAsync().WithTimeout(request.Timeout);
                // WithTimeout yields null when request.Timeout elapses first. With the default
                // 100000 ms, a reply after 100 s gives null. An Infinite (-1) timeout never yields
                // null.
                if (ct.IsCancellationRequested)
                {
                    // A response that arrives after cancellation is closed so its connection is
                    // returned before the throw.
                    if (response != null)
                        response.Close();
                    ct.ThrowIfCancellationRequested();
                }

                // If response is null, did below manually instead of calling ct.ThrowIfCancellationRequested()
                if (response == null)
                {
                    //MSDN WARNING: HttpWebRequest.Abort() throws when called on a request created via a 'Synchronous' call
                    request.Abort();
                    // A timeout surfaces as OperationCanceledException, not as a WebException with
                    // Timeout status.
                    throw new OperationCanceledException("Canceled by external (non http) timeout");
                }
                else
                {
                    return (HttpWebResponse) response;
                }
            }
        }

        /// <summary>
        /// Gets the request stream from a request in an async manner.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="ct">The cancellation token used to cancel the resuest external to a timeout.</param>
        /// <returns>The request stream</returns>
        public static async Task<Stream> GetRequestStreamAsync(this HttpWebRequest request, CancellationToken ct)
        {
            // The same rules as the response version apply here. A late stream is disposed and a
            // timeout becomes OperationCanceledException.
            using (ct.Register(request.Abort))
            {
                //MSDN WARNING: HttpWebRequest.Timeout "Timeout affects 'Synchronous' calls methods GetResponse and GetRequestStream. For asynchronous requests, use BeginGetResponse and BeginGetRequestStream.
                var response = await request.GetRequestStreamAsync().WithTimeout(request.Timeout);
                if (ct.IsCancellationRequested)
                {
                    if (response != null)
                        response.Dispose();
                    ct.ThrowIfCancellationRequested();
                }

                // If response is null, did below manually instead of calling ct.ThrowIfCancellationRequested()
                if (response == null)
                {
                    //MSDN WARNING: HttpWebRequest.Abort() throws when called on a request created via a 'Synchronous' call
                    request.Abort();
                    throw new OperationCanceledException("Canceled by external (non http) timeout");
                }
                else
                {
                    return response;
                }
            }
        }

        /// <summary>
        /// Gets the web response with throttling controlled.  This can be used by both silverlight and client.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="throttlingManagers">The throttling manager collection.</param>
        /// <param name="ct">The cancellation token used to cancel the request external to a timeout.</param>
        /// <returns>The web response</returns>
        public static async Task<HttpWebResponse> GetResponseWithThrottlingAsync(this HttpWebRequest request, IDictionary<string, ThrottlingManager> throttlingManagers, CancellationToken ct)
        {
            ThrottlingManager throttlingManager = null;
            try
            {
                // Throttling entries are keyed by AbsoluteUri, so different query strings get
                // separate entries.
                using (ct.Register(request.Abort))
                {

                    // An existing entry means an earlier call to this URI did not succeed, so this
                    // call waits before sending.
                    if (throttlingManagers.ContainsKey(request.RequestUri.AbsoluteUri))
                    {
                        throttlingManager = throttlingManagers[request.RequestUri.AbsoluteUri];
                        await throttlingManager.Delay(ct);
                    }
                    else
                    {
                        // The entry is registered before sending, so a failure leaves it behind
                        // for the next call.
                        throttlingManager = throttlingManagers[request.RequestUri.AbsoluteUri] = new ThrottlingManager();
                    }

                    var response = await request.GetResponseAsync(ct);
                    // Success removes the entry. A WebException keeps it, and a 429 also loads the
                    // server's headers into it.
                    throttlingManagers.Remove(request.RequestUri.AbsoluteUri);

                    var httpResponse = response as HttpWebResponse;
                    if (httpResponse != null)
                    {
                        // Only a 301 with a non-blank Location is followed, recursively through
                        // the same throttling. The new request keeps Authorization only for the
                        // same scheme, host and port.
                        if (httpResponse.StatusCode == HttpStatusCode.MovedPermanently &&
                            !string.IsNullOrWhiteSpace(httpResponse.Headers[HttpResponseHeader.Location]))
                        {
                            var newUri = new Uri(httpResponse.Headers[HttpResponseHeader.Location]);
                            response = await (request.ReCreate(newUri)).GetResponseWithThrottlingAsync(throttlingManagers, ct);
                        }
                    }

                    return response;
                }
            }
            catch (WebException we)
            {
                var httpResponse = we.Response as HttpWebResponse;
                if (httpResponse != null && httpResponse.StatusCode == (HttpStatusCode) 429)
                {
                    if (throttlingManager != null)
                    {
                        throttlingManager.ReadHeaders(httpResponse);
                    }
                }

                throw;
            }
            catch (OperationCanceledException)
            {
                // Cancellation or timeout removes the entry so the next attempt is not delayed.
                throttlingManagers.Remove(request.RequestUri.AbsoluteUri);
                throw;
            }
        }

        /// <summary>
        /// Recreate a web request based on another given web request.
        /// </summary>
        /// <param name="request">The request that is used as a base.</param>
        /// <returns>Recreated HTTP request.</returns>
        public static HttpWebRequest ReCreate(this HttpWebRequest request)
        {
            // Only the URI, redirect flag, method, content type, Accept and Authorization carry
            // over. Other headers, Timeout and any body do not.
            var newWebRequest = (HttpWebRequest) WebRequest.Create(request.RequestUri);
            AddAcceptLanguageHeader(AddUserAgentHeader(newWebRequest));

            newWebRequest.AllowAutoRedirect = request.AllowAutoRedirect;
            newWebRequest.Method = request.Method;
            newWebRequest.ContentType = request.ContentType;
            newWebRequest.Accept = request.Accept;
			// Authorization is copied whatever the host. The Uri overload is the one that checks
			// origin.
			string authHeaderValue = request.Headers[HttpRequestHeader.Authorization];
            newWebRequest.Headers.Add(HttpRequestHeader.Authorization, authHeaderValue);

            return newWebRequest;
        }

        /// <summary>
        /// Recreate a web request based on another given web request.
        /// </summary>
        /// <param name="request">The request that is used as a base.</param>
        /// <param name="newUri">New uri that should be used when creating new request.</param>
        /// <returns>Recreated HTTP request.</returns>
        public static HttpWebRequest ReCreate(this HttpWebRequest request, Uri newUri)
        {
            var newWebRequest = (HttpWebRequest) WebRequest.Create(newUri);
            AddAcceptLanguageHeader(AddUserAgentHeader(newWebRequest));
            newWebRequest.AllowAutoRedirect = request.AllowAutoRedirect;
            newWebRequest.Method = request.Method;
            newWebRequest.ContentType = request.ContentType;
            newWebRequest.Accept = request.Accept;
			string authHeaderValue = request.Headers[HttpRequestHeader.Authorization];
            // Authorization is dropped on a cross-origin redirect, such as https to http or to
            // another host.
            if (IsSameOrigin(request.RequestUri, newUri))
            {
                newWebRequest.Headers.Add(HttpRequestHeader.Authorization, authHeaderValue);
            }

            return newWebRequest;
        }

        private static bool IsSameOrigin(Uri first, Uri second)
        {
            return Uri.Compare(first, second, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Synchronously executes a request, and supresses (client side) throttling.
        /// </summary>
        /// <param name="request">The request</param>
        /// <param name="throttlingManagers">A hosting manager of throttling managers.</param>
        /// <returns>A web response.</returns>
        public static HttpWebResponse GetResponseWithThrottling(this HttpWebRequest request, IDictionary<string, ThrottlingManager> throttlingManagers)
        {
            ThrottlingManager throttlingManager = null;
            try
            {
                // This is the same bookkeeping as the async version, with a blocking Delay and no
                // cancellation.
                if (throttlingManagers.ContainsKey(request.RequestUri.AbsoluteUri))
                {
                    throttlingManager = throttlingManagers[request.RequestUri.AbsoluteUri];
                    throttlingManager.Delay();
                }
                else
                {
                    throttlingManager = throttlingManagers[request.RequestUri.AbsoluteUri] = new ThrottlingManager();
                }

                var response = request.GetResponse();
                throttlingManagers.Remove(request.RequestUri.AbsoluteUri);

                var httpResponse = response as HttpWebResponse;
                if (httpResponse != null)
                {
                    if (httpResponse.StatusCode == HttpStatusCode.MovedPermanently && !string.IsNullOrWhiteSpace(httpResponse.Headers[HttpResponseHeader.Location]))
                    {
                        var newUri = new Uri(httpResponse.Headers[HttpResponseHeader.Location]);
                        response = request.ReCreate(newUri).GetResponseWithThrottling(throttlingManagers);
                    }
                }

                return (HttpWebResponse)response;

            }
            catch (WebException we)
            {
                var httpResponse = we.Response as HttpWebResponse;
                if (httpResponse != null && httpResponse.StatusCode == (HttpStatusCode)429) // Too Many Requests
                {
                    if (throttlingManager != null)
                    {
                        throttlingManager.ReadHeaders(httpResponse);
                    }
                }

                throw;
            }
            catch (Exception)
            {
                // A WebException is caught above and keeps its entry. Any other failure removes
                // it.
                throttlingManagers.Remove(request.RequestUri.AbsoluteUri);
                throw;
            }
        }

        /// <summary>
        /// Gets the web response from a request in an async manner.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="token">The cancellation token.</param>
        /// <returns>The web response.</returns>
        public static Task<WebResponse> GetResponseAsync(this WebRequest request, CancellationToken token)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            //Flags for timeout exception.  We must test this before checking the cancellation token.
            bool timeout = false;

            // Every completion uses TrySet, so whichever of success, timeout or cancel comes first
            // wins.
            TaskCompletionSource<WebResponse> completionSource = new TaskCompletionSource<WebResponse>();
            AsyncCallback asyncCallback = result =>
            {
                try
                {
                    var responseObject = request.EndGetResponse(result);
                    completionSource.TrySetResult(responseObject);
                }
                catch (WebException exc)
                {
                    // timeout is set before Abort, so an aborted request reports Timeout rather
                    // than cancellation, even if the token is also cancelled.
                    if (timeout)
                    {
                        completionSource.TrySetException(new WebException("No response was received during the time-out period for a request.", WebExceptionStatus.Timeout));
                    }
                    else if (token.IsCancellationRequested)
                    {
                        completionSource.TrySetCanceled();
                    }
                    else
                    {
                        // HTTP error statuses such as 429 arrive here with their Response
                        // attached, which the throttling catch reads.
                        completionSource.TrySetException(exc);
                    }
                }
                catch (Exception exc)
                {
                    completionSource.TrySetException(exc);
                }
            };
            var asyncResult = request.BeginGetResponse(asyncCallback, null);

            // If the request did not complete synchronously...
            if (!asyncResult.IsCompleted)
            {
                //ignore making request if we have no timeout
                if (request.Timeout != System.Threading.Timeout.Infinite)
                {
                    // A request that completed synchronously skips both waits. Timeout.Infinite
                    // (-1) skips the timer; otherwise the wait expires after request.Timeout ms.
                    WaitOrTimerCallback timeOutCallBack = (state, timedOut) =>
                    {
                        if (timedOut)
                        {
                            timeout = true;
                            request.Abort();
                        }
                    };
                    // With executeOnlyOnce set, the callback fires once, on either completion or
                    // expiry. Only expiry aborts.
                    ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle, timeOutCallBack, null, request.Timeout, true);
                }

                //Ignore cancellation waits when no token given
                if (token != CancellationToken.None)
                {
                    // CancellationToken.None never gets a wait. token.WaitHandle is signalled when
                    // cancellation is requested.
                    WaitOrTimerCallback cancellationCallBack = (state, timedOut) =>
                        { if (token.IsCancellationRequested) { request.Abort(); } };
                    ThreadPool.RegisterWaitForSingleObject(token.WaitHandle, cancellationCallBack, null, Timeout.Infinite, true);
                }
            }
            return completionSource.Task;
        }

        /// <summary>
        /// The latest accept language header of the request.
        /// </summary>
        public static HttpWebRequest AddAcceptLanguageHeader(this HttpWebRequest request)
        {
            var culture = GetCulture();

            // de-DE gives "de-DE, de;q=0.8, en;q=0.7", and en-US gives "en-US, en;q=0.8".
            var format = string.Format("{0}, {1};q=0.8", culture.Name, culture.TwoLetterISOLanguageName);
            if (culture.TwoLetterISOLanguageName != "en")
            {
                format += ", en;q=0.7";
            }

            // Headers.Add appends, so this should be called once per request. ReCreate calls it on
            // a fresh request.
            request.Headers.Add("Accept-Language", format);
            return request;
        }

        /// <summary>
        /// Adds our product's user agent to the request, so that FamilySearch server evals on throttling are more fair to customers.
        /// </summary>
        public static HttpWebRequest AddUserAgentHeader(this HttpWebRequest request)
        {
            request.UserAgent = GetUserAgent();
            return request;
        }

        public static void SetFenberaInitialUploadUserAgent(this HttpWebRequest request)
        {
            // The request argument is unused. This switches the user agent for every later request
            // in the process until SetDefaultUserAgent is called.
            WebRequestExtensions._userAgent = WebRequestExtensions.GetFenberaInitialUploadUserAgent();
        }

        public static void SetDefaultUserAgent(this HttpWebRequest request)
        {
            WebRequestExtensions._userAgent = WebRequestExtensions.GetDefaultUserAgent();
        }

        private static string _userAgent = string.Empty;


        public static string GetUserAgent()
        {
            // The value is filled with the default on first use, or whenever it has been emptied.
            if (string.IsNullOrEmpty(_userAgent))
            {
                _userAgent = WebRequestExtensions.GetDefaultUserAgent();
            }

            return _userAgent;
        }

        private static string GetFenberaInitialUploadUserAgent()
        {
            return "Family Tree Maker 2024 Initial Upload";
        }

        private static string GetDefaultUserAgent()
        {
            // The result has the shape WindowTitleBlank + "/" + assembly version + " " + OSVersion
            // text + "_x64" or "_x86".
            return GlobalStrings.WindowTitleBlank + string.Format(
                "/{0} {1}_{2}",
                Assembly.GetExecutingAssembly().GetName().Version,
                Environment.OSVersion,
                (Environment.Is64BitProcess) ? "x64" : "x86");
        }

        private static CultureInfo GetCulture()
        {
            // A LocaleId above zero is taken as an LCID. Otherwise the current UI culture is used.
            return (MyContext.Current != null && MyContext.Current.LocaleId > 0)
                       ? CultureInfo.GetCultureInfo(MyContext.Current.LocaleId)
                       : CultureInfo.CurrentUICulture;
        }

        public static async Task<T> WithTimeout<T>(this Task<T> task, int duration)
        {
            try
            {
                // WhenAny returns a Task<T> only when the original task finished first, since the
                // delay is a plain Task. On expiry default(T) is returned (null for reference
                // types), and the original task keeps running.
                return await Task.WhenAny(task, Task.Delay(duration)).ConfigureAwait(false)
                       is Task<T>
                           ? task.Result
                           : default(T);
            }
            catch (AggregateException ae)
            {
                // task.Result wraps a fault in AggregateException. Rethrowing the first inner
                // exception gives callers the original type, such as WebException, or
                // TaskCanceledException for a cancelled task.
                throw ae.InnerExceptions[0];
            }
        }
    }
}
