/*
 * Sends one person-match POST with the caller's data as the body and the caller's logger attached.
 * All instances share a one-slot semaphore and one ThrottlingManagerStretch, so match requests
 * across the process go out one at a time on a single pacing schedule.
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
    public class MatchPersonAsyncProvider: BaseAsyncServiceProvider
    {
        private static readonly SemaphoreSlim ParallelSemaphoreSlim = new SemaphoreSlim(1);
        private static readonly IThrottlingManager ThrottlingManager = new ThrottlingManagerStretch();
        private readonly string _requestData;
        private readonly IRequestLogging _logObject;

        public MatchPersonAsyncProvider(string requestData, IRequestLogging logObject)
            :base(ThrottlingManager, ParallelSemaphoreSlim)
        {
            _requestData = requestData;
            _logObject = logObject;
        }

        protected async override Task<RestResponse> SendRequestAsyncWithException(Uri redirectedUri, CancellationToken cancellationToken, bool isUrgent)
        {
            // Passing true makes default credentials end the call as a cancelled login, which the
            // base then turns into a null result.
            UpdateSecurityCredentials(true);
            return await SendRequestAsync(redirectedUri, new MatchPersonRequest2(String.Empty, _logObject), new BaseRestData(_requestData), cancellationToken, isUrgent);
        }
    }
}
