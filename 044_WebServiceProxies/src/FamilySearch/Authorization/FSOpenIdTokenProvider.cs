/*
 * Obtains and refreshes OpenID tokens with the authorization code flow and a PKCE SHA-256
 * challenge. ReceivingToken creates a random code verifier and its challenge, then shows the
 * dialog supplied through SetOpenIDLoginDialog together with a URL builder. It exchanges the
 * returned code and the verifier for a token. RefreshToken posts the stored refresh token to the
 * same token endpoint. In both paths the JSON is deserialized, enriched with claims from the id
 * token and saved through the base data service, and debug mode switches both endpoints to the
 * beta host.
 */
using FTM.Shared;
using Newtonsoft.Json;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Net;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Web;
using WebServiceProxies.API3;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.API3.Exception;

namespace WebServiceProxies.FamilySearch.Authorization
{
	public class FSOpenIdTokenProvider : FsBaseOAuthProvider
	{
		/// <summary>
		/// Only SHA256 maps to a method name; UNKNOWN makes GetCode_ChallengeMethodName throw.
		/// </summary>
		public enum Code_ChallengeMethod { SHA256, UNKNOWN };
		private Func<IOpenIDLoginDialog> _getLoginDialog;
		private IOpenIDLogoutDialog _logoutDialog;
		
		/// <summary>
		/// Both fields are overwritten on every ReceivingToken call. getResponseUrl reads the
		/// challenge, so the URL is only meaningful after ReceivingToken has set it.
		/// </summary>
		private string _code_verifier;
		private string _code_challenge;

		private readonly string kAuthorizationURL = @"ident.familysearch.org";
		private readonly string kAuthorizationURLBeta = @"identbeta.familysearch.org";
		private readonly string kAuthorizationURLForOpenID = @"https://{0}/cis-web/oauth2/v3/authorization";
		/// <summary>
		/// Sent as redirect_uri both in the authorization URL and in the code exchange; OAuth
		/// requires the two values to match.
		/// </summary>
		private readonly string PreconditionStringURL = @"http://127.0.0.1:4501";

		private readonly string kContentType = @"application/x-www-form-urlencoded";
		private readonly string kAccept = @"application/json";
		private readonly string kAuthorizationURLForToken = @"https://{0}/cis-web/oauth2/v3/token";

		public FSOpenIdTokenProvider(IAPI3TokenDataService dataService)
			: base(dataService)
		{
			ClientId = SharedFTMSecure.SecureUtils.UnPrivatizeJALTALOR(@"<ENCRYPTED_FAMILYSEARCH_CLIENT_ID>");
		}

		public string GetCode_ChallengeMethodName(Code_ChallengeMethod code_ChallengeMethod)
		{
			if (code_ChallengeMethod == Code_ChallengeMethod.SHA256) return "S256";
			throw new ArgumentException("Unknown Code Challenge Method");
		}
		public override IAPI3Token ReceivingToken(string login, string password)
		{
			// Without a dialog factory no code can be obtained, so null is returned before any
			// verifier is generated.
			if (_getLoginDialog == null) return null;
			FsToken token = null;
			_code_verifier = GetCodeVerified();
			_code_challenge = GetCodeChallenge(_code_verifier);

			// The dialog gets getResponseUrl as a callback that takes a port and returns the code
			// string. An empty result skips the exchange, and null is returned.
			string openIDCode = ShowLoginDialog(getResponseUrl);
			if (!string.IsNullOrEmpty(openIDCode))
			{
				token = MakeAuthWithAccessCode(openIDCode, _code_verifier);
				if (token != null)
					SaveToken(token);
			}
			return token;
		}

		private Uri getResponseUrl(int port)
		{
			Code_ChallengeMethod code_ChallengeMethod = Code_ChallengeMethod.SHA256;
			string authorizationURL = FTM.Shared.Utils.IsUseDebugFSServer() ? kAuthorizationURLBeta : kAuthorizationURL;
			return new Uri(MakeURLWithScope(string.Format(kAuthorizationURLForOpenID, authorizationURL),
				_code_challenge, GetCode_ChallengeMethodName(code_ChallengeMethod), port) ?? string.Empty,
				UriKind.RelativeOrAbsolute);
		}

		private string GetCodeChallenge(string code_verifier)
		{
			using (SHA256 sha256 = SHA256.Create())
			{
				// Base64url encoding of the SHA-256 of the verifier's UTF-8 bytes: padding is
				// removed, '+' becomes '-' and '/' becomes '_'. The 32-byte hash encodes to 44
				// characters with one '=', so the challenge has 43 characters.
				return Convert.ToBase64String(sha256.ComputeHash(Encoding.UTF8.GetBytes(code_verifier))).TrimEnd('=').Replace('+', '-').Replace('/', '_');
			}
		}

		private string GetCodeVerified()
		{
			RandomNumberGenerator rng = RandomNumberGenerator.Create();
			// 32 random bytes encode to 44 base64 characters ending in one '='. After trimming,
			// the verifier is 43 URL-safe characters, the minimum length PKCE allows.
			byte[] bytes = new byte[32];
			rng.GetBytes(bytes);
			return Convert.ToBase64String(bytes)
				.TrimEnd('=')
				.Replace('+', '-')
				.Replace('/', '_');
		}

		private string ShowLoginDialog(Func<int, Uri> getResponseUri)
		{
			string openIDCode = string.Empty;
			if (_getLoginDialog == null) return openIDCode;
			IOpenIDLoginDialog loginDialog = _getLoginDialog();
			if (loginDialog == null) return openIDCode;
			loginDialog.SetContext(string.Empty, PreconditionStringURL, getResponseUri, true);
			return loginDialog.GetResult();
		}

		private FsToken MakeAuthWithAccessCode(string openIDCode, string code_verifier)
		{
			FsToken token = null;
			string json = string.Empty;
			string authorizationURL = FTM.Shared.Utils.IsUseDebugFSServer() ? kAuthorizationURLBeta : kAuthorizationURL;
			X509Certificate2 cert = CertificateHelper.GetCertificateFromStoreDefault();
			// token is still null here, so no Authorization header is added. The client
			// certificate and HTTPS validation come from the base PrepareRequest.
			HttpWebRequest request = PrepareRequest(string.Format(kAuthorizationURLForToken, authorizationURL), @"POST", kContentType, kAccept, token, cert, true);
			string requestData = PrepareTokenRequestWithCode(openIDCode, PreconditionStringURL, code_verifier);
			WriteRequestData(ref request, requestData);
			using (HttpWebResponse response = SendRequest(request, CancellationToken.None))
			{
				// Only 200 and 201 produce a token; any other status that reaches this point
				// leaves token null.
				if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
				{
					using (StreamReader readStream = new StreamReader(response.GetResponseStream()))
					{
						json = readStream.ReadToEnd();
					}
					token = JsonConvert.DeserializeObject<FsToken>(json);
					// Claims from the id token fill the profile fields before saving, so the
					// stored user id comes from the "sub" claim.
					UpdateTokenFromJWT(token);
					SaveToken(token);
					return token;
				}
			}
			return token;
		}

		/// <summary>
		/// Copies name, email and the "sub" claim (as user_id) from the id token. If the JWT cannot
		/// be read, the error is ignored and the fields keep their deserialized values.
		/// </summary>
		private void UpdateTokenFromJWT(FsToken token)
		{
			string jwt = token?.JWT;
			if (!string.IsNullOrEmpty(jwt))
			{
				var handler = new JwtSecurityTokenHandler();
				try
				{
					var jsonToken = handler.ReadJwtToken(jwt);
					if (jsonToken.Payload.TryGetValue("given_name", out object name))
					{
						token.user_givenName = name.ToString();
					}
					if (jsonToken.Payload.TryGetValue("family_name", out object famname))
					{
						token.user_familyName = famname.ToString();
					}
					if (jsonToken.Payload.TryGetValue("email", out object email))
					{
						token.user_email = email.ToString();
					}
					if (jsonToken.Payload.TryGetValue("sub", out object userId))
					{
						token.user_id = userId.ToString();
					}
				}
				catch
				{ }
			}
		}
		private string MakeURLWithScope(string kAuthorizationURL, string code_challenge, string code_challengeMethodName, int port)
		{
			string scope = "openid offline_access profile email country";
			// The challenge is appended without encoding because base64url uses only URL-safe
			// characters. The redirect and the space-separated scope are URL-encoded.
			return kAuthorizationURL + @"?response_type=code&client_id=" + ClientId + @"&redirect_uri=" + HttpUtility.UrlEncode(PreconditionStringURL) + @"&scope=" + HttpUtility.UrlEncode(scope) +@"&code_challenge="+ code_challenge + @"&code_challenge_method=" + code_challengeMethodName ;
		}
		public override void SetOpenIDLoginDialog(Func<IOpenIDLoginDialog> getLoginDialogFunc)
		{
			_getLoginDialog = getLoginDialogFunc;
		}

		public override bool HaveOpenIDLoginDialog()
		{
			return _getLoginDialog != null;
		}

		public override void SetOpenIDLogoutDialog(IOpenIDLogoutDialog dialog)
		{
			_logoutDialog = dialog;
		}


		/// <summary>
		/// Non-FsToken input and tokens without a refresh token are returned unchanged. Otherwise
		/// the refresh grant is posted with the same scope as the login.
		/// </summary>
		override public IAPI3Token RefreshToken(IAPI3Token itokenIn)
		{
			FsToken token = itokenIn as FsToken;
			if (token == null)
				return itokenIn; 

			if (string.IsNullOrEmpty(token.RefreshToken)) 
				return itokenIn;
			string scope = "openid offline_access profile email country";
			FsToken tokenOut = null;
			string json = string.Empty;
			string authorizationURL = FTM.Shared.Utils.IsUseDebugFSServer() ? kAuthorizationURLBeta : kAuthorizationURL;
			X509Certificate2 cert = CertificateHelper.GetCertificateFromStoreDefault();
			HttpWebRequest request = PrepareRequest(string.Format(kAuthorizationURLForToken, authorizationURL), @"POST", kContentType, kAccept, tokenOut, cert, true);
			string requestData = PrepareTokenRequestWithRefreshToken(token.refresh_token, scope);
			WriteRequestData(ref request, requestData);
			using (HttpWebResponse response = SendRequest(request, CancellationToken.None))
			{
				if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
				{
					using (StreamReader readStream = new StreamReader(response.GetResponseStream()))
					{
						json = readStream.ReadToEnd();
					}
					tokenOut = JsonConvert.DeserializeObject<FsToken>(json);
					UpdateTokenFromJWT(tokenOut);
					SaveToken(tokenOut);
					return tokenOut;
				}
			}
			return tokenOut;
		}

		override public void Logout()
		{
			base.Logout();
		}
	}
}
