using System;
using FTM.Services;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.TransferService
{
    /// <summary>
    /// Proxy for the async authorization service.
    /// </summary>
    public interface ITransferServiceProxy : IDisposable
    {
	   /// <summary>
	   /// Uploads require video/record client streaming authorization
	   /// </summary>
	   /// <param name="timeout" type="Int32">
	   /// <para>
	   /// The duration in seconds to wait for a timeout - see SearchService.Timeout.Seconds
	   /// </para>
	   /// </param>
	   /// <param name="fileSize" type="Int64">
	   /// <para>
	   /// In bytes of streamed file
	   /// </para>
	   /// </param>
	   /// <param name="callback" type="System.Action">
	   /// <para>
	   /// Service reply about the status of the request
	   /// </para>
	   /// </param>
	   void AuthorizeUpload(int timeout, string destination, long fileSize, CommandWithCallback<ITransferService, AuthorizationType>.CallbackType callback);

	   /// <summary>
	   /// The transfer service must recieve notification that the destination has recieved the streamed content
	   /// </summary>
	   /// <param name="timeout" type="Int32">
	   /// <para>
	   /// The duration in seconds to wait for a timeout - see SearchService.Timeout.Seconds
	   /// </para>
	   /// </param>
	   /// <param name="callback" type="System.Action">
	   /// <para>
	   /// Service reply about the status of the request
	   /// </para>
	   /// </param>
	   void FinalizeUpload(int timeout, string fileID, string mimeType, string filename, string destination, CommandWithCallback<ITransferService, EndpointType>.CallbackType callback);

	   /// <summary>
	   /// Callback form of ITransferService.AuthorizeDownload, and the callback receives the
	   /// AuthorizationType. Unlike an upload, it needs only the file ID, with no size or
	   /// destination. The timeout is in seconds, as for the other methods here.
	   /// </summary>
	   void AuthorizeDownload(int timeout, string fileID, CommandWithCallback<ITransferService, AuthorizationType>.CallbackType callback);
    }
}
