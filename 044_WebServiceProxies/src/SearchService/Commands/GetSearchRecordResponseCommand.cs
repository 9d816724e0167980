using Microsoft.Practices.SmartClient.Library.Commands;
using Sync.BRATAVO.JSON;

namespace WebServiceProxies.SearchService.Commands
{
    /// <summary>
    /// Bound to IFenberaSearchService directly, so unlike the ISearchService commands there is no
    /// null-service check; the caller must supply that service.
    /// </summary>
    public class GetSearchRecordResponseCommand : CommandWithCallback<IFenberaSearchService, string>
    {
        // Public Methods (1)

        public GetSearchRecordResponseCommand(IFenberaSearchService service, int timeout, API3DocumentsRequest request, CallbackType callback)
            : base(service, timeout, callback)
        {
            this._request = request;
        }

        // Protected Methods (1)

        protected override string DoCallService()
        {
            return Service.GetSearchRecordResponse(_request);
        }

        // Data Members (1)

        private readonly API3DocumentsRequest _request;
    }
}
