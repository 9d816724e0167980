/*
 * Callback command that sends a list of monikers to ask for hint records, but only when the
 * ISearchService is a ClientSearchServiceAPI3.
 */
using System.Collections.Generic;

using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands
{
    public class GetHintRecordsResponseCommand : CommandWithCallback<ISearchService, string>
    {
        // Public Methods (1)

        public GetHintRecordsResponseCommand(ISearchService service, int timeout, IList<string> monikerList, CallbackType callback)
            : base(service, timeout, callback)
        {
            this._monikerList = monikerList;
        }

        // Protected Methods (1)

        protected override string DoCallService()
        {
            // For any other service type the cast gives null, and the null-conditional call then
            // returns null without sending anything.
            var api3 = Service as ClientSearchServiceAPI3;
            return api3?.GetHintRecordsResponse(this._monikerList);
        }

        // Data Members (1)

        private readonly IList<string> _monikerList;
    }
}
