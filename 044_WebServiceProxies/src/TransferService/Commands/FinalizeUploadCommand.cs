/*
 * Wraps one FinalizeUpload request as a command. It stores the file id, MIME type, file name and
 * destination so the DoCallService override can send them in that order and return the resulting
 * endpoint to the base.
 */
using FTM.Services;
using FTM.Services.Wcf;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.TransferService.Commands
{
  public class FinalizeUploadCommand : CommandWithCallback<ITransferService, EndpointType>
  {

    private string _fileID;
    private string _mimeType;
    private string _filename;
    private string _destination;

    public FinalizeUploadCommand(ITransferService service, int timeout, string fileID, string mimeType, string filename, string destination, CallbackType callback)
      : base(service, timeout, callback)
    {
      _fileID = fileID;
      _mimeType = mimeType;
      _filename = filename;
      _destination = destination;
    }

    protected override EndpointType DoCallService()
    {
      // The argument order must match the service signature; the four strings could be swapped
      // without a compile error.
      return Service.FinalizeUpload(_fileID, _mimeType, _filename, _destination);
    }
  }
}
