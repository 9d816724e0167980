/*
 * Shared OAuth2 plumbing for token providers. It builds form-encoded bodies for password, refresh,
 * authorization-code and client-credentials grants, turns scope bit flags into scope strings,
 * prepares and sends synchronous HttpWebRequests, and maps HTTP failures to exceptions. Token
 * storage is delegated to the injected IAPI3TokenDataService, and the class also implements that
 * interface by forwarding to it. The token operations throw NotImplementedException here, so a
 * subclass must override them. The protected helpers fit together in this order: build a body with
 * a Prepare method, create the request with PrepareRequest, write the body with WriteRequestData,
 * then get the reply with SendRequest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;
using WebServiceProxies.API3.Exception;
using FTM.Sync.Shared;

namespace WebServiceProxies.API3.Authorization
{
    /// <summary>
    /// The Base implementation of IOAuthProvider that use OAuth2 techonology and manages with AccessTokens
    /// </summary>
    public class BaseOAuthProvider : IOAuthProvider, IAPI3TokenDataService
    {
        /// <summary>
        /// LoadToken, SaveToken and Logout forward to this unchanged; the constructor stores
        /// whatever it is given, null included.
        /// </summary>
        protected IAPI3TokenDataService _dataService;

        public BaseOAuthProvider(IAPI3TokenDataService dataService)
        {
            _dataService = dataService;
        }

        /// <summary>
        /// Header that PrepareRequest fills with "TokenType AccessToken".
        /// </summary>
        readonly string kHeaderName = "Authorization";
        /// <summary>
        /// Client id sent in token request bodies, produced by
        /// SharedFTMSecure.SecureUtils.UnPrivatizeSMK from a fixed string when each instance is
        /// created.
        /// </summary>
        protected string ClientId = SharedFTMSecure.SecureUtils.UnPrivatizeSMK("OFOPF9LP7yg9sdc8cZ0QX3+815EqYuh6fBnjRcaVMtPWba2Dz8nLy59k+W75INLX", false);

        /// <summary>
        /// Client secret sent alongside ClientId, produced the same way at construction.
        /// </summary>
        protected string ClientSecret = SharedFTMSecure.SecureUtils.UnPrivatizeSMK("WUdUqf/F6EGdqLpBU5U1q6Y5j/MK4yRT7xS1/4eObemt4mTXXTssV52JgEOV7OH0yKiWER0bc1MXBULHS6Kfl1NK7In2uCuAewfh0wMq4SV=", false);

        /// <summary>
        /// Overrides the Refreshes the AccessToken
        /// </summary>
        /// <param name="token">Current Token</param>
        /// <returns>New SLAP Token</returns>
        public virtual IAPI3Token RefreshToken(IAPI3Token token)
        {
            // The base version always throws; only an override can refresh a token.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Overrides the Request a new AccessToken
        /// </summary>
        /// <param name="login">Fenbera login</param>
        /// <param name="password">Fenbera password</param>
        /// <returns></returns>
        public virtual IAPI3Token ReceivingToken(string login, string password)
        {
            // The base version always throws; an override must perform the password grant.
            throw new NotImplementedException();
        }

        public virtual bool HasSubscription(IAPI3Token token)
        {
            // The base version always throws.
            throw new NotImplementedException();
        }
        /// <summary>
        /// Request subscription info by token
        /// Actually we have to do a separate requests for properly needed data
        /// </summary>
        /// <param name="token"></param>
        /// <returns>List of SubscriptionExpiryDate</returns>
        public virtual IList<IDictionary<string, string>> GetSubscriptionInfo(IAPI3Token token)
        {
            // The base version always throws; an override must return the subscription data.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Load Token from the token data service
        /// </summary>
        /// <returns></returns>
        public IAPI3Token LoadToken()
        {
            // Returns whatever the data service has stored, without checking validity.
            return _dataService.LoadToken();
        }
        /// <summary>
        /// Prepares the web request and assign it the required header
        /// </summary>
        /// <param name="url">Additional URL</param>
        /// <param name="method">GET or POST</param>
        /// <param name="contentType">content types</param>
        /// <param name="accept">accept's types</param>
        /// <param name="token">The authorization token</param>
        /// <returns>prepared and assigned with the header HTTPWebRequeset</returns>
        protected HttpWebRequest PrepareRequest(string url, string method, string contentType, string accept, IAPI3Token token = null, X509Certificate certificate = null, bool useFix100Continue = true, bool checkHTTPSCertificate = true)
        {

            // Only builds the request; any body must be written with WriteRequestData before
            // SendRequest asks for the response.
            var request = (HttpWebRequest)WebRequest.Create(new Uri(url));
            // 180000 ms is three minutes, well above the 100-second HttpWebRequest default.
            request.Timeout = 180000; //for the silly Fenbera fail
            request.Method = method;
            request.ContentType = contentType;
            request.Accept = accept;

            request.AddUserAgentHeader();

            // fenbera nginx web server has the same problem as described at
            //http://connect.microsoft.com/VisualStudio/feedback/details/373552/setting-specific-content-length-still-results-in-chunked-encoding#details
            // so below is the workaround
            if (useFix100Continue)
            {
                // With the fix on, caching is disabled and Expect100Continue is off, so the body
                // goes out with the headers instead of waiting for a 100 Continue reply.
                request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
                request.ServicePoint.Expect100Continue = false;
            }

            if (certificate != null)
            {
                request.ClientCertificates.Add(certificate);
            }

            // The header is added only when the token exists and both parts are non-empty; type
            // "Bearer" with token "x" gives "Bearer x".
            if (token != null
                && !string.IsNullOrEmpty(token.TokenType)
                && !string.IsNullOrEmpty(token.AccessToken))
            {
                request.Headers.Add(kHeaderName, token.TokenType + " " + token.AccessToken);
            }

            // HTTPS certificate validation
            if (request.RequestUri.Scheme == Uri.UriSchemeHttps
                && checkHTTPSCertificate)
            {
                // The callback is attached only for HTTPS, and only when checkHTTPSCertificate is
                // true.
                request.ServerCertificateValidationCallback += ValidateCertCallback;
            }
            // Uses the process-wide default proxy.
            request.Proxy = WebRequest.DefaultWebProxy;
            return request;
        }

        /// <summary>
        /// CertificateHelper decides; this only logs the exception and certificate text when the
        /// certificate is rejected.
        /// </summary>
        private bool ValidateCertCallback(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            System.Exception exception;
            var result = CertificateHelper.ValidateSSLCertificate(sender, certificate, chain, sslPolicyErrors, out exception);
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

        /// <summary>
        /// Prepare the data in string for The Token Request
        /// 
        /// 
        /// </summary>
        /// <param name="userName">Username too - could be email too</param>
        /// <param name="password">password is required</param>
        /// <returns>data in string for the Token Reqiest</returns>
        protected string PrepareTokenRequest(string userName, 
                                             string password, 
                                             int flagsScope)
        {
            var isEmail = userName.Contains("@") && userName.Contains(".");
            
            // Scope names are joined with "+" before encoding.
            var scope = GetScope(flagsScope, "+");

            var data = new StringBuilder();
            if( isEmail)
            {
                data.Append("service_provider=fenbera_email");
            }
            else
            {
                data.Append("service_provider=fenbera_credentials");
            }
            // Every value is URL-encoded, so the "+" between scope names is sent percent-encoded.
            // The resulting shape is service_provider, client_id, client_secret, email or
            // username, password and scope, in that order.
            data.AppendFormat("&client_id={0}", HttpUtility.UrlEncode(ClientId));
            data.AppendFormat("&client_secret={0}", HttpUtility.UrlEncode(ClientSecret));

            if (isEmail)
            {
                data.AppendFormat("&email={0}", HttpUtility.UrlEncode(userName));
            }
            else
            {
                data.AppendFormat("&username={0}", HttpUtility.UrlEncode(userName));
            }
            data.AppendFormat("&password={0}", HttpUtility.UrlEncode(password));
            data.AppendFormat("&scope={0}", HttpUtility.UrlEncode(scope));

            return data.ToString();
        }

        /// <summary>
        /// Prepare the data in string for The Refresh Token Request
        /// 
        /// </summary>
        /// <param name="responce">The Current Token as API3Token</param>
        /// <returns>data in string for the Refresh Token Reqiest</returns>
        protected string PrepareTokenRequestForRefresh(int flagsScope, API3Token responce)
        {
            // Unlike PrepareTokenRequest, values here are appended without URL encoding, so the
            // scope's "+" delimiters and the refresh token go out as they are. For example, flags
            // 0x0003 give "scope=btas.trees+btas.hints". A null responce throws when refresh_token
            // is read.
            var scope = GetScope(flagsScope, "+");

            var data = new StringBuilder();
            data.Append("grant_type=refresh_token");
            data.AppendFormat("&client_id={0}", ClientId);
            data.AppendFormat("&client_secret={0}", ClientSecret);
            data.Append(string.Format("&refresh_token={0}", responce.refresh_token));
            data.Append(string.Format("&scope={0}", scope));

            return data.ToString();
        }

        /// <summary>
        /// Refresh body for a caller-supplied client id and secret; it carries no scope parameter.
        /// </summary>
        protected string PrepareTokenRequestForRefreshOneID(API3Token responce, string clientID, string clientSecret)
        {
            var data = new StringBuilder();

            data.Append("grant_type=refresh_token");
            data.AppendFormat("&client_id={0}", clientID);
            data.AppendFormat("&client_secret={0}", clientSecret);
            data.Append(string.Format("&refresh_token={0}", responce.refresh_token));

            return data.ToString();
        }

        protected string PrepareTokenRequestWithCode(string openIDCode)
        {
            var data = new StringBuilder();

            // The code argument is placed first, verbatim, so any key names and encoding it needs
            // must already be in it.
            data.Append(openIDCode);
            data.Append("&grant_type=authorization_code");

            return data.ToString();
        }

        /// <summary>
        /// Prepare the data in string for The Client Credential Token Request
        /// </summary>
        /// <returns>data in string for the Client Credential Token Reqiest</returns>
        protected string PrepareDataRequestForSubscriptionToken(string clientID, string clientSecret)
        {
            // 24576 is 0x6000, that is bits 0x2000 and 0x4000, which GetScope turns into
            // "sox-subscriptions.service+sox-catalog.service".
            var scope = GetScope(24576, "+");
            var data = new StringBuilder();
            data.Append("grant_type=client_credentials");
            data.Append(string.Format("&scope={0}", scope));
            data.Append(string.Format("&service_provider=client_credentials"));   
            // The client credentials come from the ClientId and ClientSecret fields.
            data.AppendFormat("&client_id={0}", ClientId);
            data.AppendFormat("&client_secret={0}", ClientSecret);
            return data.ToString();
        }
        /// <summary>
        /// Sync write data to request stream of the current request
        /// </summary>
        /// <param name="request">current HTTPWebRequest</param>
        /// <param name="data">string to send by the current request</param>
        protected void WriteRequestData(ref HttpWebRequest request, string data)
        {
            // StreamWriter writes UTF-8, and disposing it closes the request stream, which must
            // happen before the response is requested. GetRequestStream throws for a GET request,
            // so only call this for methods that carry a body.
            using (var writer = new StreamWriter(request.GetRequestStream()))
            {
                writer.Write(data);
            }
        }

        /// <summary>
        /// Sync send the current request
        /// </summary>
        /// <param name="request">current HTTPWebRequest</param>
        /// <returns>The response from currect request</returns>
        protected HttpWebResponse SendRequest(HttpWebRequest request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            try
            {
                // Blocks on the GetResponseAsyncInstaller task, so failures arrive wrapped in
                // AggregateException.
                return (HttpWebResponse)request.GetResponseAsyncInstaller(cancellationToken).Result;

            }
            catch (AggregateException ae)
            {
                // Throwing from the Handle predicate ends handling and propagates that exception.
                // A 401 becomes AuthenticationException with the status description, and any other
                // HTTP error becomes API3Exception carrying the response body and status code.
                ae.Handle(x =>
                {
                    // For any other inner exception the predicate returns false, and Handle
                    // rethrows it inside a new AggregateException.
                    if (x is WebException)
                    {
                        var webResponse = ((WebException)x).Response as HttpWebResponse;
                        if (webResponse != null)
                        {
                            if (webResponse.StatusCode == HttpStatusCode.Unauthorized)
                            {
                                throw new System.Security.Authentication.AuthenticationException(webResponse.StatusDescription, x);
                            }

                            using (var reader = new StreamReader(webResponse.GetResponseStream()))
                            {
                                throw new API3Exception(reader.ReadToEnd(), webResponse.StatusCode);
                            }
                        }
                    }

                    // Other exceptions are fine
                    return false;
                });

            }

            return null;
            
        }

        /// <summary>
        /// Maps each flag bit to a scope name and joins the names with the delimiter. The low 16
        /// bits all set give "*".
        /// </summary>
        public string GetScope(int flagsScope, string delimiter = "+")
        {
            // Only the full 0xFFFF mask gives the wildcard; 0x7FFF still lists the fifteen names
            // one by one.
            if ((flagsScope & 0xFFFF) == 0xFFFF)
            {
                return "*";
            }

            // Bits 0x0001 to 0x4000 each map to one name, appended in ascending bit order; bit
            // 0x8000 and higher bits add nothing. For example, 0x0005 with "+" gives
            // "btas.trees+records.search".
            var scope = new StringBuilder();
            if ((flagsScope & 0x0001) == 0x0001)
            {
                // We are use just part of Authentication
                scope.Append("btas.trees");

            }

            if ((flagsScope & 0x0002) == 0x0002)
            {
                // The delimiter goes only between names, never before the first one.
                if (scope.Length != 0) scope.Append(delimiter);
                scope.Append("btas.hints");
            }

            if ((flagsScope & 0x0004) == 0x0004)
            {
                if (scope.Length != 0) scope.Append(delimiter);
                scope.Append("records.search");
            }

            if ((flagsScope & 0x0008) == 0x0008)
            {
                if (scope.Length != 0) scope.Append(delimiter);
                scope.Append("records.service");
            }

            if ((flagsScope & 0x0010) == 0x0010)
            {
                if (scope.Length != 0) scope.Append(delimiter);
                scope.Append("mediasvc.upload");
            }

            if ((flagsScope & 0x0020) == 0x0020)
            {
                if (scope.Length != 0) scope.Append(delimiter);
                scope.Append("mediasvc.download");
            }

            if ((flagsScope & 0x0040) == 0x0040)
            {
                if (scope.Length != 0) scope.Append(delimiter);
                scope.Append("collectioninfo.categories");
            }

            if ((flagsScope & 0x0080) == 0x0080)
            {
                if (scope.Length != 0) scope.Append(delimiter);
                scope.Append("searchformmetadata.collections");
            }

            if ((flagsScope & 0x0100) == 0x0100)
            {
                if (scope.Length != 0) scope.Append(delimiter);
                scope.Append("searchformmetadata.categories");
            }

            if ((flagsScope & 0x0200) == 0x0200)
            {
                if (scope.Length != 0) scope.Append(delimiter);
                scope.Append("btas.io");
            }

            if ((flagsScope & 0x0400) == 0x0400)
            {
                if (scope.Length != 0) scope.Append(delimiter);
                scope.Append("subauthz.service");
            }

            if ((flagsScope & 0x0800) == 0x0800)
            {
                if (scope.Length != 0) scope.Append(delimiter);
                scope.Append("collectioninfo.partnerattribution");
            }

            if ((flagsScope & 0x1000) == 0x1000)
            {
                if (scope.Length != 0) scope.Append(delimiter);
                scope.Append("openid");
            }

            if ((flagsScope & 0x2000) == 0x2000)
            {
                if (scope.Length != 0) scope.Append(delimiter);
                scope.Append("sox-subscriptions.service");
            }

            if ((flagsScope & 0x4000) == 0x4000)
            {
                if (scope.Length != 0) scope.Append(delimiter);
                scope.Append("sox-catalog.service");
            }
            // Zero, or flags with no mapped bit, yield an empty string.
            if (scope.Length == 0) return string.Empty;
            return scope.ToString();

        }

        public void SaveToken(IAPI3Token token)
        {
            // Stores the token through the data service unchanged.
            _dataService.SaveToken(token);
        }

        public virtual void Logout()
        {
            // Logout is left entirely to the data service; overrides may add provider-specific
            // steps.
            _dataService.Logout();
        }

        /// <summary>
        /// The base versions of both dialog setters do nothing, and HaveOpenIDLoginDialog reports
        /// false to match.
        /// </summary>
        public virtual void SetOpenIDLoginDialog(Func<IOpenIDLoginDialog> getLoginDialogFunc)
        {
        }

        public virtual void SetOpenIDLogoutDialog(IOpenIDLogoutDialog dialog)
        {
        }

        public virtual bool HaveOpenIDLoginDialog()
        {
            return false;
        }
    }
}
