/*
 * Wraps one GetEndpoint request as a command object. The constructor stores the id and data. The
 * DoCallService override later passes them to the service, and its result goes to the
 * CommandWithCallback base.
 */
using FTM.Services;
using FTM.Services.Wcf;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.LocatorService.Commands
{
  public class GetEndpointCommand : CommandWithCallback<ILocatorService, EndpointType>
  {

    private string _id;
    private byte[] _data;

    public GetEndpointCommand(ILocatorService service, int timeout, string id, byte[] data, CallbackType callback)
      : base(service, timeout, callback)
    {
      _id = id;
      _data = data;
    }

    protected override EndpointType DoCallService()
    {
      // The id and data are passed as stored, with no checks.
      return Service.GetEndpoint(_id, _data);
    }
  }
}
