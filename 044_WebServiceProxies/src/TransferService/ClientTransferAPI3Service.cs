/*
 * Authorizes media uploads and downloads locally, by checking the scope string of the current
 * credentials' auth token, and never contacts a transfer service. On success each method returns
 * an authorization whose endpoint is a fixed location with the matching HTTP method, and whose
 * API3 field is set to an empty string. On failure it throws SecurityAccessDeniedException.
 * FinalizeUpload does nothing and returns an empty EndpointType.
 */
using System;

using System.ServiceModel;
using System.ServiceModel.Security;

using FTM.Services;
using FTM.Services.Wcf;
using FTM.Shared;

namespace WebServiceProxies.TransferService
{
	public class ClientTransferAPI3Service : ClientService, ITransferService, FTM.Services.Wcf.ITransferService {
		public ClientTransferAPI3Service() {
		}

		public AuthorizationType AuthorizeUpload(string destination, long fileSize) {
			// The purpose of this if clause is to check for permission to upload media
			bool homesiteUploadAuthorized = false;
			// Only the "MEDIA" destination can pass. Any other destination leaves the flag false
			// and is denied, even when the token carries the upload scope.
			if (destination == "MEDIA") {
				FTMSecurityContext user = FTMSecurity.GetCredentials();
				if (user != null && user.AuthToken != null) {
					// The scope is lower-cased and then tested as a substring. A scope such as
					// "MediaSvc.Upload other" therefore passes.
					homesiteUploadAuthorized = user.AuthToken.TokenScope.ToLowerInvariant().Contains("mediasvc.upload");
				}
			}
			if (!homesiteUploadAuthorized) {
				throw new SecurityAccessDeniedException("mediasvc.upload access denied");
			}
			Types.AuthorizationAPI3Type auth = new Types.AuthorizationAPI3Type();
			auth.Endpoint = new FTM.Services.EndpointType();
			auth.Endpoint.Location = Utils.Fenbera_API_URL + "/mediaupload/stream/namespaces/1093";
			auth.Endpoint.Method = FTM.Services.EndpointTypeMethod.POST;
			auth.API3 = "";
			return auth;
		}

		/// <summary>
		/// The decision rests only on the token scope containing "mediasvc.download". The fileID
		/// argument plays no part in the check or in the returned endpoint.
		/// </summary>
		public AuthorizationType AuthorizeDownload(string fileID) {
			bool homesiteBlobAccessAuthorized = false;
			FTMSecurityContext user = FTMSecurity.GetCredentials();
			if(user != null && user.AuthToken != null) {
				homesiteBlobAccessAuthorized = user.AuthToken.TokenScope.ToLowerInvariant().Contains("mediasvc.download");
			}
			if (!homesiteBlobAccessAuthorized) {
				throw new SecurityAccessDeniedException("mediasvc.download access denied");
			}
			Types.AuthorizationAPI3Type auth = new Types.AuthorizationAPI3Type();
			auth.Endpoint = new FTM.Services.EndpointType();
			auth.Endpoint.Location = @"https://gateway.example/mediaservice/image/namespaces/1093/media/";
			auth.Endpoint.Method = FTM.Services.EndpointTypeMethod.GET;
			auth.API3 = "";
			return auth;
		}

		public EndpointType FinalizeUpload(string fileID, string mimeType, string filename, string destination) {
			return new EndpointType(); // this is a no-op in API3
		}
	}
}
