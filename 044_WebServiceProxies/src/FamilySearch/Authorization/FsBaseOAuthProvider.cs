/*
 * Base for the token providers. It holds the token data service and the client id, builds and
 * sends HTTP token requests, and formats form-encoded bodies for the password, authorization-code
 * and refresh grants. Subclasses call PrepareRequest, then WriteRequestData with one of the body
 * builders, then SendRequest, and store results through SaveToken. Token operations that are not
 * overridden throw NotSupportedException, and the dialog hooks do nothing by default. It also
 * implements the data service interface by forwarding LoadToken, SaveToken and Logout to the
 * injected service.
 */
using FTM.Shared;
using FTM.Sync.Shared;
using Sync.BRATAVO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Web;
using WebServiceProxies.API3;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.API3.Exception;

namespace WebServiceProxies.FamilySearch.Authorization
{
	public class FsBaseOAuthProvider : IOAuthProvider, IAPI3TokenDataService
	{
		protected IAPI3TokenDataService _dataService;

		private readonly string kHeaderName = @"Authorization";
		/// <summary>
		/// Empty until a subclass constructor assigns it; all three body builders include it as
		/// client_id.
		/// </summary>
		protected string ClientId = "";
		protected string ClientSecret = "";

		public FsBaseOAuthProvider(IAPI3TokenDataService dataService)
		{
			_dataService = dataService;
		}

		virtual public IAPI3Token RefreshToken(IAPI3Token token)
		{
			throw new NotSupportedException();
		}

		virtual public IAPI3Token ReceivingToken(string login, string password)
		{
			throw new NotSupportedException();
		}

		public IAPI3Token LoadToken()
		{
			return _dataService.LoadToken();
		}

		virtual public bool HasSubscription(IAPI3Token token)
		{
			throw new NotSupportedException();
		}

		virtual public IList<IDictionary<string, string>> GetSubscriptionInfo(IAPI3Token token)
		{
			throw new NotSupportedException();
		}

		protected HttpWebRequest PrepareRequest(string url, string method, string contentType,
			string accept,
			IAPI3Token token, X509Certificate certificate,
			bool checkHTTPSCertificate = true)
		{
			HttpWebRequest request = WebRequest.Create(new Uri(url)) as HttpWebRequest;
			// 180000 ms, that is three minutes.
			request.Timeout = 180000;
			request.Method = method;
			request.ContentType = contentType;
			request.Accept = accept;
			request.AddUserAgentHeader();
			if (certificate != null)
			{
				request.ClientCertificates.Add(certificate);
			}
			// The header has the form "<type> <access token>" and is added only when both parts
			// are non-empty.
			if ((token != null) && !string.IsNullOrEmpty(token.TokenType) && !string.IsNullOrEmpty(token.AccessToken))
			{
				request.Headers.Add(kHeaderName, token.TokenType + @" " + token.AccessToken);
			}
			request.Proxy = WebRequest.DefaultWebProxy;
			// The validation callback is attached per request, and only for HTTPS URLs when
			// checking is requested.
			if (request.RequestUri?.Scheme == Uri.UriSchemeHttps && checkHTTPSCertificate)
			{
				request.ServerCertificateValidationCallback += ValidateCertCallback;
			}
			return request;
		}

		private bool ValidateCertCallback(
			object sender,
			X509Certificate certificate,
			X509Chain chain,
			System.Net.Security.SslPolicyErrors sslPolicyErrors)
		{
			System.Exception ex;
			// Failures are logged, with the exception when the helper produced one. The helper's
			// verdict is returned unchanged.
			bool result = CertificateHelper.ValidateSSLCertificate(sender, certificate, chain, sslPolicyErrors, out ex);
			if (result == false)
			{
				if (ex != null)
				{
					SyncLog.AddLogEntry(ex, "Certificate validation error");
				}
				SyncLog.AddLogEntry(@"Certificate validation error: " + (certificate == null ? @"Empty certificate" : certificate.ToString()));
			}
			return result;
		}

		protected string PrepareTokenRequest(string userName, string password)
		{
			StringBuilder requestData = new StringBuilder();
			requestData.Append(@"grant_type=password");
			requestData.AppendFormat(@"&client_id={0}", HttpUtility.UrlEncode(ClientId));
			requestData.AppendFormat(@"&username={0}", HttpUtility.UrlEncode(userName));
			requestData.AppendFormat(@"&password={0}", HttpUtility.UrlEncode(password));
			return requestData.ToString();
		}

		protected string PrepareTokenRequestWithCode(string code, string redirectURI, string code_verifier = "")
		{
			StringBuilder requestData = new StringBuilder();
			requestData.Append(@"grant_type=authorization_code");
			requestData.AppendFormat(@"&client_id={0}", HttpUtility.UrlEncode(ClientId));
			// The code argument is appended as given after '&', with no key and no encoding.
			requestData.AppendFormat(@"&{0}", code);
			requestData.AppendFormat(@"&redirect_uri={0}", HttpUtility.UrlEncode(redirectURI));
			// The verifier is sent only when supplied. It is already URL-safe, so it is not
			// encoded.
			if (!string.IsNullOrEmpty(code_verifier))
				requestData.AppendFormat(@"&code_verifier={0}", code_verifier);
			return requestData.ToString();
		}

		protected string PrepareTokenRequestWithRefreshToken(string refreshToken, string scope)
		{
			// Without a refresh token an empty body is returned instead of a partial grant.
			if (string.IsNullOrEmpty(refreshToken)) return string.Empty;
			StringBuilder requestData = new StringBuilder();
			requestData.Append(@"grant_type=refresh_token");
			requestData.AppendFormat(@"&client_id={0}", HttpUtility.UrlEncode(ClientId));
			requestData.AppendFormat(@"&refresh_token={0}", refreshToken);
			if (!string.IsNullOrEmpty(scope))
				requestData.AppendFormat(@"&scope={0}", HttpUtility.UrlEncode(scope));
			return requestData.ToString();
		}

		protected void WriteRequestData(ref HttpWebRequest request, string data)
		{
			// Disposing the writer flushes the body and closes the request stream, which has to
			// happen before the response is requested.
			using (StreamWriter writeStream = new StreamWriter(request.GetRequestStream()))
			{
				writeStream.Write(data);
			}
		}

		protected HttpWebResponse SendRequest(HttpWebRequest request, CancellationToken cancellationToken)
		{
			try
			{
				// Blocking on .Result means failures arrive wrapped in an AggregateException.
				return request.GetResponseAsyncInstaller(cancellationToken).Result as HttpWebResponse;
			}
			catch (AggregateException aggregateEx)
			{
				// A 401 response becomes an AuthenticationException, and any other HTTP error
				// response becomes an API3Exception carrying the body and the status; both throws
				// escape Handle. Exceptions without a response return false, so Handle rethrows
				// them in a new AggregateException.
				aggregateEx.Handle(x =>
				{
					if (x is WebException webException)
					{
						HttpWebResponse webResponse = webException.Response as HttpWebResponse;
						if (webResponse != null)
						{
							if (webResponse.StatusCode == HttpStatusCode.Unauthorized)
							{
								throw new AuthenticationException(webResponse.StatusDescription, x);
							}
							using (StreamReader readStream = new StreamReader(webResponse.GetResponseStream()))
							{
								throw new API3Exception(readStream.ReadToEnd(), webResponse.StatusCode);
							}
						}
					}
					return false;
				});
			}
			return null;
		}

		public void SaveToken(IAPI3Token token)
		{
			_dataService.SaveToken(token);
		}

		virtual public void Logout()
		{
			_dataService.Logout();
		}

		virtual public void SetOpenIDLoginDialog(Func<IOpenIDLoginDialog> getLoginDialogFunc)
		{

		}

		virtual public void SetOpenIDLogoutDialog(IOpenIDLogoutDialog dialog)
		{
		}

		virtual public bool HaveOpenIDLoginDialog()
		{
			return false;
		}
	}
}
