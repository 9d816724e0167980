/*
 * Wraps one GetEndpoints request as a command. It stores the id and data so the DoCallService
 * override can pass them to the service later and hand the endpoint array to the base.
 */
using FTM.Services;
using FTM.Services.Wcf;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.LocatorService.Commands
{
  public class GetEndpointsCommand : CommandWithCallback<ILocatorService, EndpointType[]>
  {

    private string _id;
    private byte[] _data;

    public GetEndpointsCommand(ILocatorService service, int timeout, string id, byte[] data, CallbackType callback)
      : base(service, timeout, callback)
    {
      _id = id;
      _data = data;
    }

    protected override EndpointType[] DoCallService()
    {
      // A null or empty array from the service is returned as it is.
      return Service.GetEndpoints(_id, _data);
    }
  }
}
