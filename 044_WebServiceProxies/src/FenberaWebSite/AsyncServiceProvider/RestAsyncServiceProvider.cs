/*
 * Base for REST calls: a subclass supplies endpoint and body through PrepareRequestAsync, and
 * GetResponseAsync drives the exchange. Each attempt rebuilds the request, attaches credential
 * cookies and the default client certificate, writes the body, then waits for a 200 or 201 reply
 * under a shared limit of ten. A 401 leads to a serialized reauthorization and at most one more
 * try, transport failures accepted by CanContinue are retried after a random pause, and most other
 * errors get limited retries before surfacing as RestServiceProviderException. The concurrency
 * limit and reauthorization flag are static; the security context belongs to each instance.
 */
using FTM.Shared;
using FTM.Sync.Shared;
using Sync.BRATAVO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using WebServiceProxies.API3;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.FenberaWebSite.Authorization;

namespace WebServiceProxies.FenberaWebSite.AsyncServiceProvider
{
    public abstract class RestAsyncServiceProvider
    {
        /// <summary>
        /// Read once by the static constructor and added as the client certificate of every request
        /// when it is not null.
        /// </summary>
        private static readonly X509Certificate2 StoreDefaultCertificate;
        private static readonly Random SRandomer;
        /// <summary>
        /// Static, so at most ten responses are awaited at once across every instance and subclass;
        /// the request body is written before a slot is taken.
        /// </summary>
        private static readonly SemaphoreSlim BaseParallelSemaphoreSlim;
        private static readonly SemaphoreSlim ReAuthorizeSemaphoreSlim;
        /// <summary>
        /// Shared flag, 1 once a reauthorization has finished; each Reauthorize call resets it to 0
        /// before queuing, so callers queued behind a running reauthorization skip their own when
        /// it succeeds.
        /// </summary>
        private static int _reAuthorized;
        /// <summary>
        /// Caps the generic retry path: counting from 0, MakeNextProcessResponseStreamAttemptAsync
        /// refuses once current reaches 2, so failures handled through it give at most three sends
        /// in one chain.
        /// </summary>
        private const int KMaxAttempts = 2;
        /// <summary>
        /// Allows only one reauthorize-and-retry per chain; a second 401 ends in
        /// API3AuthorizationCancelledException.
        /// </summary>
        private const int kMaxAuthAttempts = 1;
        /// <summary>
        /// Per instance; loaded by UpdateSecurityCredentialsAsync when missing or invalid, then
        /// read for the token cookies and the log text.
        /// </summary>
        private SecurityContext _securityContext;
        static RestAsyncServiceProvider()
        {
            SRandomer = new Random(DateTime.UtcNow.Millisecond);
            BaseParallelSemaphoreSlim = new SemaphoreSlim(10);
            ReAuthorizeSemaphoreSlim = new SemaphoreSlim(1, 1);
            StoreDefaultCertificate = CertificateHelper.GetCertificateFromStoreDefault();
        }

        private SemaphoreSlim ParallelSemaphoreSlim => BaseParallelSemaphoreSlim;


        /// <summary>
        /// Starts a chain with no attempts used.
        /// </summary>
        private async Task<RestResponse> ProcessResponseStreamAsync(Guid logGuid, CancellationToken cancellationToken)
        {
            return await ProcessResponseStreamAsync(logGuid, (0, 0), cancellationToken);
        }

        /// <summary>
        /// The tuple is a value type, so each recursive call gets its own counters; recursion
        /// through this method and MakeNextProcessResponseStreamAttemptAsync forms the retry loop,
        /// and an exception thrown inside one catch clause is not caught by the clauses after it.
        /// </summary>
        private async Task<RestResponse> ProcessResponseStreamAsync(Guid logGuid, (int current, int auth) attempts, CancellationToken cancellationToken)
        {
            try
            {
                // Inside the try and repeated on every attempt, so each retry builds a fresh
                // request and failures in the subclass are retried like send failures.
                var (restRequest, restData) = await PrepareRequestAsync();
                SyncLog.AddServiceLogEntry(
                    logGuid == Guid.Empty ? $"Request[{restRequest.EndPoint}]: {restData.Content}"
                        : $"Request({logGuid}) [{restRequest.EndPoint}]: {restData.Content}");
                return await ProcessResponseStreamForRequestAsync(restRequest, restData, cancellationToken);

            }
            catch (WebException ex)
            {

                WebResponse webResponseBase = ex.Response;
                // A WebException carrying an HTTP response means the server answered; one without
                // falls through to the transport-status check below.
                if (webResponseBase is HttpWebResponse webResponse)
                {
                    // Thrown from within a catch clause, so the RestServiceProviderException
                    // clause below does not see it and no retry happens.
                    if (webResponse.StatusCode != HttpStatusCode.Unauthorized)
                    {
                        throw new RestServiceProviderException(ex);
                    }

                    // Any API3AuthorizationCancelledException raised here also leaves the method
                    // directly.
                    await Reauthorize();
                    cancellationToken.ThrowIfCancellationRequested();

                    await Task.Delay(TimeSpan.FromSeconds(1), cancellationToken);
                    cancellationToken.ThrowIfCancellationRequested();

                    // Example: a 401 at (0, 0) retries at (1, 1); a 401 there reauthorizes again,
                    // is refused because auth is already 1, and reaches the throw below.
                    var resultAfterReauthorize = await MakeNextProcessResponseStreamAttemptAsync(logGuid, attempts, cancellationToken, true);
                    if (resultAfterReauthorize.Item1)
                    {
                        return resultAfterReauthorize.Item2;
                    }

                    // Reads the server's reply only for the log; any failure here is swallowed so
                    // the exception below is still the one raised.
                    try
                    {
                        var responseStream = webResponse.GetResponseStream();
                        if (responseStream != null)
                        {
                            using var sr = new StreamReader(responseStream);

                            SyncLog.AddLogEntry(
                                $"Authorization problem: {ex.Message}.UserId: {_securityContext?.AuthToken?.UserId ?? "empty userId"}. IsValidToken: {_securityContext?.IsValid ?? false} Server Response: {sr.ReadToEnd()}");
                        }
                    }
                    catch (Exception)
                    {
                    }

                    throw new API3AuthorizationCancelledException("Authorization token exception (MaxCount)");
                }

                // Transport failures get a random pause and another try: SecureChannelFailure
                // retries while current is below 3, the other accepted statuses while below 2, so
                // a run of SecureChannelFailure gives up to four sends and the others three.
                if (CanContinue(ex.Status) && ((ex.Status == WebExceptionStatus.SecureChannelFailure && attempts.current < 3) || attempts.current < KMaxAttempts))
                {
                    await MakePauseBeforeNextSendAsync(cancellationToken);
                    cancellationToken.ThrowIfCancellationRequested();
                    return await ProcessResponseStreamAsync(logGuid, (++attempts.current, attempts.auth), cancellationToken);
                }
                throw new RestServiceProviderException(ex);
            }
            catch (Exception ex) when (ex is API3AuthorizationCancelledException || ex is OperationCanceledException)
            {
                throw;
            }
            catch (RestServiceProviderException)
            {
                var data = await MakeNextProcessResponseStreamAttemptAsync(logGuid, attempts, cancellationToken);
                if (!data.Item1)
                {
                    throw;
                }
                return data.Item2;
            }
            catch (Exception ex)
            {
                var data = await MakeNextProcessResponseStreamAttemptAsync(logGuid, attempts, cancellationToken);
                if (!data.Item1)
                {
                    throw new RestServiceProviderException(ex);
                }
                return data.Item2;
            }
        }

        /// <summary>
        /// Returns (true, response) after pausing and running one more attempt, or (false, null)
        /// without sending when current has reached KMaxAttempts or, for an auth problem, auth has
        /// reached kMaxAuthAttempts.
        /// </summary>
        private async Task<Tuple<bool, RestResponse>> MakeNextProcessResponseStreamAttemptAsync(Guid logGuid, (int current, int auth) attemps, CancellationToken cancellationToken, bool isAuthProblem = false)
        {
            if (attemps.current >= KMaxAttempts)
            {
                return new Tuple<bool, RestResponse>(false, null);
            }

            if (isAuthProblem)
            {
                if (attemps.auth >= kMaxAuthAttempts)
                {
                    return new Tuple<bool, RestResponse>(false, null);
                }

                // Only this local copy changes; it is what the next attempt receives.
                attemps.auth++;
            }
            await MakePauseBeforeNextSendAsync(cancellationToken);
            cancellationToken.ThrowIfCancellationRequested();
            attemps.current++;
            var it = await ProcessResponseStreamAsync(logGuid, attemps, cancellationToken);
            return new Tuple<bool, RestResponse>(true, it);
        }

        /// <summary>
        /// Serialized by ReAuthorizeSemaphoreSlim so one reauthorization runs at a time; a caller
        /// that finds the flag already 1 after waiting returns without doing anything.
        /// </summary>
        private async Task Reauthorize()
        {
            Interlocked.Exchange(ref _reAuthorized, 0);
            await ReAuthorizeSemaphoreSlim.WaitAsync();
            try
            {
                if (_reAuthorized == 0)
                {
                    // With a stored user name the credentials are updated through FTMSecurity;
                    // otherwise a full re-login is attempted, and either one failing throws
                    // API3AuthorizationCancelledException.
                    if (_securityContext.UserName != null)
                    {
                        if (!FTMSecurity.UpdateCredentials(_securityContext.UserName, true))
                        {
                            throw new API3AuthorizationCancelledException("Authorization token exception");
                        }
                    }
                    else
                    {
                        await Security.ReLoginAsync();
                        if (!Security.IsLoggedIn)
                        {
                            throw new API3AuthorizationCancelledException("Authorization token exception");
                        }
                    }

                    Interlocked.Exchange(ref _reAuthorized, 1);
                }
            }
            finally
            {
                ReAuthorizeSemaphoreSlim.Release();
            }
        }

        private async Task MakePauseBeforeNextSendAsync(CancellationToken cancellationToken)
        {
            // Next excludes its upper bound, so the pause lasts 1000 to 2999 ms; cancellation ends
            // it early with an exception.
            await Task.Delay(SRandomer.Next(1000, 3000), cancellationToken);
        }

        /// <summary>
        /// True for failures where no HTTP reply was received: connection, name resolution, send,
        /// TLS trust and proxy problems; the inner send rethrows these unwrapped and the outer one
        /// retries them.
        /// </summary>
        private static bool CanContinue(WebExceptionStatus status)
        {
            return status == WebExceptionStatus.SecureChannelFailure
                   || status == WebExceptionStatus.ConnectFailure
                   || status == WebExceptionStatus.NameResolutionFailure
                   || status == WebExceptionStatus.SendFailure
                   || status == WebExceptionStatus.TrustFailure
                   || status == WebExceptionStatus.ProxyNameResolutionFailure
                   || status == WebExceptionStatus.RequestProhibitedByProxy;
        }

        /// <summary>
        /// Loads the credentials and re-logs in when there are none, or when they are invalid but
        /// carry a user name; invalid credentials with a null user name go straight to the
        /// exception below.
        /// </summary>
        protected async Task UpdateSecurityCredentialsAsync()
        {
            _securityContext = Security.GetCredentials();
            if (_securityContext == null || !_securityContext.IsValid && _securityContext.UserName != null)
            {
                await Security.ReLoginAsync();
                _securityContext = Security.GetCredentials();
            }
            if (_securityContext?.IsValid != true)
            {
                throw new API3AuthorizationTokenException("Authorization token");
            }
        }

        protected abstract Task<(IRestRequest restRequest, IRestData restData)> PrepareRequestAsync();

        /// <summary>
        /// Credentials are refreshed only when the stored context is missing or invalid; a valid
        /// one is reused across attempts.
        /// </summary>
        private async Task<RestResponse> ProcessResponseStreamForRequestAsync(IRestRequest restRequest, IRestData restData, CancellationToken cancellationToken)
        {
            if (_securityContext?.IsValid != true)
            {
                await UpdateSecurityCredentialsAsync();
            }

            var request = PrepareRequest(restRequest, _securityContext?.AuthToken, StoreDefaultCertificate);

            return await ProcessResponseStreamForRequestAsync(request, restData, cancellationToken);
        }

        /// <summary>
        /// Builds a new HttpWebRequest per attempt: turning off Expect100Continue sends the body
        /// without waiting for a 100 Continue reply, and turning off KeepAlive closes the
        /// connection after each response.
        /// </summary>
        private HttpWebRequest PrepareRequest(IRestRequest restRequest, Token token, X509Certificate certificate, bool checkHttpsCertificate = true)
        {
            var httpRequest = (HttpWebRequest)WebRequest.Create(new Uri(restRequest.EndPoint));
            httpRequest.Timeout = restRequest.Timeout;
            httpRequest.Method = restRequest.Method;
            httpRequest.ContentType = restRequest.ContentType;
            httpRequest.Accept = restRequest.Accept;
            httpRequest.ServicePoint.Expect100Continue = false;
            httpRequest.KeepAlive = false;
            httpRequest.AddUserAgentHeader();

            if (restRequest.NeedAcceptLanguage)
            {
                httpRequest.AddAcceptLanguageHeader();
            }

            if (certificate != null)
            {
                httpRequest.ClientCertificates.Add(certificate);
            }

            // With a valid token, only its cookies whose names contain ATT are copied onto the
            // request; with no valid token the request gets an empty container.
            if (token?.IsValid == true)
            {
                BugFix_Cookie(token.CookieContainer, httpRequest);
            }
            else
            {
                httpRequest.CookieContainer = new CookieContainer();
            }

            httpRequest.Proxy = WebRequest.DefaultWebProxy;

            // The validation callback is attached only to HTTPS requests, and only when
            // checkHttpsCertificate is true, which is the default.
            if (httpRequest.RequestUri?.Scheme == Uri.UriSchemeHttps && checkHttpsCertificate)
            {
                httpRequest.ServerCertificateValidationCallback += ValidateCertCallback;
            }


            return httpRequest;
        }

        private void BugFix_Cookie(CookieContainer container, WebRequest request)
        {
            foreach (var cookie in List(container).Where(x => x.Name.Contains("ATT")))
            {
                TryAddCookie(request, cookie);
            }
        }

        /// <summary>
        /// Lazily walks the container's non-public domain table by reflection: each entry's Values
        /// property yields cookie collections, and every cookie in them is returned.
        /// </summary>
        private static IEnumerable<System.Net.Cookie> List(CookieContainer container)
        {
            var table = (Hashtable)container.GetType().InvokeMember("m_domainTable", BindingFlags.NonPublic | BindingFlags.GetField | BindingFlags.Instance, null, container, null);
            foreach (var key in table.Keys)
            {
                var domain = (ICollection)(table[key].GetType().GetProperty("Values")?.GetGetMethod().Invoke(table[key], null) ?? Enumerable.Empty<CookieCollection>());

                foreach (CookieCollection cookies in domain)
                {
                    foreach (System.Net.Cookie c in cookies)
                    {
                        yield return c;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for anything other than an HttpWebRequest; creates the request's container
        /// on first use so the cookie can be added.
        /// </summary>
        private static bool TryAddCookie(WebRequest webRequest, System.Net.Cookie cookie)
        {
            if (webRequest is not HttpWebRequest httpRequest)
            {
                return false;
            }

            if (httpRequest.CookieContainer == null)
            {
                httpRequest.CookieContainer = new CookieContainer();
            }
            httpRequest.CookieContainer.Add(cookie);

            return true;
        }

        /// <summary>
        /// For each domain key starting with a dot, adds a second key without the dot that points
        /// to the same cookie entry, so .host also becomes reachable as host.
        /// </summary>
        private static void BugFix_CookieDomain(CookieContainer cookieContainer)
        {
            var table =
                (Hashtable)(typeof(CookieContainer)
                    .InvokeMember("m_domainTable", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField, null,
                        cookieContainer, Array.Empty<object>()));
            // The keys are copied first because the table gains entries inside the loop.
            foreach (string key in new ArrayList(table.Keys))
            {
                if (key[0] == '.')
                {
                    string newKey = key.Remove(0, 1);
                    table[newKey] = table[key];
                }
            }
        }

        /// <summary>
        /// Delegates to CertificateHelper and, when validation fails, logs both its error and the
        /// certificate text; returning false rejects the connection.
        /// </summary>
        private bool ValidateCertCallback(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            var validate = CertificateHelper.ValidateSSLCertificate(sender, certificate, chain, sslPolicyErrors, out var validateError);
            if (!validate)
            {
                if (validateError != null)
                {
                    SyncLog.AddLogEntry(validateError, "Certificate validation error");
                }
                SyncLog.AddLogEntry("Certificate validation error: " + (certificate?.ToString() ?? "Empty certificate"));
            }

            return validate;
        }

        private async Task<RestResponse> ProcessResponseStreamForRequestAsync(HttpWebRequest httpWebRequest, IRestData restData, CancellationToken cancellationToken)
        {
            try
            {
                // ContentLength must be set before the request stream is opened; requests without
                // a body send length 0.
                if (restData.HasValue)
                {
                    var buffer = restData.GetBytes();

                    httpWebRequest.ContentLength = buffer.Length;

                    using var requestStream = await httpWebRequest.GetRequestStreamAsync();
                    requestStream.Write(buffer, 0, buffer.Length);
                }
                else
                {
                    httpWebRequest.ContentLength = 0;
                }

                // Taken after the body is written, so the shared limit covers only waiting for and
                // reading responses; released in finally even on failure.
                await ParallelSemaphoreSlim.WaitAsync(cancellationToken);
                try
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    using var httpWebResponse = await httpWebRequest.GetResponseAsync(cancellationToken);
                    // HttpWebRequest raises WebException for error statuses, so this catches other
                    // replies such as 204, which then go through the general retry path.
                    if (httpWebResponse.StatusCode != HttpStatusCode.OK && httpWebResponse.StatusCode != HttpStatusCode.Created)
                    {
                        throw new ApplicationException(string.Format("Request failed. Received HTTP {0}", httpWebResponse.StatusCode));
                    }

                    // The response and its stream are disposed as soon as the RestResponse
                    // constructor returns, so everything it needs must be read there.
                    using var httpResponseStream = httpWebResponse.GetResponseStream();
                    return new RestResponse(httpWebResponse, httpResponseStream);
                }
                finally
                {
                    ParallelSemaphoreSlim.Release();
                }
            }
            catch (WebException ex)
            {
                if (ex.Response is HttpWebResponse webResponse && webResponse.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw;
                }

                if (CanContinue(ex.Status))
                {
                    throw;
                }

                throw new RestServiceProviderException(ex);
            }
        }

        /// <summary>
        /// Entry point for subclasses: repeats whole chains with a fresh log id while no response
        /// comes back, up to three chains; API3AuthorizationCancelledException is logged and yields
        /// null, while other exceptions, cancellation included, reach the caller.
        /// </summary>
        protected async Task<RestResponse> GetResponseAsync(CancellationToken cancellationToken)
        {
            RestResponse result = null;
            var triesCount = 3;
            var tryNumber = 0;

            try
            {
                do
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    // Checked before sending, so with tryNumber starting at 0 the fourth pass
                    // breaks before a fourth chain.
                    if (tryNumber >= triesCount)
                    {
                        break;
                    }

                    var logGuid = Guid.NewGuid();
                    result = await ProcessResponseStreamAsync(logGuid, cancellationToken);
                    SyncLog.AddServiceLogEntry(result != null ? $"Response ({logGuid}): {result.Content}" : $"Have no response ({logGuid}).");
                    tryNumber++;
                } while (result is null);
            }
            catch (API3AuthorizationCancelledException ex)
            {
                SyncLog.AddLogEntry(ex, "Fenbera Authorization Problem");
            }

            return result;
        }
    }
}
