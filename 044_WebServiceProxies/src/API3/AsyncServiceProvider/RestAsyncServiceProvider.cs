/*
 * Base class for asynchronous REST calls that wraps one HTTP exchange with credentials, retries,
 * throttling and logging. Subclasses call GetResponseAsync. It tags each pass with a new GUID and
 * calls ProcessResponseStreamAsync, which asks the subclass's PrepareRequest for the endpoint and
 * body and logs the request. It then builds an HttpWebRequest carrying the context's token and the
 * default client certificate, and sends it while holding a semaphore. Failures are sorted by kind:
 * a 401 triggers reauthorization and one auth resend, transport failures accepted by CanContinue
 * get paused resends, and other errors get the general resend limit before surfacing as
 * RestServiceProviderException. The security context is read and written through a
 * SecurityContextHolder obtained by provider family.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FTM.Shared;
using FTM.Sync.Shared;
using Sync.BRATAVO;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.API3.Exception;

namespace WebServiceProxies.API3.AsyncServiceProvider
{
    public abstract class RestAsyncServiceProvider
    {
        /// <summary>
        /// Key passed to SecurityContextHolder.GetInstance on every SecurityContext access.
        /// </summary>
        private readonly string _providerFamily;

        private static readonly X509Certificate2 StoreDefaultCertificate;
        private static readonly SemaphoreSlim BaseParallelSemaphoreSlim;
        private const string KHeaderName = "Authorization";
        /// <summary>
        /// Checked in MakeNextProcessResponseStreamAttemptAsync: because try_count starts at 0,
        /// that path sends a request at most three times (try_count 0, 1, 2).
        /// </summary>
        private const int KMaxAttempts = 2;
        /// <summary>
        /// Allows one reauthorized resend after a 401 within one attempt chain.
        /// </summary>
        private const int kMaxAuthAttempts = 1;

        static RestAsyncServiceProvider()
        {
            // Seeded from the current millisecond, 0 to 999.
            SRandomer = new Random(DateTime.UtcNow.Millisecond);
            // Ten slots shared by every instance that does not override ParallelSemaphoreSlim, so
            // at most ten responses are awaited at once.
            BaseParallelSemaphoreSlim = new SemaphoreSlim(10);
            // Attached to each request as a client certificate when it is not null.
            StoreDefaultCertificate = CertificateHelper.GetCertificateFromStoreDefault();
        }

        protected RestAsyncServiceProvider ( string providerFamily = "Fenbera")
        {
            _providerFamily = providerFamily;
        }

        protected abstract void PrepareRequest(out IRestRequest restRequest, out IRestData restData);

        /// <summary>
        /// Override to throttle a subclass separately from the shared ten-slot semaphore.
        /// </summary>
        protected virtual SemaphoreSlim ParallelSemaphoreSlim => BaseParallelSemaphoreSlim;

        private async Task<RestResponse> ProcessResponseStreamAsync(Guid logGuid,CancellationToken cancellationToken)
        {
            // Starts a fresh attempt chain with both the try counter and the auth counter at zero.
            return await ProcessResponseStreamAsync(logGuid, (0, 0), cancellationToken);
        }

        private async Task<RestResponse> ProcessResponseStreamAsync(Guid logGuid, (Int32 try_count, Int32 auth_try_count) attempts, CancellationToken cancellationToken)
        {
            try
            {
                // Runs again on every resend, so the subclass rebuilds request and body and
                // re-checks credentials each time.
                PrepareRequest(out var restRequest, out var restData);

                SyncLog.AddServiceLogEntry(logGuid == Guid.Empty
                                               ? $"Request[{restRequest.EndPoint}]: {restData.Content}"
                                               : $"Request({logGuid}) [{restRequest.EndPoint}]: {restData.Content}");

                return await ProcessResponseStreamForRequestAsync(restRequest, restData, cancellationToken);
            }
            catch (WebException e)
            {
                // The inner send rethrows WebException as is only for a 401 or a status that
                // CanContinue accepts, and wraps every other status.
                var webResponse = e.Response as HttpWebResponse;
                if (webResponse != null)
                {
                    if (webResponse.StatusCode != HttpStatusCode.Unauthorized)
                    {
                        // Thrown from inside a catch clause, this skips the sibling catch blocks
                        // below and leaves the method without a resend.
                        throw new RestServiceProviderException(e);
                    }

                    // Asks the holder to reauthorize before the single auth resend.
                    SecurityContextHolder.Reauthorize();

                    cancellationToken.ThrowIfCancellationRequested();

                    await Task.Delay(TimeSpan.FromSeconds(1.0), cancellationToken);


                    cancellationToken.ThrowIfCancellationRequested();

                    // With counters (0,0) this resends with (1,1); a second 401 finds
                    // auth_try_count already at 1, gets false and falls through to logging and the
                    // cancellation exception.
                    var result = await MakeNextProcessResponseStreamAttemptAsync(logGuid, attempts, cancellationToken, true);
                    if (result.Item1)
                    {
                        return result.Item2;
                    }

                    try
                    {
                        // Best-effort logging of the server's 401 body and whether a token is
                        // present; any failure while reading is swallowed so the exception below
                        // is still thrown.
                        var responseStream = webResponse.GetResponseStream();
                        if (responseStream != null)
                        {
                            using (var reader = new StreamReader(responseStream))
                            {
                                SyncLog.AddLogEntry(
                                    $"Authorization problem: {e.Message}.Token: {(string.IsNullOrEmpty(SecurityContext?.AuthToken?.AccessToken) ? "empty token" : "present")}. IsValidToken: {SecurityContext?.IsValid ?? false} Server Response: {reader.ReadToEnd()}");
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                    }

                    // GetResponseAsync catches this type, logs it and returns null instead of
                    // propagating it.
                    throw new API3AuthorizationCancelledException("Authorization token exception (MaxCount)");
                }

                // A failure with no HTTP response stops unless CanContinue accepts the status.
                // SecureChannelFailure may continue until try_count reaches 3, while other
                // statuses stop at 2. For example, ConnectFailure is resent at try_count 0 and 1
                // and throws at 2, giving three sends in all; SecureChannelFailure allows four.
                if (!CanContinue(e.Status) || 
                    ((e.Status != WebExceptionStatus.SecureChannelFailure || attempts.try_count >= 3) && attempts.try_count >= 2))
                {
                    throw new RestServiceProviderException(e);
                }

                // Random pause of 1 to 3 seconds before resending.
                await MakePauseBeforeNextSendAsync(cancellationToken);

                cancellationToken.ThrowIfCancellationRequested();

                // The tuple is a value copy, so the increment only affects the counts handed to
                // the recursive call.
                attempts.try_count++;

                return await ProcessResponseStreamAsync(logGuid, attempts, cancellationToken);
            }
            catch (System.Exception e) when (e is API3AuthorizationCancelledException || e is OperationCanceledException)
            {
                throw;
            }
            catch (RestServiceProviderException)
            {
                // Errors wrapped by the inner send get the general resend limit; once that is used
                // up, the original exception is rethrown.
                var result = await MakeNextProcessResponseStreamAttemptAsync(logGuid, attempts, cancellationToken);
                if (!result.Item1)
                {
                    throw;
                }

                return result.Item2;
            }
            catch (System.Exception e)
            {
                // Any other exception, for example the ApplicationException raised for a
                // non-200/201 status, is retried the same way and finally wrapped in
                // RestServiceProviderException.
                var result = await MakeNextProcessResponseStreamAttemptAsync(logGuid, attempts, cancellationToken);
                if (!result.Item1)
                {
                    throw new RestServiceProviderException(e);
                }

                return result.Item2;
            }
        }

        /// <summary>
        /// Returns (false, null) when no resend is allowed. Otherwise it pauses and returns (true,
        /// response) from a recursive ProcessResponseStreamAsync call. For a 401 it also uses up
        /// the single auth retry.
        /// </summary>
        private async Task<Tuple<bool, RestResponse>> MakeNextProcessResponseStreamAttemptAsync(Guid logGuid,
                                                                                                (Int32 try_count, Int32 auth_try_count)
                                                                                                    attempts,
                                                                                                CancellationToken
                                                                                                    cancellationToken,
                                                                                                bool isAuthProblem = false)
        {
            if (attempts.try_count >= KMaxAttempts)
            {
                return new Tuple<bool, RestResponse>(false, null);
            }

            if (isAuthProblem)
            {
                if (attempts.auth_try_count >= kMaxAuthAttempts)
                {
                    return new Tuple<bool, RestResponse>(false, null);
                }

                attempts.auth_try_count++;
            }

            await MakePauseBeforeNextSendAsync(cancellationToken);

            cancellationToken.ThrowIfCancellationRequested();

            // The pre-increment passes try_count + 1. Because this runs from a catch block, an
            // exception from the nested attempt leaves the outer attempt without being handled by
            // its catch blocks again.
            return new Tuple<bool, RestResponse>(true, await ProcessResponseStreamAsync(logGuid, (++attempts.try_count, attempts.auth_try_count), cancellationToken));
        }

        /// <summary>
        /// A single instance shared by all providers for pause lengths.
        /// </summary>
        private readonly static Random SRandomer;

        private async Task MakePauseBeforeNextSendAsync(CancellationToken cancellationToken)
        {
            // Next(1000, 3000) yields 1000 to 2999 ms; the delay ends early with an
            // OperationCanceledException if the token fires.
            await Task.Delay(SRandomer.Next(1000, 3000), cancellationToken);
        }

        /// <summary>
        /// Connection, DNS, proxy and TLS failures count as transient; the inner send rethrows
        /// these raw so the outer method can resend them.
        /// </summary>
        private bool CanContinue(WebExceptionStatus status)
        {
            return status == WebExceptionStatus.SecureChannelFailure ||
                   status == WebExceptionStatus.ConnectFailure ||
                   status == WebExceptionStatus.NameResolutionFailure ||
                   status == WebExceptionStatus.SendFailure ||
                   status == WebExceptionStatus.TrustFailure ||
                   status == WebExceptionStatus.ProxyNameResolutionFailure ||
                   status == WebExceptionStatus.RequestProhibitedByProxy;
        }

        /// <summary>
        /// Reloads the context and throws API3AuthorizationTokenException when it cannot be made
        /// usable. A context that needs a refresh and has a user name is refreshed, and the result
        /// of UpdateCredentials decides. Otherwise an invalid context fails and a valid one passes.
        /// A context needing a refresh with a null user name falls to the validity check.
        /// </summary>
        protected virtual void UpdateSecurityCredentials()
        {
            var needToCallAuthorization = true;

            SecurityContext = FTMSecurity.GetCredentials();
            if (SecurityContext.IsRefreshRequired && SecurityContext.UserName != null)
            {
                needToCallAuthorization = FTMSecurity.UpdateCredentials(SecurityContext.UserName, false);
                // Re-read because UpdateCredentials produces new credentials that GetCredentials
                // must return.
                SecurityContext = FTMSecurity.GetCredentials();
            }
            else if(!SecurityContext.IsValid)
            {
                needToCallAuthorization = false;
            }

            if (!needToCallAuthorization)
            {
                throw new API3AuthorizationTokenException("Authorization token");
            }
        }

        private async Task<RestResponse> ProcessResponseStreamForRequestAsync(IRestRequest restRequest, IRestData restData, CancellationToken cancellationToken)
        {
            // Checked again just before building the HTTP request; a refresh that fails here
            // throws API3AuthorizationTokenException.
            if (SecurityContext?.IsRefreshRequired == true)
            {
                UpdateSecurityCredentials();
            }

            var httpWebRequest = PrepareRequest(restRequest,  SecurityContext?.AuthToken, StoreDefaultCertificate);

            return await ProcessResponseStreamForRequestAsync(httpWebRequest, restData, cancellationToken);
        }

        /// <summary>
        /// Resolved on every access, so SecurityContext has no backing field on this instance.
        /// </summary>
        private SecurityContextHolder SecurityContextHolder =>  WebServiceProxies.API3.Authorization.SecurityContextHolder.GetInstance(_providerFamily);

        protected ISecurityContext SecurityContext
        {
            get => SecurityContextHolder.SecurityContext;
            set => SecurityContextHolder.SecurityContext = value;
        }

        /// <summary>
        /// KeepAlive and Expect100Continue are off, so each send uses its own connection and posts
        /// the body without waiting for a 100 Continue reply. The Authorization header is
        /// "TokenType AccessToken", for example "Bearer x", and is left out when either part is
        /// empty.
        /// </summary>
        private HttpWebRequest PrepareRequest(
            IRestRequest restRequest,
            IAPI3Token token,
            X509Certificate certificate,
            bool checkHttpsCertificate = true)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(restRequest.EndPoint));
            request.Timeout = restRequest.Timeout;
            request.Method = restRequest.Method;
            request.ContentType = restRequest.ContentType;
            request.Accept = restRequest.Accept;
            request.ServicePoint.Expect100Continue = false;
            request.KeepAlive = false;

            request.AddUserAgentHeader();

            if (restRequest.NeedAcceptLanguage)
            {
                request.AddAcceptLanguageHeader();
            }

            if (certificate != null)
            {
                request.ClientCertificates.Add(certificate);
            }

            if (!string.IsNullOrEmpty(token?.TokenType) && !string.IsNullOrEmpty(token?.AccessToken))
            {
                request.Headers.Add(KHeaderName, token.TokenType + " " + token.AccessToken);
            }

            request.Proxy = WebRequest.DefaultWebProxy;

            // HTTPS certificate validation
            if (request.RequestUri?.Scheme == Uri.UriSchemeHttps && checkHttpsCertificate)
            {
                // Only HTTPS requests get the validation callback; plain HTTP requests skip it.
                request.ServerCertificateValidationCallback += ValidateCertCallback;
            }

            return request;
        }

        /// <summary>
        /// Delegates the decision to CertificateHelper and only logs on rejection; the returned
        /// value decides whether the TLS handshake goes on.
        /// </summary>
        private bool ValidateCertCallback(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            var result = CertificateHelper.ValidateSSLCertificate(sender, certificate, chain, sslPolicyErrors, out var exception);
            if (!result)
            {
                if (exception != null)
                {
                    SyncLog.AddLogEntry(exception, "Certificate validation error");
                }

                SyncLog.AddLogEntry("Certificate validation error: " + (certificate?.ToString() ?? "Empty certificate"));
            }

            return result;
        }

        private async Task<RestResponse> ProcessResponseStreamForRequestAsync(HttpWebRequest httpWebRequest, IRestData restData, CancellationToken cancellationToken)
        {
            try
            {
                // The body is written before a semaphore slot is taken, so the throttle only
                // limits waiting for responses.
                if (restData.HasValue)
                {
                    var bytes = restData.GetBytes();
                    // Content length is the byte count of the body, or 0 when there is no body.
                    httpWebRequest.ContentLength = bytes.Length;
                    using (var stream = await httpWebRequest.GetRequestStreamAsync())
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
                else
                {
                    httpWebRequest.ContentLength = 0;
                }

                await ParallelSemaphoreSlim.WaitAsync(cancellationToken);
                try
                {
                    // Catches a cancellation that lands right after the slot is acquired, before
                    // the response wait starts.
                    cancellationToken.ThrowIfCancellationRequested();

                    using (var response = await httpWebRequest.GetResponseAsync(cancellationToken))
                    {
                        // the only acceptable statuses
                        if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.Created)
                        {
                            // Any other status that reaches here, such as 204, becomes an
                            // ApplicationException that the outer method retries under the general
                            // limit.
                            throw new ApplicationException(string.Format("Request failed. Received HTTP {0}", response.StatusCode));
                        }

                        using (var stream = response.GetResponseStream())
                        {
                            // The response and stream are disposed as soon as this returns, so
                            // RestResponse can only use them during its construction.
                            return new RestResponse(response, stream);
                        }
                    }
                }
                finally
                {
                    // Released in finally so a failed or cancelled response wait never leaks a
                    // slot.
                    ParallelSemaphoreSlim.Release();
                }
            }
            catch (WebException e)
            {
                // A 401 and transient statuses are rethrown raw for the outer method to classify;
                // everything else is wrapped and gets only the general resend limit.
                var webResponse = e.Response as HttpWebResponse;
                if (webResponse != null && webResponse.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw;
                }

                if (CanContinue(e.Status))
                {
                    throw;
                }

                throw new RestServiceProviderException(e);
            }
        }

        /// <summary>
        /// Entry point for subclasses. Each pass uses a new GUID that ties the request and response
        /// log lines together, and the loop repeats while the result is null, up to three passes.
        /// API3AuthorizationCancelledException is logged and becomes a null return; other
        /// exceptions, such as RestServiceProviderException or OperationCanceledException, reach
        /// the caller.
        /// </summary>
        protected async Task<RestResponse> GetResponseAsync(CancellationToken cancellationToken)
        {
            RestResponse restResponse = null;

            var triesCount = 3; // the default value
            var tryNumber = 0;

            try
            {
                do
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    if (tryNumber >= triesCount)
                    {
                        break;
                    }

                    var guid = Guid.NewGuid();

                    restResponse = await ProcessResponseStreamAsync(guid, cancellationToken);

                    SyncLog.AddServiceLogEntry(restResponse != null
                        ? $"Response ({guid}): {restResponse.Content}"
                        : $"Have no response ({guid}).");

                    tryNumber++;
                }
                while (restResponse == null);
            }
            catch (API3AuthorizationCancelledException e)
            {
                SyncLog.AddLogEntry(e, "Fenbera Authorization Problem");
            }

            return restResponse;
        }
    }
}
