/*
 * Wraps one AuthorizeUpload request as a command. It stores the destination and file size so the
 * DoCallService override can send them later and return the resulting authorization to the base.
 */
using FTM.Services;
using FTM.Services.Wcf;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.TransferService.Commands
{
  public class AuthorizeUploadCommand : CommandWithCallback<ITransferService, AuthorizationType>
  {

    private string _destination;
    /// <summary>
    /// A long, so sizes above the 32-bit range pass through unchanged.
    /// </summary>
    private long _fileSize;

    public AuthorizeUploadCommand(ITransferService service, int timeout, string destination, long fileSize, CallbackType callback)
      : base(service, timeout, callback)
    {
      _destination = destination;
      _fileSize = fileSize;
    }

    protected override AuthorizationType DoCallService()
    {
      return Service.AuthorizeUpload(_destination, _fileSize);
    }
  }
}
