/*
 * Callback command that asks the search service for category information using a JSON request
 * string, which is kept as given and sent unchanged.
 */
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands
{
    public class GetCategoryInfoResponseCommand : CommandWithCallback<ISearchService, object>
    {
        // Public Methods (1)

        public GetCategoryInfoResponseCommand(ISearchService service, int timeout, string jsonRequest, CallbackType callback)
            : base(service, timeout, callback)
        {
            _jsonRequest = jsonRequest;
        }

        // Protected Methods (1)

        protected override object DoCallService()
        {
            // Unlike the Fenbera-gated commands, there is no null check on a sub-service here; the
            // call goes straight to ISearchService.
            return Service.GetCategoryInfoResponse(_jsonRequest);
        }

        // Data Members (1)

        private readonly string _jsonRequest;
    }
}
