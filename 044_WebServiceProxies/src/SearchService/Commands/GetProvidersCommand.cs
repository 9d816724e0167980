/*
 * Callback command with no request data; its result is the SearchProviderType array that the
 * service's GetProviders returns, passed through without filtering.
 */
using FTM.Services;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands
{
    public class GetProvidersCommand : CommandWithCallback<ISearchService, SearchProviderType[]>
    {
        // Public Methods (1)

        public GetProvidersCommand(ISearchService service, int timeout, CallbackType callback)
            : base(service, timeout, callback)
        {
        }

        // Protected Methods (1)

        protected override SearchProviderType[] DoCallService()
        {
            return Service.GetProviders();
        }
    }
}
