/*
 * Async command for the Fenbera API3 hint call. Unlike the string-based commands it is bound to
 * IAsyncServiceApi3 and carries a typed GetHintsRequest, which DoCallService passes with the
 * cancellation token to GetHintAsync.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library.Commands.Async;
using Sync.BRATAVO.Model;
using WebServiceProxies.SearchAsyncService.Fenbera;

namespace WebServiceProxies.SearchAsyncService.Commands.Fenbera
{
    public class GetHintAsyncCommand : AsyncServiceCommand<IAsyncServiceApi3, GetHintsResponse>
    {
        public GetHintAsyncCommand(IAsyncServiceApi3 service, int timeout, GetHintsRequest request)
            : 
                base(service, timeout)
        {
            // The request is stored as given; this command makes no null check on it.
            _request = request;
        }

        protected override Task<GetHintsResponse> DoCallService(CancellationToken cancellationToken)
        {
            return Service.GetHintAsync(_request, cancellationToken);
        }

        private readonly GetHintsRequest _request;
    }
}
