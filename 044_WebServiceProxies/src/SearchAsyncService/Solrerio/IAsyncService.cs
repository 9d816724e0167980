/*
 * Declares task-based Solrerio calls returning a RestResponse: matching takes a pair of strings,
 * hints a single string, and both take a CancellationToken.
 */
using Sync.BRATAVO;
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchAsyncService.Solrerio
{
    public interface IAsyncService : ISupportsTimeout
    {
	   Task<Sync.BRATAVO.RestResponse> GetMatchPersonResponseAsync(Tuple<string, string> requestData, CancellationToken cancellationToken);
        Task<Sync.BRATAVO.RestResponse> GetHintsResponseAsync(string requestData, CancellationToken cancellationToken);
    }
}
