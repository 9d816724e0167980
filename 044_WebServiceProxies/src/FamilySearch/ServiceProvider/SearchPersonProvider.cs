/*
 * Runs a person search built from the stored request data, reloading credentials on each attempt
 * and relying on the base class for retries and error results.
 */
using Sync.BRATAVO;
using System;
using WebServiceProxies.FamilySearch.Request;

namespace WebServiceProxies.FamilySearch.ServiceProvider
{
    /// <summary>
    /// Search person by his id or by id his relatives
    /// </summary>
    public class SearchPersonProvider : BaseServiceProvider
    {
        private readonly string _requestData;

        public SearchPersonProvider(string requestData)
        {
            _requestData = requestData;
        }

        protected override RestResponse SendRequestWithException(Uri redirectedURI = null, bool useRelogin = false)
        {
            UpdateSecurityCredentials(false, useRelogin);

            BaseRestData restData = new BaseRestData(string.Empty);

            SearchPersonRequest restRequest = new SearchPersonRequest(_requestData);

            // A redirect from a retry replaces the endpoint only when it differs from it.
            if (!string.IsNullOrEmpty(redirectedURI?.AbsoluteUri) &&
                !restRequest.EndPoint.Equals(redirectedURI.AbsoluteUri))
            {
                restRequest.RedirectedURL = redirectedURI.AbsoluteUri;
            }

            // No extra headers are passed, so only the standard ones are sent.
            return SendRequestWithHeaders(restRequest, restData);
        }
    }
}
