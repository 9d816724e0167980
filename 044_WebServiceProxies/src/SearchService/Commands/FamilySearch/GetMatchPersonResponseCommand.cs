/*
 * Synchronous callback command for a FamilySearch person match. The service, timeout and callback
 * go to CommandWithCallback, and DoCallService sends the stored request text to
 * GetMatchPersonResponse and returns the object it gives back.
 */
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands.FamilySearch
{
    public class GetMatchPersonResponseCommand : CommandWithCallback<IFamilySearchSearchService, object>
    {
        // Public Methods (1)

        public GetMatchPersonResponseCommand(IFamilySearchSearchService service, int timeout,
            string requestData,
            CallbackType callback)
            : base(service, timeout, callback)
        {
            this._requestData = requestData;
        }

        // Protected Methods (1)

        protected override object DoCallService()
        {
            // The result is typed as object, so callers must cast it themselves.
            return Service.GetMatchPersonResponse(_requestData);
        }


        // Data Members (1)

         private readonly string _requestData;
    }
}
