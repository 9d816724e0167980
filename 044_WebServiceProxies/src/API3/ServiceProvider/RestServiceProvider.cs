/*
 * Sends one REST request per call, with retries, re-login and throttling handling, and hands the
 * response stream to a callback. A subclass supplies the endpoint and body through
 * PrepareRequest(out, out). GetResponse wraps ProcessResponseStream, which builds and logs the
 * request. ProcessResponseStreamForRequest then refreshes credentials, builds an HttpWebRequest
 * with token, client certificate and proxy, and sends it. Failures come back to
 * ProcessResponseStream, which retries after a random pause, follows the response URI, logs in
 * again, records throttling or wraps the error. Providers of the same family share one security
 * context, and all providers share the default certificate and the random generator.
 */
using System;
using System.Threading;
using System.IO;
using System.Net;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Sync.Shared;
using Microsoft.Practices.CompositeUI.Utility;
using Newtonsoft.Json;
using Sync.BRATAVO.JSON;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.API3.Exception;

#pragma warning disable 0618
#pragma warning restore 0618
using System.Windows;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Sync.BRATAVO;
using System.Net.Http.Headers;
using WebServiceProxies.SyncService;

namespace WebServiceProxies.API3.ServiceProvider
{
    public abstract class RestServiceProvider
    {
        /// <summary>
        /// Key for the shared SecurityContextHolder, and the value compared with "Fenbera" before
        /// throttling is recorded; set once in the constructor.
        /// </summary>
        private readonly string _providerFamily;
        /// <summary>
        /// Loaded once by the static constructor and attached as a client certificate to each
        /// request when it is not null.
        /// </summary>
        protected static X509Certificate2 storeDefaultCertificate;
        /// <summary>
        /// Shared by all instances for the pause lengths in MakePauseBeforeNextSend.
        /// </summary>
        private static readonly Random _sRandomer;

        /// <summary>
        /// When true, any failure is retried while the attempt budget lasts. When false, only these
        /// are retried: transport failures listed by CanContinue, redirects on 401/429 and the
        /// re-login path. Other errors are then wrapped at once.
        /// </summary>
        public virtual bool IsDownloadInformation { get; set; } = true;

        /// <summary>
        /// The family selects the shared security context, and only "Fenbera" records throttling
        /// on a 429.
        /// </summary>
        protected RestServiceProvider(string providerFamily = "Fenbera")
        {
            _providerFamily = providerFamily;
        }

        [Obsolete]
        public const string ResponseContent = "AmtResponseContent";

        /// <summary>
        /// Counts retries, not sends: with 2, a request is sent at most three times on the ordinary
        /// paths, as attempts.Item1 goes 0, 1, 2.
        /// </summary>
        protected readonly int kMaxAttempts = 2; // Дополнительная попытка
        /// <summary>
        /// Caps attempts.Item2, the retries after a re-login on 401; with 1, a second
        /// non-redirected 401 ends the request.
        /// </summary>
        protected readonly int kMaxAuthAttempts = 1;
        private readonly string kHeaderName = "Authorization";
        /// <summary>
        /// Checked against both the request's response and the re-login response to detect
        /// throttling.
        /// </summary>
        private const HttpStatusCode kTooManyRequests = (HttpStatusCode)429;

        /// <summary>
        /// Subclasses supply the endpoint descriptor and the body here; it runs again on every
        /// attempt, so each retry rebuilds both.
        /// </summary>
        protected abstract void PrepareRequest(out Sync.BRATAVO.IRestRequest restRequest, out Sync.BRATAVO.IRestData restData);

        #region AISYNC-1156 A401 emulation (CON-29202)
        public static void StartA401Emulator(int maxCountRandom) { }
        public static void StopA401Emulator() { }
        #endregion

        /// <summary>
        /// Runs once before the class is first used, so the certificate lookup happens once per
        /// process rather than per request.
        /// </summary>
        static RestServiceProvider()
        {
            _sRandomer = new Random(DateTime.UtcNow.Millisecond);
            storeDefaultCertificate = CertificateHelper.GetCertificateFromStoreDefault();
        }

        /// <summary>
        /// Entry point for one logical request: the counters start at (0, 0), where Item1 counts
        /// retries of any kind and Item2 counts retries after re-login. The action runs only for a
        /// 200 or 201 response, with the response and its open stream.
        /// </summary>
        protected void ProcessResponseStream(Action<HttpWebResponse, Stream> action, Guid logGuid = default(Guid))
        {
            ProcessResponseStream(action, logGuid, (0, 0));
        }

        /// <summary>
        /// The counters travel as a value tuple, so each increment is seen only by the recursive
        /// call it is passed to. A retry is a nested call inside a catch block, so its exceptions
        /// propagate out instead of reaching the sibling catch clauses. redirectURI is set only
        /// when following the response URI of a 401 or 429.
        /// </summary>
        private void ProcessResponseStream(Action<HttpWebResponse, Stream> action, Guid logGuid, (int, int) attempts, Uri redirectURI = null)
        {
            IRestRequest restRequest = null;
            IRestData restData = null;
            try
            {
                PrepareRequest(
                    out restRequest,
                    out restData);

                // The redirect is applied only when it differs from the endpoint; the request
                // builder then sends to RedirectedURL instead of EndPoint.
                if (!string.IsNullOrWhiteSpace(redirectURI?.AbsoluteUri) && !restRequest.EndPoint.Equals(redirectURI.AbsoluteUri))
                {
                    restRequest.RedirectedURL = redirectURI.AbsoluteUri;
                }

                // Without a log id the entry shows the address actually used. With one, as from
                // GetResponse, it shows the id, which matches the response entry, and the original
                // endpoint.
                FTM.Sync.Shared.SyncLog.AddServiceLogEntry(logGuid == Guid.Empty ?
                    $"Request[{(!string.IsNullOrWhiteSpace(restRequest.RedirectedURL) ? restRequest.RedirectedURL : restRequest.EndPoint)}]: {restData.Content}" :
                    $"Request({logGuid}) [{restRequest.EndPoint}]: {restData.Content}");

                ProcessResponseStreamForRequest(
                    restRequest,
                    restData,
                    action);
            }
            catch (WebException ex)
            {
                // A null response means the failure happened before any HTTP reply, as with DNS or
                // connection errors.
                HttpWebResponse webResponse = ex.Response as HttpWebResponse;
                if (webResponse != null)
                {
                    if (webResponse.StatusCode == HttpStatusCode.Unauthorized || webResponse.StatusCode == kTooManyRequests)
                    {
                        // Retries against the address the server answered from when that differs
                        // from the endpoint, within kMaxAttempts. Example: a first 401 from a
                        // moved address at (0, 0) pauses, then retries at (1, 0) against that
                        // address.
                        if (!string.IsNullOrEmpty(webResponse.ResponseUri?.AbsoluteUri) && !restRequest.EndPoint.Equals(webResponse.ResponseUri.AbsoluteUri) && attempts.Item1 < kMaxAttempts)
                        {
                            MakePauseBeforeNextSend();

                            attempts.Item1++;
                            ProcessResponseStream(action, logGuid, attempts, webResponse.ResponseUri); // без "обнуления" счетчика
                            return;
                        }
                        else
                        {
                            if (webResponse.StatusCode == HttpStatusCode.Unauthorized)
                            {
                                try
                                {
                                    // Log in again before retrying. A 429 on re-login ends the
                                    // request at once, recording throttling for "Fenbera". Other
                                    // HTTP errors from re-login are ignored, and the retry goes
                                    // ahead.
                                    mySecurityContextHolder.Reauthorize();
                                }
                                catch (WebException credEx) when (credEx.Response is HttpWebResponse webCredResponse)
                                {
                                    if (webCredResponse.StatusCode == kTooManyRequests)
                                    {
                                        if (_providerFamily == "Fenbera")
                                        {
                                            API3ThrottleManager.Instance?.SetThrottling(webCredResponse.Headers, null);
                                            throw new RestServiceProvider429WebException(webCredResponse, credEx);
                                        }
                                        else
                                            throw;
                                    }
                                }
                                // Waits a second after re-login; the retry then adds its own
                                // random pause.
                                Thread.Sleep(TimeSpan.FromSeconds(1));
                                // Retries with isAuthProblem set. Trace: a first 401 at (0, 0)
                                // retries at (1, 1); a second 401 finds Item2 at 1, so this
                                // returns false and the request is cancelled.
                                if (!MakeNextProcessResponseStreamAttempt(action, logGuid, attempts, isAuthProblem: true))
                                {
                                    try
                                    {
                                        // Reads the server's body only for the log, and the token
                                        // is never written, only whether it exists. Any failure
                                        // while logging is swallowed so the cancellation exception
                                        // is still thrown.
                                        using (var sr = new StreamReader(webResponse.GetResponseStream()))
                                        {
                                            FTM.Sync.Shared.SyncLog.AddLogEntry($"Authorization problem: {ex.Message}.Token: {(SecurityContext?.AuthToken?.AccessToken != null ? "[hidden]" : "empty token")}. IsValidToken: {SecurityContext?.IsValid ?? false} Server Response: {sr.ReadToEnd()}");
                                        }

                                    }
                                    catch { }

                                    // GetResponse logs this type and rethrows it unchanged, so
                                    // callers can tell a failed login from other failures.
                                    throw new API3AuthorizationCancelledException("Authorization token exception (MaxCount)");
                                }
                            }
                            else
                            {
                                // For the "Fenbera" family, a 429 that the throttle manager
                                // accepts ends the request at once. If it returns false or no
                                // manager exists, the 429 is handled like other HTTP failures
                                // below.
                                if (_providerFamily == "Fenbera")
                                    if (API3ThrottleManager.Instance?.SetThrottling(webResponse.Headers, webResponse.ResponseUri) ?? false)
                                        throw new RestServiceProvider429WebException(webResponse, ex);

                                if (IsDownloadInformation)
                                {
                                    if (!MakeNextProcessResponseStreamAttempt(action, logGuid, attempts))
                                        throw new RestServiceProviderException(ex);
                                }
                                else
                                    throw new RestServiceProviderException(ex);
                            }

                        }
                    }
                    else if (IsDownloadInformation)
                    {
                        if (!MakeNextProcessResponseStreamAttempt(action, logGuid, attempts))
                            throw new RestServiceProviderException(ex);
                    }
                    else
                        throw new RestServiceProviderException(ex);
                }
                else
                {
                    // Transport failures are retried even with IsDownloadInformation false when
                    // CanContinue lists their status.
                    if (IsDownloadInformation || CanContinue(ex.Status))
                    {
                        // A secure channel failure may retry while Item1 is below 3, giving up to
                        // four sends; other statuses stop at kMaxAttempts, giving three. Example:
                        // SecureChannelFailure at Item1 0, 1 and 2 retries, then at 3 throws.
                        if ((ex.Status == WebExceptionStatus.SecureChannelFailure && attempts.Item1 < 3) || attempts.Item1 < kMaxAttempts)
                        {
                            MakePauseBeforeNextSend();

                            attempts.Item1++;
                            ProcessResponseStream(action, logGuid, attempts);
                            return;
                        }
                    }

                    throw new RestServiceProviderException(ex);
                }
            }
            catch (API3AuthorizationCancelledException)
            {
                // Placed before the general catch so a cancelled login from the try body is
                // rethrown as is, neither retried nor wrapped.
                throw;
            }
            catch (RestServiceProviderException)
            {
                // Wrapped errors from the inner send, such as HTTP failures other than 401 and
                // 429, are retried only when IsDownloadInformation is true; otherwise they are
                // rethrown unchanged.
                if (IsDownloadInformation)
                {
                    if (!MakeNextProcessResponseStreamAttempt(action, logGuid, attempts))
                        throw;
                }
                else throw;
            }
            catch (System.Exception ex)
            {
                // Covers everything else, including the ApplicationException for a status other
                // than 200/201 and exceptions from the action. These are retried when allowed and
                // wrapped otherwise.
                if (IsDownloadInformation)
                {
                    if (!MakeNextProcessResponseStreamAttempt(action, logGuid, attempts))
                        throw new RestServiceProviderException(ex);
                }
                else
                    throw new RestServiceProviderException(ex);
            }
        }


        /// <summary>
        /// Returns false without sending when the general budget, or for re-login retries the auth
        /// budget, is used up; the caller then throws. Returns true only after the nested attempt
        /// has completed without throwing.
        /// </summary>
        private bool MakeNextProcessResponseStreamAttempt(Action<HttpWebResponse, Stream> action, Guid logGuid, (int, int) attempts, bool isAuthProblem = false)
        {
            if (attempts.Item1 >= kMaxAttempts)
                return false;

            if (isAuthProblem)
            {
                if (attempts.Item2 >= kMaxAuthAttempts)
                    return false;

                attempts.Item2++;
            }

            MakePauseBeforeNextSend();

            attempts.Item1++;
            ProcessResponseStream(action, logGuid, attempts);

            return true;
        }

        private void MakePauseBeforeNextSend()
        {
            // Random.Next excludes its upper bound, so the pause lasts 1000 to 2999 ms.
            var rndPause = _sRandomer.Next(1000, 3000);
            Thread.Sleep(rndPause);
        }

        private bool CanContinue(WebExceptionStatus status)
        {
            // Lists failures where no HTTP reply arrived. The inner send rethrows these unwrapped,
            // and ProcessResponseStream retries them even when IsDownloadInformation is false.
            return status == WebExceptionStatus.SecureChannelFailure ||              // если в процессе установки защищенного соединения возникла ошибка
                   status == WebExceptionStatus.ConnectFailure ||                    // Не удается связаться с удаленным сервером
                   status == WebExceptionStatus.NameResolutionFailure ||             // Сбой запроса к серверу имен
                   status == WebExceptionStatus.SendFailure ||                       // Сбой отправки запроса. Если возвращается это значение, была достигнута точка отправки запроса
                   status == WebExceptionStatus.TrustFailure ||                      // Не удалось проверить сертификат сервера
                   status == WebExceptionStatus.ProxyNameResolutionFailure ||        // Сбой запроса к серверу имен для прокси-сервера
                   status == WebExceptionStatus.RequestProhibitedByProxy;            // Запрос был запрещен прокси-сервером
        }

        /// <summary>
        /// Reloads credentials into the context shared by all providers of this family. It logs in
        /// again when they need refreshing or are invalid, and re-login errors propagate to the
        /// caller.
        /// </summary>
        protected virtual void UpdateSecurityCredentials()
        {
            SecurityContext = FTMSecurity.GetCredentials();

            if (SecurityContext.IsRefreshRequired || !SecurityContext.IsValid)
                mySecurityContextHolder.Reauthorize();
        }

        /// <summary>
        /// Credentials are refreshed before each attempt, so a retry after re-login sends the new
        /// token. ApplyHeader runs after the standard headers, so an override can add to them.
        /// </summary>
        protected virtual void ProcessResponseStreamForRequest(
            IRestRequest restRequest,
            IRestData restData,
            Action<HttpWebResponse, Stream> action)
        {
            UpdateSecurityCredentials();

            HttpWebRequest webRequest = PrepareRequest(restRequest, SecurityContext?.AuthToken, storeDefaultCertificate);
            ApplyHeader(webRequest);

            ProcessResponseStreamForRequest(webRequest, restRequest, restData, action);
        }

        /// <summary>
        /// Hook for subclasses; does nothing by default.
        /// </summary>
        protected virtual void ApplyHeader(HttpWebRequest webRequest) { }

        /// <summary>
        /// Looked up on each access, so all instances with the same family read and write one
        /// SecurityContext.
        /// </summary>
        private SecurityContextHolder mySecurityContextHolder => SecurityContextHolder.GetInstance(_providerFamily);
        protected ISecurityContext SecurityContext
        {
            get => mySecurityContextHolder.SecurityContext;
            set => mySecurityContextHolder.SecurityContext = value;
        }

        /// <summary>
        /// Targets RedirectedURL when set, else EndPoint. Expect100Continue off sends the body
        /// without waiting for a 100 Continue reply, and KeepAlive off closes the connection after
        /// each request.
        /// </summary>
        protected HttpWebRequest PrepareRequest(IRestRequest restRequest, IAPI3Token token, X509Certificate certificate,
            bool checkHTTPSCertificate = true)
        {
            HttpWebRequest webRequest = WebRequest.Create(
              new Uri(!string.IsNullOrWhiteSpace(restRequest.RedirectedURL) ?
              restRequest.RedirectedURL : restRequest.EndPoint)) as HttpWebRequest;
            webRequest.Timeout = restRequest.Timeout;
            webRequest.Method = restRequest.Method;
            webRequest.ContentType = restRequest.ContentType;
            webRequest.Accept = restRequest.Accept;

            webRequest.ServicePoint.Expect100Continue = false;
            webRequest.KeepAlive = false;
            webRequest.AddUserAgentHeader();

            if (restRequest.NeedAcceptLanguage)
            {
                webRequest.AddAcceptLanguageHeader();
            }

            if (certificate != null)
            {
                webRequest.ClientCertificates.Add(certificate);
            }

            // The header is added only when both parts are present, as the token type, a space,
            // then the access token. Otherwise the request goes without Authorization.
            if (!string.IsNullOrEmpty(token?.TokenType) && !string.IsNullOrEmpty(token.AccessToken))
            {
                string tokenValue = token.AccessToken;
                webRequest.Headers.Add(kHeaderName, token.TokenType + " " + tokenValue);
            }

            // FTM-2362 Web Proxy issue
            webRequest.Proxy = WebRequest.DefaultWebProxy;

            // The validation callback is attached only for HTTPS and only when
            // checkHTTPSCertificate is true; otherwise no per-request callback is set.
            if (webRequest.RequestUri?.Scheme == Uri.UriSchemeHttps && checkHTTPSCertificate)
            {
                webRequest.ServerCertificateValidationCallback += ValidateCertCallback;
            }

            return webRequest;
        }

        /// <summary>
        /// Delegates the decision to CertificateHelper and only adds logging: a rejected
        /// certificate logs the helper's exception, if any, and the certificate text.
        /// </summary>
        bool ValidateCertCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            System.Exception callbackError;
            bool certAproved = CertificateHelper.ValidateSSLCertificate(sender, certificate, chain, sslPolicyErrors, out callbackError);
            if (!certAproved)
            {
                if (callbackError != null)
                    SyncLog.AddLogEntry(callbackError, "Certificate validation error");
                SyncLog.AddLogEntry("Certificate validation error: " + (certificate?.ToString() ?? "Empty certificate"));
            }
            return certAproved;
        }

        public static void StartTrottle(int randomMaxRequestCount)
        {
        }

        public static void DisableTrottle()
        {
        }

        /// <summary>
        /// Invokes the action inside the using blocks, so the response and its stream close as soon
        /// as the action returns; the action must read what it needs before then.
        /// </summary>
        protected void ProcessResponseStreamForRequest(
            HttpWebRequest httpWebRequest,
            IRestRequest restRequest,
            IRestData restData,
            Action<HttpWebResponse, Stream> action)
        {
            try
            {
                // ContentLength is set in both cases, to the body length or 0, before the request
                // stream is opened or the response requested.
                if (restData.HasValue)
                {
                    byte[] dataBytes = restData.GetBytes();
                    httpWebRequest.ContentLength = dataBytes.Length;

                    using (Stream reqStream = httpWebRequest.GetRequestStream())
                    {
                        reqStream.Write(dataBytes, 0, dataBytes.Length);
                    }
                }
                else
                {
                    httpWebRequest.ContentLength = 0;
                }

                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    // Other success codes, such as 204, count as failures and reach the general
                    // catch in ProcessResponseStream.
                    if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.Created)
                    {
                        throw new ApplicationException(string.Format("Request failed. Received HTTP {0}", response.StatusCode));
                    }

                    using (Stream responseStream = response.GetResponseStream())
                    {
                        action.Invoke(response, responseStream);
                    }
                }
            }
            catch (WebException ex)
            {
                HttpWebResponse webResponse = ex.Response as HttpWebResponse;
                if (webResponse != null)
                {
                    // 401 and 429 are rethrown unwrapped so ProcessResponseStream can log in
                    // again, follow the response URI or record throttling.
                    if (webResponse.StatusCode == HttpStatusCode.Unauthorized || webResponse.StatusCode == kTooManyRequests)
                    {
                        throw;
                    }
                }

                if (CanContinue(ex.Status))
                {
                    throw;
                }
                // Any other failure is wrapped together with the request body.
                throw new RestServiceProviderException(ex, restData.Content);
            }
        }

        /// <summary>
        /// Loops until the action has captured a response, at most three times, each time with a
        /// new log id so request and response entries can be paired. Returns null if no response
        /// arrives. Only API3AuthorizationCancelledException is logged here, and other exceptions
        /// pass through. ServerDateTime takes the last response's server time, or null.
        /// </summary>
        protected RestResponse GetResponse()
        {
            RestResponse response = null;

            int attempts = 3;
            int attempt = 0;

            try
            {
                do
                {
                    if(attempt>=attempts)
                    {
                        break;
                    }
                    Guid logGuid = Guid.NewGuid();
                    ProcessResponseStream(
                        (httpWebResponse, responseStream) =>
                        {
                            response = new RestResponse(httpWebResponse, responseStream);
                        }, logGuid);

                    if (response != null)
                    {
                        SyncLog.AddServiceLogEntry($"Response ({logGuid}): " + response?.Content);
                    }
                    else
                    {
                        SyncLog.AddServiceLogEntry($"Have no response ({logGuid}).");
                    }
                    attempt++;
                } while (response==null);
            }
            catch (API3AuthorizationCancelledException ex)
            {
                FTM.Sync.Shared.SyncLog.AddLogEntry(ex, "Fenbera Authorization Problem");
                throw;
            }

            ServerDateTime = response?.ServerDateTime;
            return response;
        }

        public DateTime? ServerDateTime { get; protected set; }
    }
}
