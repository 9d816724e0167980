/*
 * Implements the FamilySearch IAsyncService by creating a new provider object for every call and
 * awaiting its SendRequestAsync. Search and person requests are always sent with urgency false.
 * Match and person-matches requests pass the caller's flag through. Apart from the Timeout
 * property, no state is kept between calls.
 */
using Microsoft.Practices.SmartClient.Library.Commands;
using Microsoft.Practices.SmartClient.Library.Commands.Async;
using Sync.BRATAVO;
using System.Threading;
using System.Threading.Tasks;
using System;
using WebServiceProxies.FamilySearch;
using WebServiceProxies.FamilySearch.ServiceAsyncProvider;

namespace WebServiceProxies.SearchAsyncService.FamilySearch
{
    public class AsyncServiceApi3 : IAsyncService, ISupportsTimeout
    {
        public async Task<RestResponse> GetSearchPersonResponseAsync(string requestData, CancellationToken cancellationToken)
        {
            // The second argument is the urgency flag, which is fixed to false for searches.
            return await new SearchPersonAsyncProvider(requestData).SendRequestAsync(cancellationToken, false);
        }

        public async Task<RestResponse> GetMatchPersonResponseAsync(string requestData, IRequestLogging logObject, CancellationToken cancellationToken, bool isUrgent)
        {
            // The logging object is handed to the provider; this method does not use it itself.
            return await new MatchPersonAsyncProvider(requestData, logObject).SendRequestAsync(cancellationToken, isUrgent);
        }

        public async Task<RestResponse> GetPersonResponseAsync(string requestData, CancellationToken cancellationToken)
        {
            return await new PersonAsyncProvider(requestData).SendRequestAsync(cancellationToken, false);
        }

        /// <summary>
        /// This is the ISupportsTimeout property and can be set from outside; the provider calls in
        /// this class do not receive it as an argument.
        /// </summary>
        public int Timeout { get; set; }

        public async Task<RestResponse> GetPersonMatchesResponseAsync(string requestData, CancellationToken cancellationToken, bool isUrgent)
        {
            return await new PersonMatchesAsyncProvider(requestData).SendRequestAsync(cancellationToken, isUrgent);
        }
    }
}
