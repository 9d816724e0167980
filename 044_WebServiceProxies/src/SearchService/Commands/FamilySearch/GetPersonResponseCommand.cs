/*
 * Synchronous callback command that fetches a FamilySearch person. It stores the request text and
 * a relogin flag, and DoCallService passes both to GetPersonResponse, returning the untyped
 * result.
 */
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands.FamilySearch
{
    public class GetPersonResponseCommand : CommandWithCallback<IFamilySearchSearchService, object>
    {
        // Public Methods (1)

        public GetPersonResponseCommand(IFamilySearchSearchService service, int timeout,
            string requestData, CallbackType callback, bool useRelogin)
            : base(service, timeout, callback)
        {
            this._requestData = requestData;
            // The flag is forwarded as it is; this class does not act on it.
            this._useRelogin = useRelogin;
        }

        // Protected Methods (1)

        protected override object DoCallService()
        {
            return Service.GetPersonResponse(_requestData, _useRelogin);
        }

        // Data Members (2)

        private readonly string _requestData;
        private readonly bool _useRelogin;
    }
}
