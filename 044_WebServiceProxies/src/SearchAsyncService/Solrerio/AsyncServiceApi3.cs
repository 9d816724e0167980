/*
 * Implements the Solrerio IAsyncService. Each call builds a new provider from the request data and
 * awaits its SendRequestAsync with only the cancellation token, so these requests carry no urgency
 * flag. Matching takes a pair of strings, while hints take a single string.
 */
using Microsoft.Practices.SmartClient.Library.Commands;
using Microsoft.Practices.SmartClient.Library.Commands.Async;
using Sync.BRATAVO;
using System.Threading;
using System.Threading.Tasks;
using System;
using WebServiceProxies.SolreRio.ServiceAsyncProvider;

namespace WebServiceProxies.SearchAsyncService.Solrerio
{
    public class AsyncServiceApi3 : IAsyncService, ISupportsTimeout
    {
        /// <summary>
        /// This is settable through ISupportsTimeout; the providers here are not given it.
        /// </summary>
        public int Timeout { get; set; }

        public async Task<RestResponse> GetMatchPersonResponseAsync(Tuple<string, string> requestData, CancellationToken cancellationToken)
        {
            return await new MatchPersonAsyncProvider(requestData).SendRequestAsync(cancellationToken);
        }

        public async Task<RestResponse> GetHintsResponseAsync(string requestData, CancellationToken cancellationToken)
        {
            return await new HintsAsyncProvider(requestData).SendRequestAsync(cancellationToken);
        }
    }
}
