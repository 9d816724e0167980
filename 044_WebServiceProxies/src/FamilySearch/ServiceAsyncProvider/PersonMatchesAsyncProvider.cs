/*
 * Fetches the record matches for one tree person through GetPersonMatchesRequest, with an empty
 * body. All instances share a two-slot semaphore and their own ThrottlingManagerStretch, separate
 * from the match-POST provider's. At most two such non-urgent requests run at once.
 */
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

using WebServiceProxies.API3;
using WebServiceProxies.FamilySearch.Request;
using Sync.BRATAVO;

namespace WebServiceProxies.FamilySearch.ServiceAsyncProvider
{
    public class PersonMatchesAsyncProvider: BaseAsyncServiceProvider
    {
        private static readonly SemaphoreSlim ParallelSemaphoreSlim = new SemaphoreSlim(2);
        private static readonly IThrottlingManager ThrottlingManager = new ThrottlingManagerStretch();
        private readonly string _personId;

        public PersonMatchesAsyncProvider(string personId)
            :base(ThrottlingManager, ParallelSemaphoreSlim)
        {
            _personId = personId;
        }

        /// <summary>
        /// The default on isUrgent has no effect through the base's SendRequestAsync, which always
        /// passes a value.
        /// </summary>
        protected async override Task<RestResponse> SendRequestAsyncWithException(Uri redirectedUri, CancellationToken cancellationToken, bool isUrgent = false)
        {
            UpdateSecurityCredentials();
            return await SendRequestAsync(redirectedUri, new GetPersonMatchesRequest(_personId), new BaseRestData(String.Empty), cancellationToken, isUrgent);
        }
    }
}
