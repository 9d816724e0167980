using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands
{
    public class GetCollectionProviderResponseCommand : CommandWithCallback<ISearchService, string>
    {
        // Public Methods (1)

        public GetCollectionProviderResponseCommand(ISearchService service, int timeout, string request, CallbackType callback)
            : base(service, timeout, callback)
        {
            this._request = request;
        }

        // Protected Methods (1)

        protected override string DoCallService()
        {
            // With no Fenbera service attached, the request is never sent and the command returns
            // null.
            if (Service.FenberaSearchService != null)
                return Service.FenberaSearchService.GeCollectionProviderResponse(_request);
            return null;
        }

        // Data Members (1)

        private readonly string _request;
    }
}
