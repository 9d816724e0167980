/*
 * Forwards each transfer call to the remote WCF transfer service, opening a fresh proxy per call
 * through ServiceFactory with the inherited Timeout. Every method first establishes credentials
 * and requires a logged-in user, then makes the remote call and closes the channel. If anything
 * throws, a faulted channel is aborted and the original exception is rethrown to the caller.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Security;

using Microsoft.Practices.SmartClient.Library;

using FTM.Services;
using FTM.Services.Wcf;
using FTM.Shared;

namespace WebServiceProxies.TransferService
{
	public class ClientTransferService : ClientService, ITransferService, FTM.Services.Wcf.ITransferService {
		public ClientTransferService() {
		}

		#region ITransferService Members

		public AuthorizationType AuthorizeUpload(string destination, long fileSize) {
			FTM.Services.Wcf.ITransferService proxy = null;
			AuthorizationType authz = null;
			try {
				// Upload and finalize pass true as the first argument, while download passes
				// false. The "INSTRUMENTATION" destination may proceed without a login.
				FTMSecurity.EstablishCredentials(true, false);
				if (!FTMSecurity.IsLoggedIn && destination != "INSTRUMENTATION") {
					throw new SecurityAccessDeniedException();
				}
				proxy = ServiceFactory.CreateTransferService(Timeout);
				authz = proxy.AuthorizeUpload(destination, fileSize);
				((IClientChannel)proxy).Close();
			} catch (Exception) {
				// A faulted WCF channel cannot be closed normally, so it is aborted to release it.
				// The bare throw keeps the original exception and its stack trace.
				if (proxy != null && ((IClientChannel)proxy).State == CommunicationState.Faulted) {
					((IClientChannel)proxy).Abort();
				}
				throw;
			}
			return authz;
		}

		public AuthorizationType AuthorizeDownload(string fileID) {
			FTM.Services.Wcf.ITransferService proxy = null;
			AuthorizationType authz = null;
			try {
				FTMSecurity.EstablishCredentials(false, false);
				// Unlike the upload paths, download has no destination exemption, so it always
				// requires a login.
				if (!FTMSecurity.IsLoggedIn) {
					throw new SecurityAccessDeniedException();
				}
				proxy = ServiceFactory.CreateTransferService(Timeout);
				authz = proxy.AuthorizeDownload(fileID);
				((IClientChannel)proxy).Close();
			} catch {
				if (proxy != null && ((IClientChannel)proxy).State == CommunicationState.Faulted) {
					((IClientChannel)proxy).Abort();
				}
				throw;
			}
			return authz;
		}

		public EndpointType FinalizeUpload(string fileID, string mimeType, string filename, string destination) {
			FTM.Services.Wcf.ITransferService proxy = null;
			EndpointType endpoint = null;
			try {
				FTMSecurity.EstablishCredentials(true, false);
				if (!FTMSecurity.IsLoggedIn && destination != "INSTRUMENTATION") {
					throw new SecurityAccessDeniedException();
				}
				proxy = ServiceFactory.CreateTransferService(Timeout);
				endpoint = proxy.FinalizeUpload(fileID, mimeType, filename, destination);
				((IClientChannel)proxy).Close();
			} catch {
				if (proxy != null && ((IClientChannel)proxy).State == CommunicationState.Faulted) {
					((IClientChannel)proxy).Abort();
				}
				throw;
			}
			return endpoint;
		}
		#endregion
	}
}
