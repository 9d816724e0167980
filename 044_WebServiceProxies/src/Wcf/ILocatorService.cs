using System.ServiceModel;

namespace FTM.Services.Wcf
{
    /// <summary>
    /// The locator web service's contract: where each online service (by ID) is found.
    /// </summary>
    [ServiceContract(Namespace = "urn:service.treeapp.example")]
    public interface ILocatorService
    {
        [OperationContract]
        EndpointType GetEndpoint(string id, byte[] data);

        [OperationContract]
        EndpointType[] GetEndpoints(string id, byte[] data);

        [OperationContract]
        EndpointType RefreshEndpoint(string id, EndpointType endpoint);
    }
}
