/*
 * Wraps one hint lookup on the search service as a command that stores the request when built and
 * sends it when DoCallService runs.
 */
using Microsoft.Practices.SmartClient.Library.Commands;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.SearchService.Commands
{

    public class GetHintCommand : CommandWithCallback<ISearchService, GetHintsResponse>
    {
        private GetHintsRequest _request;

        public GetHintCommand(
            ISearchService service,
            int timeout,
            GetHintsRequest request,
            CallbackType callback)
            : base(service, timeout, callback)
        {
            _request = request;
        }

        protected override GetHintsResponse DoCallService()
        {
            var proxy = Service as ClientSearchServiceAPI3;
            // If the service is not a ClientSearchServiceAPI3, the as-cast yields null, so no call
            // is made and null is returned.
            return proxy?.GetHintV3(_request);
        }
    }
}
