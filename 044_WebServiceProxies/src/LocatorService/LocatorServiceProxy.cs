/*
 * Asynchronous front end for the locator service. Each method packs its arguments and the caller's
 * callback into a command and adds it to Queue, then returns without waiting for the result. The
 * parameterless constructor supplies a ClientLocatorService, so queued commands end up making the
 * WCF calls. The other constructor accepts any ILocatorService.
 */
using System;
using System.ServiceModel;
using FTM.Shared;
using FTM.Services;
using FTM.Services.Wcf;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using InstallerLib;

using WebServiceProxies.LocatorService.Commands;

namespace WebServiceProxies.LocatorService
{
  public class LocatorServiceProxy : ServiceProxy<ILocatorService>, ILocatorServiceProxy, IDisposable
  {

    #region Constructors

    public LocatorServiceProxy()
      : this(new ClientLocatorService())
    {
    }

    public LocatorServiceProxy(ILocatorService service)
      : base(service)
    {
    }

    #endregion

    #region Members

    #region Commands

    /// <summary>
    /// No exception from building or queuing the command is caught here, so it reaches the caller
    /// and the callback is not called.
    /// </summary>
    public void GetEndpoint(int timeout, string id, byte[] data, CommandWithCallback<ILocatorService, EndpointType>.CallbackType callback)
    {
        Queue.Add(new GetEndpointCommand(Service, timeout, id, data, callback));
    }

    public void GetEndpoints(int timeout, string id, byte[] data, CommandWithCallback<ILocatorService, EndpointType[]>.CallbackType callback)
    {
        Queue.Add(new GetEndpointsCommand(Service, timeout, id, data, callback));
    }

    public void RefreshEndpoint(int timeout, string id, EndpointType endpoint, CommandWithCallback<ILocatorService, EndpointType>.CallbackType callback)
    {
        // The timeout travels with the command, separately from the Timeout of the service.
        Queue.Add(new RefreshEndpointCommand(Service, timeout, id, endpoint, callback));
    }

    #endregion

    #endregion

  }

}
