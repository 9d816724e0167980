/*
 * Fetches one tree person by the given id through GetPersonRequest, with an empty body. It is
 * built with no throttling manager or semaphore, so it shares the base's default ten-slot limit
 * and is not paced.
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
    public class PersonAsyncProvider : BaseAsyncServiceProvider
    {
        private readonly string _requestData;

        public PersonAsyncProvider(string requestData)
        {
            _requestData = requestData;
        }

        protected async override Task<RestResponse> SendRequestAsyncWithException(Uri redirectedUri, CancellationToken cancellationToken, bool isUrgent)
        {
            // Credentials are renewed first, because the base send needs a loaded security
            // context.
            UpdateSecurityCredentials();
            return await SendRequestAsync(redirectedUri, new GetPersonRequest(_requestData), new BaseRestData(String.Empty), cancellationToken, isUrgent);
        }
    }
}
