using Microsoft.Practices.SmartClient.Library.Commands;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.SearchService.Commands
{
    public class GetAllCategoriesResponseCommand : CommandWithCallback<ISearchService, CategoryNamesResponse>
    {
        // Public Methods (1)

        public GetAllCategoriesResponseCommand(ISearchService service, int timeout, CallbackType callback)
            : base(service, timeout, callback)
        {
        }

        // Protected Methods (1)

        protected override CategoryNamesResponse DoCallService()
        {
            // Without an Fenbera service there is nothing to ask, so the command returns null
            // instead of throwing; callers must accept a null result.
            if (Service.FenberaSearchService != null)
                return Service.FenberaSearchService.GetAllCategoriesResponse();
            return null;
        }
    }
}
