/*
 * Callback command that sends a JSON string of query terms to the search service and returns its
 * string reply; the JSON is stored as given and is never parsed here.
 */
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands
{
    public class GetQueryTermsResponseCommand : CommandWithCallback<ISearchService, string>
    {        
        public GetQueryTermsResponseCommand(ISearchService service, int timeout, string jsonQueryTerms,
            CallbackType callback): base(service, timeout, callback)
        {
            _jsonQueryTerms = jsonQueryTerms;
        }

        protected override string DoCallService()
        {
            return Service.GetQueryTermsResponse(_jsonQueryTerms);
        }

        private readonly string _jsonQueryTerms;
    }
}
