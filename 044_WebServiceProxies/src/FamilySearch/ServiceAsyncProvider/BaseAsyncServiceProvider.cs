/*
 * Sends FamilySearch REST requests asynchronously and turns failures into retries or a null
 * result. A subclass implements SendRequestAsyncWithException, which loads credentials through
 * UpdateSecurityCredentials and then calls the protected SendRequestAsync overloads. Those record
 * any redirect, apply a parallel-request semaphore and an optional throttling manager, and build
 * the HttpWebRequest with a bearer token and client certificate. The public SendRequestAsync wraps
 * this path: it maps cancellation to null, retries a 401 after a token refresh or login, retries a
 * 429, and retries other errors once. Urgent calls skip both the semaphore and the throttle wait.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.IO;

using Sync.BRATAVO;
using WebServiceProxies.API3;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.API3.Exception;

namespace WebServiceProxies.FamilySearch.ServiceAsyncProvider
{
    public abstract class BaseAsyncServiceProvider
    {
        /// <summary>
        /// Loaded once per process by the static constructor and attached to every request when it
        /// is not null.
        /// </summary>
        private static readonly X509Certificate2 StoreDefaultCertificate;
        
        private SecurityContext _securityContext;
        /// <summary>
        /// Shared by all retry paths and only ever incremented, so with MaxAttempts at 1 an
        /// instance makes at most one counted retry over its lifetime. A 429 resend that follows a
        /// parsed Retry-After is not counted.
        /// </summary>
        private int _numberOfAttempts;

        private readonly IThrottlingManager _throttlingManager;
        /// <summary>
        /// Allows ten concurrent non-urgent requests and is shared by every provider constructed
        /// without its own semaphore.
        /// </summary>
        private static readonly Lazy<SemaphoreSlim> DefaultParallelSemaphoreSlim = new Lazy<SemaphoreSlim>(()=> new SemaphoreSlim(10));
        private readonly SemaphoreSlim _parallelSemaphoreSlim;

        private readonly int MaxAttempts = 1;
        private readonly string _headerName = "Authorization";

        static BaseAsyncServiceProvider()
        {
            StoreDefaultCertificate = CertificateHelper.GetCertificateFromStoreDefault();
        }

        /// <summary>
        /// Providers that pass their own static semaphore and manager get limits separate from
        /// those that pass none. With no manager, the throttle wait is skipped, and a non-urgent
        /// 429 is resent only while attempts remain.
        /// </summary>
        protected BaseAsyncServiceProvider(IThrottlingManager throttlingManager = null, SemaphoreSlim parallelSemaphoreSlim = null)
        {
            _parallelSemaphoreSlim = parallelSemaphoreSlim ?? DefaultParallelSemaphoreSlim.Value;
            _throttlingManager = throttlingManager;
        }

        protected abstract Task<RestResponse> SendRequestAsyncWithException(Uri redirectedUri, CancellationToken cancellationToken, bool isUrgent);

        /// <summary>
        /// Starts a fresh request with no redirect target.
        /// </summary>
        public Task<RestResponse> SendRequestAsync(CancellationToken cancellationToken, bool isUrgent)
        {
            return SendRequestAsync(null, cancellationToken, isUrgent);
        }

        public async Task<RestResponse> SendRequestAsync(Uri redirectedUri, CancellationToken cancellationToken, bool isUrgent)
        {
            try
            {
                var response = await SendRequestAsyncWithException(redirectedUri, cancellationToken, isUrgent);
                // A response that arrives after cancellation is discarded, because this throw is
                // caught below and null is returned.
                cancellationToken.ThrowIfCancellationRequested();
                return response;
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (WebException e)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return null;
                }

                // A WebException with no HTTP response, such as a connection failure, yields null
                // without a retry.
                var webResponse = e.Response as HttpWebResponse;
                if (webResponse == null)
                {
                    return null;
                }

                if (webResponse.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // Unauthorized request but username defined      - refresh token
                    // Unauthorized request but username not defined  - login
                    if (_securityContext?.UserName != null)
                    {
                        // The refresh must succeed and a retry must remain. The resend targets the
                        // URI the server actually answered from, so a redirect is kept.
                        if (FamilySearchSecurity.RefreshAuthToken(_securityContext.UserName) && _numberOfAttempts < MaxAttempts)
                        {
                            _numberOfAttempts++;
                            // complete request
                            var newUri = webResponse.ResponseUri;
                            webResponse.Close();
                            return await SendRequestAsync(newUri, cancellationToken, isUrgent);
                        }
                    }
                    else
                    {
                        // With no user name, the session is dropped and a full login is attempted;
                        // the resend then starts from the request's own endpoint.
                        FamilySearchSecurity.Logout();
                        if (FamilySearchSecurity.Login() && _numberOfAttempts < MaxAttempts)
                        {
                            _numberOfAttempts++;
                            // complete request
                            webResponse.Close();
                            return await SendRequestAsync(cancellationToken, isUrgent);
                        }
                    }
                }
                else if ((HttpStatusCode)429 == webResponse.StatusCode)
                {
                    // When Retry-After parsed, the inner handler has already blocked the manager
                    // or, for urgent calls, waited it out, and the resend does not count against
                    // MaxAttempts. A resend without such a wait is made only while attempts remain.
                    var waited = (_throttlingManager != null || isUrgent) && int.TryParse(webResponse.Headers["Retry-After"], out var retryAfter) && retryAfter > 0;
                    // For example, a non-urgent call on a provider with a manager that gets
                    // Retry-After 5 resends without using an attempt. Without a manager and not
                    // urgent, the call resends only while _numberOfAttempts is still 0.
                    if (waited || _numberOfAttempts < MaxAttempts)
                    {
                        if (!waited)
                            _numberOfAttempts++;
                        webResponse.Close();
                        return await SendRequestAsync(cancellationToken, isUrgent);
                    }
                }

                // Reached for any other status, for a 429 whose retry is used up, and for a 401
                // whose refresh or login failed or whose retry is used up.
                var responseString = await RestResponse.GetResponseString(webResponse);
                // The error response is returned as an ordinary result with its body, so callers
                // must check the status code.
                var result = new RestResponse(webResponse, responseString);
                webResponse.Close();
                return result;
            }
            catch (API3AuthorizationCancelledException)
            {
                // UpdateSecurityCredentials raises this when the credentials equal the defaults
                // and ignoreIfDefault was set; it is treated like cancellation.
                return null;
            }
            catch
            {
                // Any other exception is retried through a fresh call, unless the call was
                // cancelled or the attempts are used up.
                if (cancellationToken.IsCancellationRequested)
                {
                    return null;
                }

                if (_numberOfAttempts >= MaxAttempts)
                {
                    return null;
                }

                _numberOfAttempts++;
                return await SendRequestAsync(cancellationToken, isUrgent);
            }
        }

        /// <summary>
        /// Loads the stored credentials. If they are invalid but name a user, it asks
        /// FamilySearchSecurity to renew them and reloads them. Invalid credentials with no user,
        /// or a failed renewal, throw API3AuthorizationTokenException.
        /// </summary>
        protected void UpdateSecurityCredentials(bool ignoreIfDefault = false)
        {
            var userAuthenticated = true;

            _securityContext = FamilySearchSecurity.GetCredentials();
            if (!_securityContext.IsValid && _securityContext.UserName != null)
            {
                // With ignoreIfDefault set, invalid credentials equal to the defaults count as a
                // cancelled login and end the request without any renewal attempt.
                if (ignoreIfDefault && _securityContext.Equals(FamilySearchSecurity.DefaultCredentials))
                {
                    throw new API3AuthorizationCancelledException("Login user cancelled");
                }
                userAuthenticated = FamilySearchSecurity.UpdateCredentials(_securityContext.UserName, false);
                _securityContext = FamilySearchSecurity.GetCredentials();
            }
            else if (!_securityContext.IsValid)
            {
                userAuthenticated = false;
            }

            if (!userAuthenticated)
            {
                throw new API3AuthorizationTokenException("Authorization token");
            }
        }

        /// <summary>
        /// Sets RedirectedURL only when the redirect is non-empty and differs from the request's
        /// EndPoint, then sends as usual.
        /// </summary>
        protected Task<RestResponse> SendRequestAsync(Uri redirectedUri, IRestRequest restRequest, IRestData restData, CancellationToken cancellationToken, bool isUrgent)
        {
            if(!string.IsNullOrEmpty(redirectedUri?.AbsoluteUri) && !restRequest.EndPoint.Equals(redirectedUri.AbsoluteUri))
            {
                restRequest.RedirectedURL = redirectedUri.AbsoluteUri;
            }

            return SendRequestAsync(restRequest, restData, cancellationToken, isUrgent);
        }

        protected async Task<RestResponse> SendRequestAsync(IRestRequest restRequest, IRestData restData, CancellationToken cancellationToken, bool isUrgent)
        {
            // _securityContext must already be set; the providers set it by calling
            // UpdateSecurityCredentials first, and a null context here would throw.
            if (!_securityContext.IsValid)
            {
                UpdateSecurityCredentials();
            }

            return await SendRequestAsyncInternal(restRequest, restData, cancellationToken, isUrgent);
        }

        /// <summary>
        /// The Authorization header is added only when the access token is non-empty; otherwise the
        /// request goes out without one.
        /// </summary>
        private HttpWebRequest PrepareRequest(IRestRequest restRequest, IAPI3Token token, X509Certificate certificate)
        {
            var request = (HttpWebRequest)WebRequest.Create(new Uri(restRequest.EndPoint));
            request.Timeout = restRequest.Timeout;
            request.Method = restRequest.Method;
            request.ContentType = restRequest.ContentType;
            request.Accept = restRequest.Accept;
            request.AddUserAgentHeader();
            if (restRequest.NeedAcceptLanguage)
            {
                request.AddAcceptLanguageHeader();
            }

            if (certificate != null)
            {
                request.ClientCertificates.Add(certificate);
            }
            if (!string.IsNullOrEmpty(token?.AccessToken))
            {
                request.Headers.Add(_headerName, "Bearer " + token.AccessToken);
            }
            request.Proxy = WebRequest.DefaultWebProxy;
            return request;
        }

        /// <summary>
        /// Sends one request under the concurrency and pacing limits. Any WebException is rethrown
        /// after its throttle headers are recorded, so retries are left to the public
        /// SendRequestAsync.
        /// </summary>
        private async Task<RestResponse> SendRequestAsyncInternal(IRestRequest restRequest, IRestData restData, CancellationToken cancellationToken, bool isUrgent)
        {
            if(!isUrgent)
            {
                // If the wait is cancelled, the exception is thrown before the try, so the finally
                // never releases a slot that was not taken.
                await _parallelSemaphoreSlim.WaitAsync(cancellationToken);
            }
            HttpWebRequest request = null;
            var logObject = restRequest as IRequestLogging;
            try
            {
                try
                {
                    try
                    {
                        if(_throttlingManager != null && !isUrgent)
                        {
                            // Must wait while blocked or immediately after delay to prevent object slipping between reset and additional waiting
                            do
                            {
                                // With ThrottlingManager, IsBlocked is always false, so this runs
                                // once. With ThrottlingManagerStretch, it repeats until the
                                // Retry-After block ends.
                                await _throttlingManager.Delay(cancellationToken);
                                cancellationToken.ThrowIfCancellationRequested();
                            }
                            while(_throttlingManager.IsBlocked);
                        }
                        
                        cancellationToken.ThrowIfCancellationRequested();
                        logObject?.RequestWillSend();
                        request = PrepareRequest(restRequest, _securityContext.AuthToken, StoreDefaultCertificate);
                        if (restData.HasValue)
                        {
                            var bytes = restData.GetBytes();
                            // ContentLength must be set before the request stream is opened, as
                            // HttpWebRequest requires.
                            request.ContentLength = bytes.Length;
                            using(var stream = await request.GetRequestStreamAsync(cancellationToken))
                            {
                                stream.Write(bytes, 0, bytes.Length);
                            }
                        }

                        using(var response = await request.GetResponseAsync(cancellationToken))
                        {
                            // Headers are recorded on success as well, feeding the manager's
                            // average processing time and its remaining credit.
                            _throttlingManager?.ReadHeaders(response);
                            var responseString = await RestResponse.GetResponseString(response);
                            logObject?.RequestDidComplete(response);
                            return new RestResponse(response, responseString);
                        }
                    }
                    catch (WebException exception)
                    {
                        logObject?.RequestDidFail(exception);
                        var response = exception.Response as HttpWebResponse;
                        if (response != null)
                        {
                            _throttlingManager?.ReadHeaders(response);
                            if (response.StatusCode == (HttpStatusCode)429 && // Throttle exceeded
                                int.TryParse(response.Headers["Retry-After"], out var millisecondsToDelay))
                            {
                                // The parsed value is treated as seconds: times 1000 gives the
                                // block in milliseconds, and urgent calls also wait it out here.
                                // For example, 3 gives a 3000 ms block and a 3 s wait.
                                _throttlingManager?.BlockedOn(millisecondsToDelay * 1000);
                                if(isUrgent)
                                {
                                    await Task.Delay(TimeSpan.FromSeconds(millisecondsToDelay), cancellationToken);
                                }
                            }
                        }
                                    
                        // Rethrown so the public SendRequestAsync decides on a retry; the finally
                        // releases the slot first.
                        throw;
                    }
                }
                finally
                {
                    if(!isUrgent)
                    {
                        _parallelSemaphoreSlim.Release();
                    }
                }
            }
            catch(WebException exception)
            {
                var response = exception.Response as HttpWebResponse;
                if (response != null)
                {
                    _throttlingManager?.ReadHeaders(response);
                }

                throw;
            }
        }
    }
}
