/*
 * Async command for a Solrerio hints request. It keeps one request string, and DoCallService
 * forwards it with the cancellation token to GetHintsResponseAsync, returning the RestResponse
 * task without awaiting it.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library.Commands.Async;
using WebServiceProxies.SearchAsyncService.Solrerio;

namespace WebServiceProxies.SearchAsyncService.Commands.Solrerio
{
    public class GetHintsResponseAsyncCommand : AsyncServiceCommand<IAsyncService, Sync.BRATAVO.RestResponse>
    {
        public GetHintsResponseAsyncCommand(IAsyncService service, int timeout, string requestData)
            :
                base(service, timeout)
        {
            _requestData = requestData;
        }

        protected override Task<Sync.BRATAVO.RestResponse> DoCallService(CancellationToken cancellationToken)
        {
            // Because the task is not awaited here, failures from the async AsyncServiceApi3
            // implementation arrive inside the returned task.
            return Service.GetHintsResponseAsync(_requestData, cancellationToken);
        }

        private readonly string _requestData;
    }
}
