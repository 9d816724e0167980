/*
 * Queues transfer requests as commands against a wrapped ITransferService, which defaults to
 * ClientTransferAPI3Service. Each method adds a command carrying the service, timeout, arguments
 * and callback to the inherited Queue. Results reach the caller only through that callback.
 */
using System.Windows.Forms;
using System.Web;

using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Messaging;
using Microsoft.Practices.SmartClient.Library.Commands;

using FTM.Services;
using FTM.Services.Wcf;
using FTM.Shared;

namespace WebServiceProxies.TransferService
{
	public class TransferAPI3ServiceProxy : ServiceProxy<ITransferService>, ITransferServiceProxy {

		public TransferAPI3ServiceProxy() : this( new WebServiceProxies.TransferService.ClientTransferAPI3Service()) {
		}

		public TransferAPI3ServiceProxy(ITransferService service) : base(service) {
		}

		public void AuthorizeUpload(int timeout, string destination, long fileSize, CommandWithCallback<ITransferService, AuthorizationType>.CallbackType callback)
		{
			try
			{
				this.Queue.Add(new WebServiceProxies.TransferService.Commands.AuthorizeUploadCommand(this.Service, timeout, destination, fileSize, callback));
			}
			catch
			{
				// If queuing throws, the callback is invoked at once with false and null. The
				// caller therefore still receives an answer.
				callback.Invoke(false, null);
			}
		}

		public void FinalizeUpload(int timeout, string fileID, string mimeType, string filename, string destination, CommandWithCallback<ITransferService, EndpointType>.CallbackType callback)
		{
			try
			{
				this.Queue.Add(new WebServiceProxies.TransferService.Commands.FinalizeUploadCommand(this.Service, timeout, fileID, mimeType, filename, destination , callback));
			}
			catch
			{
				callback.Invoke(false, null);
			}
		}

		public void AuthorizeDownload(int timeout, string fileID, CommandWithCallback<ITransferService, AuthorizationType>.CallbackType callback)
		{
			try
			{
				this.Queue.Add(new WebServiceProxies.TransferService.Commands.AuthorizeDownloadCommand(this.Service, timeout, fileID, callback));
			}
			catch
			{
				callback.Invoke(false, null);
			}
		}
	}
}
