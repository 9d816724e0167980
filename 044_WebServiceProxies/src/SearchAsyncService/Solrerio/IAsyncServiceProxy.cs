/*
 * Proxy counterparts of the Solrerio async calls, each with a leading int timeout and returning a
 * Task of a Tuple pairing a bool with the RestResponse.
 */
using System;
using Microsoft.Practices.SmartClient.Library.Commands;
using Sync.BRATAVO;
using System.Threading;
using System.Threading.Tasks;

namespace WebServiceProxies.SearchAsyncService.Solrerio
{
    public interface IAsyncServiceProxy
    {
	   Task<Tuple<bool, RestResponse>> GetMatchPersonResponseAsync(int timeout, Tuple<string, string> searchRequestData, CancellationToken cancellationToken);
        Task<Tuple<bool, RestResponse>> GetHintsResponseAsync(int timeout, string searchRequestData, CancellationToken cancellationToken);
    }
}
