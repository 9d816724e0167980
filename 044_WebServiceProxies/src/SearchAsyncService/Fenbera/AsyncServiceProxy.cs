/*
 * Exposes the hint service calls with a timeout each, wrapping every call in a command object run
 * against the shared AsyncServiceApi3 instance. Each method throws at once if its token is already
 * cancelled, then executes the command. It returns the result only when the pair the command
 * returns reports success, and null otherwise.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands.Async;
using Sync.BRATAVO.Model;
using WebServiceProxies.SearchAsyncService.Commands.Fenbera;

namespace WebServiceProxies.SearchAsyncService.Fenbera
{
    public class AsyncServiceProxy : ServiceProxy<IAsyncServiceApi3>, IAsyncServiceProxy
    {
        public AsyncServiceProxy() : base(new AsyncServiceApi3())
        {
        }
        public async Task<GetHintsResponse> GetHintAsync(int timeout, GetHintsRequest request, CancellationToken requestCancellationToken)
        {
            // Throws OperationCanceledException before any command is created if cancellation was
            // already requested.
            requestCancellationToken.ThrowIfCancellationRequested();
            var response = await new GetHintAsyncCommand(Service, timeout, request).Execute(requestCancellationToken);
            return response.Item1 ? response.Item2 : null;
        }

        public async Task<GetPersonHintCountsResponse> GetHintCountAsync(int timeout, GetPersonHintCountsRequest request, CancellationToken requestCancellationToken)
        {
            requestCancellationToken.ThrowIfCancellationRequested();
            var response = await new GetHintCountAsyncCommand(Service, timeout, request).Execute(requestCancellationToken);
            return response.Item1 ? response.Item2 : null;
        }

        public async Task<UpdateHintsResponse> UpdateHintsAsync(int timeout, UpdateHintsRequest request, CancellationToken requestCancellationToken)
        {
            requestCancellationToken.ThrowIfCancellationRequested();
            var response = await new UpdateHintsAsyncCommand(Service, timeout, request).Execute(requestCancellationToken);
            return response.Item1 ? response.Item2 : null;
        }

        public async Task<string> GetSearchRecordsResponseAsync(int timeout, IList<string> gidList, CancellationToken requestCancellationToken)
        {
            requestCancellationToken.ThrowIfCancellationRequested();
            // The gid list goes in as the moniker list of GetHintRecordsResponseAsync, which
            // returns null for an empty list.
            var response = await new GetHintRecordsResponseAsyncCommand(Service, timeout, gidList).Execute(requestCancellationToken);
            return response.Item1 ? response.Item2 : null;
        }
    }
}
