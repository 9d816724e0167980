using FTM.Services;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.TransferService
{
    /// <summary>
    /// Data streaming from this service supplies the content of requested FTM project files
    /// </summary>
    public interface ITransferService : ISupportsTimeout
    {
	   /// <summary>
	   /// The stream origin (url) must be requested by the client in preparation for data layer recieving the stream content
	   /// </summary>
	   /// <param name="destination" type="String">
	   /// <para>
	   /// Identifies the type of destination for the received stream
	   /// </para>
	   /// </param>
	   /// <param name="fileSize" type="Int64">
	   /// <para>
	   /// Byte length of the file that will be streamed to the client
	   /// </para>
	   /// </param>
	   AuthorizationType AuthorizeUpload(string destination, long fileSize);

	   /// <summary>
	   /// Release the ticket acquired by the call to AuthorizeUpload (instruct service to close the stream).
	   /// This method must be called after the stream content has been consumed by the data layer.
	   /// </summary>
	   EndpointType FinalizeUpload(string fileID, string mimeType, string filename, string destination);

	   /// <summary>
	   /// Authorize a download.
	   /// </summary>
	   /// <param name="fileID" type="string">
	   /// <para>
	   /// Identifies the file content to download
	   /// </para>
	   /// </param>
	   AuthorizationType AuthorizeDownload(string fileID);
    }
}
