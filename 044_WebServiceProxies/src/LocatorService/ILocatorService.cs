using FTM.Services;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.LocatorService
{
    /// <summary>
    /// interface for locator service, shared between clients and servers
    /// </summary>
    public interface ILocatorService : ISupportsTimeout
    {
        /// <summary>
        /// Gets the endpoint.
        /// </summary>
        EndpointType GetEndpoint(string id, byte[] data);

        /// <summary>
        /// Gets the endpoints.
        /// </summary>
        EndpointType[] GetEndpoints(string id, byte[] data);

        /// <summary>
        /// Refreshes the endpoint.
        /// </summary>
        EndpointType RefreshEndpoint(string id, EndpointType endpoint);
    }
}
