/*
 * Callback command that sends an UpdateHintsRequest through UpdateHintsV3, which works only when
 * the ISearchService instance is a ClientSearchServiceAPI3.
 */
using Microsoft.Practices.SmartClient.Library.Commands;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.SearchService.Commands
{
    /// <summary>
    /// Fenbera API3
    /// </summary>
    public class UpdateHintsCommand : CommandWithCallback<ISearchService, UpdateHintsResponse>
    {
        // Public Methods (1)

        public UpdateHintsCommand(ISearchService service, int timeout, UpdateHintsRequest request, CallbackType callback)
            : base(service, timeout, callback)
        {
            this._request = request;
        }

        // Protected Methods (1)

        protected override UpdateHintsResponse DoCallService()
        {
            // For any other service type the cast yields null, and the command returns null
            // without sending the request, so callers must treat a null result as not sent.
            var api3 = Service as ClientSearchServiceAPI3;
            return api3 != null ? api3.UpdateHintsV3(_request) : null;
        }

        // Data Members (1)

        private UpdateHintsRequest _request;
    }
}
