/*
 * Obtains a token with the password grant. ReceivingToken posts the login and password as a form
 * body to the token endpoint, using the beta host in debug mode, then deserializes and saves the
 * result. RefreshToken returns its input unchanged, so this provider never renews a token through
 * the server.
 */
using FTM.Shared;
using Newtonsoft.Json;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using WebServiceProxies.API3;
using WebServiceProxies.API3.Authorization;

namespace WebServiceProxies.FamilySearch.Authorization
{
	public class FsTokenProvider : FsBaseOAuthProvider
	{
		private readonly string kAuthorizationURL = @"https://ident.familysearch.org/cis-web/oauth2/v3/token";
		private readonly string kAuthorizationURLBeta = @"https://identbeta.familysearch.org/cis-web/oauth2/v3/token";
		private readonly string kContentType = @"application/x-www-form-urlencoded";
		private readonly string kAccept = @"application/json";

		public FsTokenProvider(IAPI3TokenDataService dataService)
			:base(dataService)
		{
			ClientId = SharedFTMSecure.SecureUtils.UnPrivatizeJALTALOR(@"<ENCRYPTED_FAMILYSEARCH_CLIENT_ID>");
		}
		override public IAPI3Token RefreshToken(IAPI3Token token)
		{
			return token;
		}

		override public IAPI3Token ReceivingToken(string login, string password)
		{
			// Blank or whitespace credentials return null without sending a request.
			if (string.IsNullOrWhiteSpace(login) || string.IsNullOrWhiteSpace(password))
			{
				return null;
			}
			string json = string.Empty;
			FsToken apiToken = null;
			X509Certificate2 cert = CertificateHelper.GetCertificateFromStoreDefault();
			HttpWebRequest request = PrepareRequest(
				FTM.Shared.Utils.IsUseDebugFSServer() ? kAuthorizationURLBeta : kAuthorizationURL,
				@"POST",kContentType, kAccept,		apiToken, cert, true);
			string requestData = PrepareTokenRequest(login, password);
			WriteRequestData(ref request, requestData);
			using (HttpWebResponse response = SendRequest(request, CancellationToken.None))
			{
				// No claims are read from an id token here, so the saved token keeps only the
				// fields present in the response JSON.
				if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
				{
					using (StreamReader readStream = new StreamReader(response.GetResponseStream()))
					{
						json = readStream.ReadToEnd();
					}
					apiToken = JsonConvert.DeserializeObject<FsToken>(json);
					SaveToken(apiToken);
					return apiToken;
				}
			}
			return apiToken;
		}
	}
}
