/*
 * Async command for a FamilySearch person search. It stores the request text, and DoCallService
 * forwards it with the cancellation token to GetSearchPersonResponseAsync, returning that
 * RestResponse task as it is.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library.Commands.Async;
using Newtonsoft.Json;
using Sync.BRATAVO;
using WebServiceProxies.SearchAsyncService.FamilySearch;

namespace WebServiceProxies.SearchAsyncService.Commands.FamilySearch
{
    public class GetSearchPersonResponseAsyncCommand : AsyncServiceCommand<IAsyncService, RestResponse>
    {
        public GetSearchPersonResponseAsyncCommand(IAsyncService service, int timeout, string requestData)
            :
                base(service, timeout)
        {
            // The request text is stored as given, with no null or empty check.
            _requestData = requestData; ;
        }

        protected override Task<RestResponse> DoCallService(CancellationToken cancellationToken)
        {
            return Service.GetSearchPersonResponseAsync(_requestData, cancellationToken);
        }

        private readonly string _requestData;
    }
}
