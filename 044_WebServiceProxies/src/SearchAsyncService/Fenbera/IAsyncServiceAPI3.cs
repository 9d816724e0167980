/*
 * Asynchronous contract for hint calls: fetching hints, per-person hint counts, updating hints,
 * and the records behind a list of monikers returned as a raw string. Each call takes a
 * cancellation token, and the interface also extends ISupportsTimeout.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library.Commands;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.SearchAsyncService.Fenbera
{
    public interface IAsyncServiceApi3 : ISupportsTimeout
    {
        Task<GetHintsResponse> GetHintAsync(GetHintsRequest hintsRequest, CancellationToken cancellationToken);

        Task<GetPersonHintCountsResponse> GetHintCountAsync(GetPersonHintCountsRequest hintCountsRequest, CancellationToken cancellationToken);

        Task<UpdateHintsResponse> UpdateHintsV3Async(UpdateHintsRequest request, CancellationToken cancellationToken);

        Task<string> GetHintRecordsResponseAsync(IList<string> monikerList, CancellationToken cancellationToken);
    }
}
