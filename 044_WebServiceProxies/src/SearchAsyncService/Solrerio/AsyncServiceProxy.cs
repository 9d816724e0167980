/*
 * Entry point for Solrerio async calls. One AsyncServiceApi3 is held for the proxy's lifetime.
 * Each method checks the token, wraps the request in a new command with the caller's timeout, and
 * awaits its Execute, which yields a (bool, RestResponse) tuple.
 */
using System.Threading;
using System.Threading.Tasks;
using System;
using WebServiceProxies.SearchAsyncService.Commands.Solrerio;
using WebServiceProxies.SearchAsyncService.Solrerio;

namespace WebServiceProxies.SearchAsyncService.Solrerio
{
    public class AsyncServiceProxy : IAsyncServiceProxy
    {
        private readonly IAsyncService _service = new AsyncServiceApi3();

        public async Task<Tuple<bool, Sync.BRATAVO.RestResponse>> GetMatchPersonResponseAsync(int timeout, Tuple<string, string> searchRequestData, CancellationToken cancellationToken)
        {
            // Both methods are async, so a token that is already cancelled yields a cancelled task
            // rather than a synchronous throw.
            cancellationToken.ThrowIfCancellationRequested();
            return await new GetMatchPersonResponseAsyncCommand(_service, timeout, searchRequestData).Execute(cancellationToken);
        }

        public async Task<Tuple<bool, Sync.BRATAVO.RestResponse>> GetHintsResponseAsync(int timeout, string searchRequestData, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return await new GetHintsResponseAsyncCommand(_service, timeout, searchRequestData).Execute(cancellationToken);
        }
    }
}
