/*
 * Asynchronous front end for the transfer service. Each method wraps its arguments and callback in
 * a command and adds it to Queue. If creating or queuing the command throws, the callback is
 * called at once with false and a null result, instead of the exception reaching the caller. The
 * parameterless constructor uses a ClientTransferService.
 */
using System;
using FTM.Services;
using FTM.Services.Wcf;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using InstallerLib;

using WebServiceProxies.TransferService.Commands;

namespace WebServiceProxies.TransferService
{
  public class TransferServiceProxy : ServiceProxy<ITransferService>, ITransferServiceProxy, IDisposable
  {

    #region Constructors

    public TransferServiceProxy()
      : this(new ClientTransferService())
    {
    }

    public TransferServiceProxy(ITransferService service)
      : base(service)
    {
    }

    #endregion

    #region Members

    #region Commands

    public void AuthorizeUpload(int timeout, string destination, long fileSize, CommandWithCallback<ITransferService, AuthorizationType>.CallbackType callback)
    {
      try
      {
        Queue.Add(new AuthorizeUploadCommand(Service, timeout, destination, fileSize, callback));
      }
      catch
      {
        // Runs on the caller's thread before AuthorizeUpload returns, unlike a callback from a
        // queued command. The exception itself is dropped.
        callback(false, null);
      }
    }

    public void FinalizeUpload(int timeout, string fileID, string mimeType, string filename, string destination, CommandWithCallback<ITransferService, EndpointType>.CallbackType callback)
    {
      try
      {
        Queue.Add(new FinalizeUploadCommand(Service, timeout, fileID, mimeType, filename, destination, callback));
      }
      catch
      {
        // The same fallback as AuthorizeUpload, with a null endpoint as the result.
        callback(false, null);
      }
    }

    public void AuthorizeDownload(int timeout, string fileID, CommandWithCallback<ITransferService, AuthorizationType>.CallbackType callback)
    {
      try
      {
        Queue.Add(new AuthorizeDownloadCommand(Service, timeout, fileID, callback));
      }
      catch
      {
        // The same fallback, with a null authorization as the result.
        callback(false, null);
      }
    }

    #endregion

    #endregion

  }

}
