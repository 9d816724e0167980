/*
 * Async command for a Solrerio person match whose request is a pair of strings. The tuple from
 * construction goes unchanged, with the cancellation token, to GetMatchPersonResponseAsync. It
 * shares its class name with the FamilySearch command and differs only by namespace.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library.Commands.Async;
using WebServiceProxies.SearchAsyncService.Solrerio;

namespace WebServiceProxies.SearchAsyncService.Commands.Solrerio
{
    public class GetMatchPersonResponseAsyncCommand : AsyncServiceCommand<IAsyncService, Sync.BRATAVO.RestResponse>
    {
        public GetMatchPersonResponseAsyncCommand(IAsyncService service, int timeout, Tuple<string, string> requestData)
            :
                base(service, timeout)
        {
            _requestData = requestData;
        }

        protected override Task<Sync.BRATAVO.RestResponse> DoCallService(CancellationToken cancellationToken)
        {
            return Service.GetMatchPersonResponseAsync(_requestData, cancellationToken);
        }

        /// <summary>
        /// Tuple&lt;string, string&gt; is immutable, so neither value can change after
        /// construction.
        /// </summary>
        private readonly Tuple<string, string> _requestData;
    }
}
