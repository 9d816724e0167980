/*
 * Async command that fetches a FamilySearch person. The request text given at construction goes to
 * GetPersonResponseAsync with the caller's token. Unlike the match commands it takes no urgency
 * flag, and AsyncServiceApi3 sends this request with urgency false.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library.Commands.Async;
using WebServiceProxies.SearchAsyncService.FamilySearch;

namespace WebServiceProxies.SearchAsyncService.Commands.FamilySearch
{
    public class GetPersonResponseAsyncCommand : AsyncServiceCommand<IAsyncService, Sync.BRATAVO.RestResponse>
    {
        public GetPersonResponseAsyncCommand(IAsyncService service, int timeout, string requestData)
            :
                base(service, timeout)
        {
            _requestData = requestData;
        }

        protected override Task<Sync.BRATAVO.RestResponse> DoCallService(CancellationToken cancellationToken)
        {
            return Service.GetPersonResponseAsync(_requestData, cancellationToken);
        }

        private readonly string _requestData;
    }
}
