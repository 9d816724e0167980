/*
 * Signs in to and out of the website over HttpWebRequest, in matching synchronous and asynchronous
 * forms. Sign-in posts the form-encoded user name, password and return URL to the sign-in address.
 * On a 200 or 201 reply, it wraps the request's cookie container and the userId read from the JSON
 * reply in a Token. Sign-out sends a GET that carries the token's cookies. PrepareRequest builds
 * every request, and HandleException turns HTTP error replies into AuthenticationException or
 * API3Exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Cache;
using System.Net.Security;
using System.Reflection;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using FTM.Shared;
using FTM.Sync.Shared;
using TaldaTor.Shared.LocationConfiguration;
using WebServiceProxies.API3;

namespace WebServiceProxies.FenberaWebSite.Authorization
{
    public class TokenProvider
    {
        /// <summary>
        /// Loaded once by the static constructor and attached to every sign-in request; sign-out
        /// loads its certificate again on each call.
        /// </summary>
        private static readonly X509Certificate2 StoreDefaultCertificate;
        private const string AuthorizationUrl = "https://www.genealogy-site.example/account/signin";
        private const string LogoutUrl = "https://www.genealogy-site.example/account/signout?returnUrl=";
        private const string ContentType = "application/x-www-form-urlencoded";
        /// <summary>
        /// 180,000 ms, used as HttpWebRequest.Timeout for both sign-in and sign-out.
        /// </summary>
        private const int Timeout = 3 * 60 * 1000; //3 min
        private const string UserIdKey = "userId";

        /// <summary>
        /// Read from the current location set on each sign-in, so a location change takes effect on
        /// the next request.
        /// </summary>
        private Uri ReturnUrl => ((ILocationSet)LocationProvider.Current).RallaNixURL;

        static TokenProvider()
        {
            StoreDefaultCertificate = CertificateHelper.GetCertificateFromStoreDefault();
        }

        public Token ReceivingToken(string login, string password)
        {
            // A blank user name or password returns null without any network call.
            if (string.IsNullOrWhiteSpace(login) || string.IsNullOrWhiteSpace(password))
                return null;

            // No token is passed, so PrepareRequest gives the request a fresh cookie container
            // that collects the session cookies from the reply.
            var request = PrepareRequest(AuthorizationUrl, "POST", ContentType, null, StoreDefaultCertificate);

            // Example: a user name a&b becomes username=a%26b, so the ampersand cannot split the
            // form fields.
            var body = $"username={Uri.EscapeDataString(login)}&password={Uri.EscapeDataString(password)}&returnUrl={ReturnUrl}";
            WriteToRequest(request, body);

            using var response = SendRequest(request, CancellationToken.None);
            // Only 200 and 201 count as success, and other success statuses such as 204 return
            // null; error statuses arrive as exceptions from SendRequest instead.
            if (response.StatusCode != HttpStatusCode.Created && response.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }

            // The reply must be a flat JSON object of string values; a missing userId key leaves
            // UserId null but still yields a token.
            var result = JsonConvert.DeserializeObject<Dictionary<string, string>>(StreamToString(response.GetResponseStream()));
            // The token reuses the request's container, which now holds the cookies the reply set.
            var token = new Token
            {
                CookieContainer = request.CookieContainer,
                UserId = result.TryGetValue(UserIdKey, out var userid) ? userid : null
            };
            return token;
        }

        public void Logout(Token token)
        {
            // Null tokens are ignored, so no request is sent.
            if (token == null)
                return;

            var cert = CertificateHelper.GetCertificateFromStoreDefault();

            // PrepareRequest attaches the token's cookies only when the token is valid; otherwise
            // the GET goes out with an empty container.
            using var response = SendRequest(PrepareRequest(LogoutUrl, "GET", null, token, cert), CancellationToken.None);
            // On 302 or 200 only the user id is cleared; the cookie container stays on the token.
            if (response.StatusCode == HttpStatusCode.Found || response.StatusCode == HttpStatusCode.OK)
            {
                token.UserId = null;
            }
        }

        /// <summary>
        /// Writes the body with StreamWriter's default UTF-8 encoding and, unlike
        /// WriteToRequestAsync, sets no ContentLength. Disposing the writer closes the request
        /// stream, which has to happen before GetResponse.
        /// </summary>
        private static void WriteToRequest(HttpWebRequest request, string body)
        {
            using var streamWriter = new StreamWriter(request.GetRequestStream());
            streamWriter.Write(body);
        }

        /// <summary>
        /// A WebException, alone or in an AggregateException, is mapped through HandleException.
        /// Other exception types pass through unchanged.
        /// </summary>
        private static HttpWebResponse SendRequest(HttpWebRequest request, CancellationToken cancellationToken)
        {
            try
            {
                // Error statuses such as 4xx and 5xx make GetResponse throw WebException, which is
                // caught below.
                return (HttpWebResponse)request.GetResponse();
            }
            catch (AggregateException x)
            {
                // Handle calls HandleException for each inner exception. That predicate either
                // throws or returns false, and a false result makes Handle rethrow the exceptions
                // it did not handle.
                x.Handle(HandleException);
                return null;
            }
            catch (WebException x)
            {
                // HandleException throws its own exception whenever the error carries a response.
                // The rethrow runs only for errors without one, such as timeouts or
                // name-resolution failures.
                HandleException(x);
                throw;
            }
        }

        /// <summary>
        /// Same steps and results as ReceivingToken, but the body is written and the response
        /// awaited asynchronously; the reply body is still read synchronously by StreamToString.
        /// </summary>
        public async Task<Token> ReceivingTokenAsync(string login, string password)
        {
            if (string.IsNullOrWhiteSpace(login) || string.IsNullOrWhiteSpace(password))
                return null;

            var request = PrepareRequest(AuthorizationUrl, "POST", ContentType, null, StoreDefaultCertificate);

            var body = $"username={Uri.EscapeDataString(login)}&password={Uri.EscapeDataString(password)}&returnUrl={ReturnUrl}";
            // WriteToRequestAsync takes its arguments in the opposite order to WriteToRequest.
            await WriteToRequestAsync(body, request);

            using var response = await SendRequestAsync(request, CancellationToken.None);
            if (response.StatusCode != HttpStatusCode.Created && response.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }

            var result = JsonConvert.DeserializeObject<Dictionary<string, string>>(StreamToString(response.GetResponseStream()));
            var token = new Token
            {
                CookieContainer = request.CookieContainer,
                UserId = result.TryGetValue(UserIdKey, out var userid) ? userid : null
            };
            return token;
        }

        /// <summary>
        /// Mirrors Logout: a null token sends nothing, and a 302 or 200 reply clears only UserId.
        /// </summary>
        public async Task LogoutAsync(Token token)
        {
            if (token == null)
                return;

            var cert = CertificateHelper.GetCertificateFromStoreDefault();

            using var response = await SendRequestAsync(PrepareRequest(LogoutUrl, "GET", null, token, cert), CancellationToken.None);
            if (response.StatusCode == HttpStatusCode.Found || response.StatusCode == HttpStatusCode.OK)
            {
                token.UserId = null;
            }
        }

        private static async Task WriteToRequestAsync(string body, HttpWebRequest request)
        {
            // Encoding.ASCII replaces any non-ASCII character with '?'; the percent-escaped user
            // name and password are already ASCII.
            var buffer = System.Text.Encoding.ASCII.GetBytes(body);
            // ContentLength must be set before the request stream is opened.
            request.ContentLength = buffer.Length;
            using var requestStream = await request.GetRequestStreamAsync();
            requestStream.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Same exception mapping as SendRequest; the token is passed on to GetResponseAsync, but
        /// both callers pass CancellationToken.None.
        /// </summary>
        private static async Task<HttpWebResponse> SendRequestAsync(HttpWebRequest request, CancellationToken cancellationToken)
        {
            try
            {
                return await request.GetResponseAsync(cancellationToken);
            }
            catch (AggregateException x)
            {
                x.Handle(HandleException);
                return null;
            }
            catch (WebException x)
            {
                HandleException(x);
                throw;
            }
        }

        private static Task<string> StreamToStringAsync(Stream stream)
        {
            try
            {
                if (stream == null)
                {
                    return Task.FromResult((string)null);
                }

                using var streamReader = new StreamReader(stream);
                return streamReader.ReadToEndAsync();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Predicate for AggregateException.Handle. A 401 becomes AuthenticationException, and any
        /// other status becomes API3Exception carrying the response body and status code; the
        /// error response is disposed either way. An exception without an HTTP response returns
        /// false, so Handle rethrows it.
        /// </summary>
        private static bool HandleException(Exception x)
        {
            using var httpWebResponse = (HttpWebResponse)(x as WebException)?.Response;
            if (httpWebResponse == null)
            {
                return false;
            }

            if (httpWebResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new AuthenticationException(httpWebResponse.StatusDescription, x);
            }

            // The error body is read here, before the using declaration disposes the response.
            throw new API3.Exception.API3Exception(StreamToString(httpWebResponse.GetResponseStream()), httpWebResponse.StatusCode);
        }

        /// <summary>
        /// Reads the whole stream with StreamReader's default UTF-8 handling and disposes it; a
        /// null stream gives null.
        /// </summary>
        private static string StreamToString(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }

            using var streamReader = new StreamReader(stream);
            return streamReader.ReadToEnd();
        }

        /// <summary>
        /// Builds every request the class sends. At all four call sites useFix100Continue and
        /// checkHttpsCertificate keep their default of true. So each request skips caching, turns
        /// off Expect: 100-continue and checks HTTPS certificates through ValidateCertCallback.
        /// </summary>
        private static HttpWebRequest PrepareRequest(string url,
            string method,
            string contentType,
            Token token = null,
            X509Certificate certificate = null,
            bool useFix100Continue = true,
            bool checkHttpsCertificate = true)
        {
            var request = (HttpWebRequest)WebRequest.Create(new Uri(url));
            request.Timeout = Timeout;
            request.Method = method;
            if (contentType != null)
            {
                request.ContentType = contentType;
            }

            if (useFix100Continue)
            {
                request.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
                // ServicePoint is shared by requests to the same host, so this setting also
                // applies to other requests there.
                request.ServicePoint.Expect100Continue = false;
            }

            if (certificate != null)
            {
                request.ClientCertificates.Add(certificate);
            }

            // A valid token lends its own container, so cookies from the reply are added to the
            // token; any other case starts with an empty container.
            if (token?.IsValid == true)
            {
                request.CookieContainer = token.CookieContainer;
                BugFix_CookieDomain(request.CookieContainer);
            }
            else
            {
                request.CookieContainer = new CookieContainer();
            }

            if (request.RequestUri?.Scheme == Uri.UriSchemeHttps && checkHttpsCertificate)
            {
                // The handler is added to this request only; a false result from it fails the TLS
                // handshake, and the request throws WebException.
                request.ServerCertificateValidationCallback += ValidateCertCallback;
            }

            request.AddUserAgentHeader();
            return request;
        }

        /// <summary>
        /// Uses reflection to read CookieContainer's private m_domainTable. For every domain key
        /// that starts with a dot, it also stores the same entry under the key without the dot.
        /// Example: an entry under ".example.org" becomes reachable as "example.org" too. If the
        /// field does not exist on the running framework, InvokeMember throws.
        /// </summary>
        private static void BugFix_CookieDomain(CookieContainer cookieContainer)
        {
            var table = (Hashtable)typeof(CookieContainer).InvokeMember("m_domainTable",
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField,
                null,
                cookieContainer,
                new object[] { });
            // The keys are copied first because adding to the Hashtable while enumerating its Keys
            // would throw InvalidOperationException.
            var keys = new List<object>(table.Keys.Cast<object>());
            foreach (string key in keys)
            {
                if (key[0] == '.')
                {
                    var newKey = key.Remove(0, 1);
                    // The assignment overwrites any entry already stored under the undotted key.
                    table[newKey] = table[key];
                }
            }
        }

        /// <summary>
        /// Returns CertificateHelper's verdict unchanged. On failure it writes the detailed error,
        /// when there is one, and then the certificate description to the sync log.
        /// </summary>
        private static bool ValidateCertCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            var isValid = CertificateHelper.ValidateSSLCertificate(sender, certificate, chain, sslPolicyErrors, out var error);
            if (!isValid)
            {
                if (error != null)
                {
                    SyncLog.AddLogEntry(error, "Certificate validation error", (FtmSyncState)null);
                }

                SyncLog.AddLogEntry("Certificate validation error: " + (certificate?.ToString() ?? "Empty certificate"), (FtmSyncState)null);
            }

            return isValid;
        }
    }
}
