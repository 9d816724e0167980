using System;
using FTM.Services;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.LocatorService
{
    /// <summary>
    /// This interface is used on the client to call the server-side LocatorService
    /// </summary>
    public interface ILocatorServiceProxy : IDisposable
    {
        /// <summary>
        /// Gets the endpoint.
        /// </summary>
        void GetEndpoint(int timeout, string id, byte[] data, CommandWithCallback<ILocatorService, EndpointType>.CallbackType callback);

        /// <summary>
        /// Gets the endpoints asynchronous.
        /// </summary>
        void GetEndpoints(int timeout, string id, byte[] data, CommandWithCallback<ILocatorService, EndpointType[]>.CallbackType callback);

        /// <summary>
        /// Refreshes the endpoint.
        /// </summary>
        void RefreshEndpoint(int timeout, string id, EndpointType endpoint, CommandWithCallback<ILocatorService, EndpointType>.CallbackType callback);
    }
}
