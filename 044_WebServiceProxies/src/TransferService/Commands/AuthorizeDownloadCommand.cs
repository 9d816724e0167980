/*
 * Wraps one AuthorizeDownload request as a command. It stores the file id so the DoCallService
 * override can send it later and return the authorization to the base.
 */
using FTM.Services;
using FTM.Services.Wcf;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.TransferService.Commands
{
  public class AuthorizeDownloadCommand : CommandWithCallback<ITransferService, AuthorizationType>
  {

    private string _fileID;

    public AuthorizeDownloadCommand(ITransferService service, int timeout, string fileID, CallbackType callback)
      : base(service, timeout, callback)
    {
      _fileID = fileID;
    }

    protected override AuthorizationType DoCallService()
    {
      return Service.AuthorizeDownload(_fileID);
    }
  }
}
