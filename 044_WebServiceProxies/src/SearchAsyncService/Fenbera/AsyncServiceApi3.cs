/*
 * Serves the person-level hint calls. GetHintAsync checks hint counts for the requested people and
 * fetches hints only when at least one person's hints are no longer being processed.
 * GetHintCountAsync returns the result of that same check. The update and record-search calls
 * reject null or empty input, then forward to their providers. Each call creates a new provider
 * for its request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sync.BRATAVO.Model;
using WebServiceProxies.API3.AsyncServiceProvider;

namespace WebServiceProxies.SearchAsyncService.Fenbera
{
    public class AsyncServiceApi3 : API3.ClientService, IAsyncServiceApi3
    {
        /// <summary>
        /// With one try, CheckHintInProcess sends a single counts request and waits at most once,
        /// for StartHintTimeout seconds.
        /// </summary>
        private const int MaxTryGetHint = 1;
        private const int StartHintTimeout = 20;
        
        /// <summary>
        /// Get hint and process error if any
        /// </summary>
        /// <param name="hintsRequest">Reguest data to cloud</param>
        /// <param name="cancellationToken">Cancel the operation state</param>
        public async Task<GetHintsResponse> GetHintAsync(GetHintsRequest hintsRequest, CancellationToken cancellationToken)
        {
            // Turns each requested gid's V value into a person gid and carries over the requested
            // hint types.
            var hintCountsRequest = new GetPersonHintCountsRequest
            {
                PersonGids = hintsRequest.Gids.Select(gid => new MemberTreePersonGid(gid.V)).ToList(),
                Options = new HintOptions(hintsRequest.Options.HintTypes.ToList(), null)
            };

            // Null means no counts came back or every person is still in process, so no hints are
            // fetched.
            var hintPersonResult = await CheckHintInProcess(hintCountsRequest, cancellationToken);
            if (hintPersonResult == null)
                return null;

            GetHintsResponse result = await new GetHintsAsyncProvider(hintsRequest).SendRequestAsync(cancellationToken);
            return result;
        }

        /// <summary>
        /// Get hints count
        /// </summary>
        /// <param name="hintCountsRequest">Request data to cloud</param>
        /// <param name="cancellationToken">Cancel state</param>
        public async Task<GetPersonHintCountsResponse> GetHintCountAsync(GetPersonHintCountsRequest hintCountsRequest, CancellationToken cancellationToken)
        {
            return await CheckHintInProcess(hintCountsRequest, cancellationToken);
        }

        private static async Task<GetPersonHintCountsResponse> CheckHintInProcess(GetPersonHintCountsRequest hintCountRequest, CancellationToken cancellationToken)
        {
            int tryCountMax = MaxTryGetHint;
            int timeout = StartHintTimeout;
            var provider = new GetPersonHintCountAsyncProvider(hintCountRequest);

            bool inProcess;
            GetPersonHintCountsResponse responseResult;
            do
            {
                responseResult = await provider.SendRequestAsync(cancellationToken);
                // A missing or empty counts map ends the check with null at once.
                if (responseResult?.HintCounts == null || responseResult.HintCounts.Count == 0)
                {
                    return null;
                }

                inProcess = responseResult.HintCounts.Values.Any(hintInfo => hintInfo.HintsInProcess.GetValueOrDefault());
                if (inProcess)
                {
                    // Waits 20 seconds each round, since timeout never changes; cancellation
                    // during the wait ends the call with an exception.
                    await Task.Delay(TimeSpan.FromSeconds(timeout), cancellationToken);
                    --tryCountMax;
                }
            }
            while (inProcess && tryCountMax > 0);

            // Judges the last response fetched before any wait. Example: counts {A: in process, B:
            // done} return the response; {A: in process} alone returns null after the 20-second
            // wait.
            if (responseResult.HintCounts.Values.Any(hintInfo => !hintInfo.HintsInProcess.GetValueOrDefault()))
            {
                return responseResult;
            }
            return null;
        }
        /// <summary>
        /// Update hints background process after information viewing by the user
        /// </summary>
        /// <param name="request">Request data to cloud</param>
        /// <param name="cancellationToken">Cancel state</param>
        public async Task<UpdateHintsResponse> UpdateHintsV3Async(UpdateHintsRequest request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                return null;
            }
            var result = await new UpdateHintsAsyncProvider(request).SendRequestAsync(cancellationToken);
            return result;
        }

        public async Task<string> GetHintRecordsResponseAsync(IList<string> monikerList, CancellationToken cancellationToken)
        {
            // A null or empty moniker list returns null without a request.
            if (monikerList?.Any() == true)
            {
                var result = await new GetSearchRecordsAsyncProvider(monikerList).SendRequestAsync(cancellationToken);
                return result;
            }
            return null;
        }
    }
}
