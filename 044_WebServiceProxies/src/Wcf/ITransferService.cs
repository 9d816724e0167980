using System.ServiceModel;

namespace FTM.Services.Wcf
{
    /// <summary>
    /// The transfer web service's contract: authorizes file uploads and downloads and finalizes
    /// an upload.
    /// </summary>
    [ServiceContract(Namespace = "urn:service.treeapp.example/Transfer")]
    public interface ITransferService
    {
        [OperationContract]
        AuthorizationType AuthorizeUpload(string destination, long fileSize);

        [OperationContract]
        EndpointType FinalizeUpload(string fileID, string mimeType, string filename, string destination);

        [OperationContract]
        AuthorizationType AuthorizeDownload(string fileID);
    }
}
