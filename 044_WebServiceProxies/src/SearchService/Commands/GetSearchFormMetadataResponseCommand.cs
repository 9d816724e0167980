using Microsoft.Practices.SmartClient.Library.Commands;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.SearchService.Commands
{
    public class GetSearchFormMetadataResponseCommand : CommandWithCallback<ISearchService, SearchFormMetadataResponse>
    {
        // Public Methods (1)

        public GetSearchFormMetadataResponseCommand(ISearchService service, int timeout, CategorySearchFormMetadataRequest request, CallbackType callback)
            : base(service, timeout, callback)
        {
            this._request = request;
        }

        // Protected Methods (1)

        protected override SearchFormMetadataResponse DoCallService()
        {
            // With no Fenbera service attached, the metadata request is never sent and the
            // command returns null, so callers must handle a null response.
            if (Service.FenberaSearchService != null)
                return Service.FenberaSearchService.GetSearchFormMetadataResponse(_request);
            return null;
        }

        // Data Members (1)

        private CategorySearchFormMetadataRequest _request;
    }


}
