/*
 * Runs a tree person search, passing the caller's query string to SearchPersonRequest with an
 * empty body. It uses the base's shared ten-slot semaphore and no throttling manager, so searches
 * are limited in concurrency but not paced.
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
    public class SearchPersonAsyncProvider : BaseAsyncServiceProvider
    {
        private readonly string _requestData;

        public SearchPersonAsyncProvider(string requestData)
        {
            _requestData = requestData;
        }

        protected async override Task<RestResponse> SendRequestAsyncWithException(Uri redirectedUri, CancellationToken cancellationToken, bool isUrgent)
        {
            // Credentials are renewed before sending so that the base has a valid token.
            UpdateSecurityCredentials();
            return await SendRequestAsync(redirectedUri, new SearchPersonRequest(_requestData), new BaseRestData(String.Empty), cancellationToken, isUrgent);
        }
    }
}
