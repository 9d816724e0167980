/*
 * Synchronous callback command for a FamilySearch person search, built like the person-fetch
 * command. The request text and relogin flag are kept from construction and passed together to
 * GetSearchPersonResponse, whose result comes back as object.
 */
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands.FamilySearch
{
    public class GetSearchPersonResponseCommand : CommandWithCallback<IFamilySearchSearchService, object>
    {
        // Public Methods (1)

        public GetSearchPersonResponseCommand(IFamilySearchSearchService service, int timeout,
            string requestData, CallbackType callback, bool useRelogin)
            : base(service, timeout, callback)
        {
            this._requestData = requestData;
            this._useRelogin = useRelogin;
        }

        // Protected Methods (1)

        protected override object DoCallService()
        {
            // Both fields are read-only, so running the same command again sends identical
            // arguments.
            return Service.GetSearchPersonResponse(_requestData, _useRelogin);
        }

        // Data Members (2)

        private readonly string _requestData;
        private readonly bool _useRelogin;
    }
}
