/*
 * Base for FamilySearch requests sent with HttpWebRequest. A subclass implements
 * SendRequestWithException to refresh credentials and build its request. It then calls the
 * protected SendRequest or SendRequestWithHeaders, which add the bearer token and client
 * certificate and send the request. The public SendRequest wraps that call and turns errors into
 * results: an Unauthorized reply triggers a token refresh or a fresh login and one retry, and a
 * 429 reply waits and resends. Other HTTP errors come back as a RestResponse, and failures without
 * a response give null.
 */
using Sync.BRATAVO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using WebServiceProxies.API3;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.API3.Exception;

namespace WebServiceProxies.FamilySearch.ServiceProvider
{
    public abstract class BaseServiceProvider
    {
        private readonly string _headerName = "Authorization";

        /// <summary>
        /// Upper bound, in seconds, on how long a 429 reply can make the request wait.
        /// </summary>
        private const int MaxRetryAfter = 60;
        protected readonly int MaxAttempts = 1;
        /// <summary>
        /// Shared by the retry paths in SendRequest and only ever incremented, so with MaxAttempts
        /// at 1 the instance retries once in total for auth and general failures.
        /// </summary>
        protected int NumberOfAttempts = 0;

        /// <summary>
        /// Loaded once for the process by the static initializer and attached to every request when
        /// not null.
        /// </summary>
        protected static X509Certificate2 StoreDefaultCertificate = CertificateHelper.GetCertificateFromStoreDefault();

        protected SecurityContext SecurityContext;

        public virtual RestResponse SendRequest(Uri redirectedURI = null, bool useRelogin = false)
        {
            try
            {
                return SendRequestWithException(redirectedURI, useRelogin);
            }
            catch (WebException ex)
            {
                // A WebException with no HTTP response, such as a connection failure, ends with
                // null.
                HttpWebResponse httpResponse = ex.Response as HttpWebResponse;
                if (httpResponse == null)
                {
                    return null;
                }
                if (httpResponse.StatusCode == HttpStatusCode.Unauthorized)
                {
                    if (SecurityContext?.UserName != null)
                    {
                        // A known user name means the token can be refreshed. The retry goes to
                        // the URI the failed response came from, so a redirected request resumes
                        // at its final address.
                        if (FamilySearchSecurity.RefreshAuthToken(SecurityContext.UserName))
                        {
                            if (NumberOfAttempts < MaxAttempts)
                            {
                                ++NumberOfAttempts;

                                Uri redirected = httpResponse.ResponseUri;
                                httpResponse.Close();
                                return SendRequest(redirected, useRelogin);
                            }
                        }
                    }
                    else
                    {
                        // With no user name, the session is dropped and a full login is tried
                        // before one retry at the original address.
                        FamilySearchSecurity.Logout();
                        if(FamilySearchSecurity.Login() && NumberOfAttempts < MaxAttempts)
                        {
                            ++NumberOfAttempts;                            
                            return SendRequest(null, useRelogin);
                        }
                    }
                        
                }
                // Example: Retry-After "120" is capped to 60 and the thread sleeps 60000 ms before
                // resending; this path does not count attempts.
                if (((HttpStatusCode)429) == httpResponse.StatusCode)
                {
                    int retryAfter;
                    // A missing or non-numeric Retry-After returns the 429 as a response instead
                    // of waiting.
                    if (!int.TryParse(httpResponse.Headers["Retry-After"], out retryAfter))
                    {
                        var r = new RestResponse(httpResponse);
                        httpResponse.Close();
                        return r;
                    }
                    if (retryAfter > MaxRetryAfter)
                    {
                        retryAfter = MaxRetryAfter;
                    }
                    Thread.Sleep(retryAfter * 1000); // converting into millisec
                    httpResponse.Close();
                    return SendRequest(null, useRelogin);
                }

                // Every other HTTP error status is handed back as a response so the caller can
                // inspect it.
                RestResponse response = new RestResponse(httpResponse);
                httpResponse.Close();

                return response;
            }
            catch(API3AuthorizationCancelledException)
            {
                return null;
            }
            catch (System.Exception)
            {
                if (NumberOfAttempts < MaxAttempts)
                {
                    ++NumberOfAttempts;
                    return SendRequest(null, useRelogin);
                }

                return null;
            }
        }

        protected abstract RestResponse SendRequestWithException(Uri redirectedURI = null, bool useRelogin = false);

        /// <summary>
        /// Reloads credentials into SecurityContext. Invalid credentials with a user name are
        /// updated through FamilySearchSecurity, but when ignoreIfDefault is set and they equal the
        /// defaults, the login counts as cancelled. Invalid credentials without a user name, or a
        /// failed update, throw a token exception.
        /// </summary>
        protected void UpdateSecurityCredentials(bool ignoreIfDefault = false, bool useRelogin = false)
        {
            bool updateIsSuccessful = true;
            SecurityContext = FamilySearchSecurity.GetCredentials();
            if (!SecurityContext.IsValid && SecurityContext.UserName != null)
            {
                if (ignoreIfDefault && SecurityContext.Equals(FamilySearchSecurity.DefaultCredentials))
                {
                    throw new API3AuthorizationCancelledException("Login user cancelled");
                }
                updateIsSuccessful = FamilySearchSecurity.UpdateCredentials(SecurityContext.UserName, useRelogin);

                SecurityContext = FamilySearchSecurity.GetCredentials();
            }
            else if (!SecurityContext.IsValid)
            {
                updateIsSuccessful = false;
            }
            if (!updateIsSuccessful)
            {
                throw new API3AuthorizationTokenException("Authorization token");
            }
        }

        protected RestResponse SendRequest(IRestRequest restRequest, IRestData restData)
        {
            // SecurityContext must already be set, as each shown subclass does by calling
            // UpdateSecurityCredentials first; it is refreshed again only if invalid.
            if (!SecurityContext.IsValid)
            {
                UpdateSecurityCredentials();
            }
            HttpWebRequest httpWebRequest = PrepareRequest(restRequest, SecurityContext.AuthToken,
                StoreDefaultCertificate);

            return SendRequest(httpWebRequest, restRequest, restData);
        }

        protected RestResponse SendRequestWithHeaders(IRestRequest restRequest, IRestData restData,IEnumerable<KeyValuePair<string, string>> headers = null)
        {
            if (!SecurityContext.IsValid)
            {
                UpdateSecurityCredentials();
            }
            HttpWebRequest httpWebRequest = PrepareRequest(restRequest, SecurityContext.AuthToken, StoreDefaultCertificate);
            headers = headers ?? new List<KeyValuePair<string, string>>();
            foreach (var header in headers)
            {
                httpWebRequest.Headers.Add(header.Key, header.Value);
            }

            return SendRequest(httpWebRequest, restRequest, restData);
        }

        private HttpWebRequest PrepareRequest(IRestRequest restRequest, IAPI3Token token, X509Certificate certificate)
        {
            HttpWebRequest httpWebRequest =
                (HttpWebRequest) WebRequest.Create(new Uri(!string.IsNullOrEmpty(restRequest.RedirectedURL)
                    ? restRequest.RedirectedURL
                    : restRequest.EndPoint));
            httpWebRequest.Timeout = restRequest.Timeout;
            httpWebRequest.Method = restRequest.Method;
            httpWebRequest.ContentType = restRequest.ContentType;
            httpWebRequest.Accept = restRequest.Accept;
            httpWebRequest.AddUserAgentHeader();
            if (restRequest.NeedAcceptLanguage)
            {
                httpWebRequest.AddAcceptLanguageHeader();
            }
            if (certificate != null)
            {
                httpWebRequest.ClientCertificates.Add(certificate);
            }
            if (!string.IsNullOrEmpty(token?.AccessToken))
            {
                httpWebRequest.Headers.Add(_headerName, "Bearer " + token.AccessToken);
            }
            httpWebRequest.Proxy = WebRequest.DefaultWebProxy;
            return httpWebRequest;
        }

        protected RestResponse SendRequest(HttpWebRequest httpWebRequest, IRestRequest restRequest, IRestData restData)
        {
            if (restData.HasValue)
            {
                var postData = restData.GetBytes();
                // ContentLength has to be set before the request stream is opened; requests
                // without data send no body.
                httpWebRequest.ContentLength = postData.Length;

                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(postData, 0, postData.Length);
                }
            }

            // GetResponse throws WebException for error statuses, which is what the public
            // SendRequest catches and sorts.
            using (var webResponse = (HttpWebResponse)httpWebRequest.GetResponse())
            {
                return new RestResponse(webResponse);
            }            
        }

    }
}
