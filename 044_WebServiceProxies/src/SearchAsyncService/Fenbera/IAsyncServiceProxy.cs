using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.SearchAsyncService.Fenbera
{
    /// <summary>
    /// Shares its name with FenberaWeb.IAsyncServiceProxy, so code importing both namespaces must
    /// qualify it. Each call takes its own timeout.
    /// </summary>
    public interface IAsyncServiceProxy : IDisposable
    {
        Task<GetHintsResponse> GetHintAsync(int timeout, GetHintsRequest request, CancellationToken requestCancellationToken);

        Task<GetPersonHintCountsResponse> GetHintCountAsync(int timeout, GetPersonHintCountsRequest request, CancellationToken requestCancellationToken);

        Task<UpdateHintsResponse> UpdateHintsAsync(int timeout, UpdateHintsRequest request, CancellationToken requestCancellationToken);

        Task<string> GetSearchRecordsResponseAsync(int timeout, IList<string> gidList, CancellationToken requestCancellationToken);
    }
}
