/*
 * Wraps one RefreshEndpoint request as a command. It stores the id and the existing endpoint, and
 * the DoCallService override sends them to the service and returns the refreshed endpoint to the
 * base.
 */
using FTM.Services;
using FTM.Services.Wcf;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.LocatorService.Commands
{
  public class RefreshEndpointCommand : CommandWithCallback<ILocatorService, EndpointType>
  {

    private string _id;
    private EndpointType _endpoint;

    public RefreshEndpointCommand(ILocatorService service, int timeout, string id, EndpointType endpoint, CallbackType callback)
      : base(service, timeout, callback)
    {
      _id = id;
      // The reference is kept, not copied, so later changes to the caller's object are seen when
      // the call runs.
      _endpoint = endpoint;
    }

    protected override EndpointType DoCallService()
    {
      return Service.RefreshEndpoint(_id, _endpoint);
    }
  }
}
