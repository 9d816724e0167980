/*
 * Callback command with no request data; DoCallService forwards to GetDenyUrls, and whatever array
 * comes back, including an empty or null one, is passed on unchanged.
 */
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands
{
    public class GetDenyUrlsCommand : CommandWithCallback<ISearchService, string[]>
    {
        // Public Methods (1)

        public GetDenyUrlsCommand(ISearchService service, int timeout, CallbackType callback)
            : base(service, timeout, callback)
        {
        }

        // Protected Methods (1)

        protected override string[] DoCallService()
        {
            return Service.GetDenyUrls();
        }
    }
}
