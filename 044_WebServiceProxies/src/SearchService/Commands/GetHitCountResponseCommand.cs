using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands
{
    public class GetHitCountResponseCommand : CommandWithCallback<ISearchService, string>
    {
        // Public Methods (1)

        public GetHitCountResponseCommand(ISearchService service, int timeout, string queryTerms, CallbackType callback)
            : base(service, timeout, callback)
        {
            this._queryTerms = queryTerms;
        }

        // Protected Methods (1)

        protected override string DoCallService()
        {
            // Without an Fenbera service the result is null rather than a count, so null must not
            // be read as zero hits.
            if (Service.FenberaSearchService != null)
                return Service.FenberaSearchService.GetHitCountResponse(_queryTerms);
            return null;
        }

        // Data Members (1)

        private readonly string _queryTerms;
    }
}
