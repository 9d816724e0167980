/*
 * Sends a person-match request built from the stored request data, with retries and error handling
 * left to the base class.
 */
using Sync.BRATAVO;
using System;
using WebServiceProxies.FamilySearch.Request;

namespace WebServiceProxies.FamilySearch.ServiceProvider
{
    /// <summary>
    /// This service provider allows getting list of persons that match by your input
    /// </summary>
    public class MatchPersonProvider : BaseServiceProvider
    {
        private readonly string _requestData;

        public MatchPersonProvider(string requestData)
        {
            _requestData = requestData;
        }

        protected override RestResponse SendRequestWithException(Uri redirectedURI = null, bool useRelogin = false)
        {
            // Passing true means that if the stored credentials are invalid and equal the
            // defaults, the call is cancelled and the base SendRequest returns null instead of
            // updating them.
            UpdateSecurityCredentials(true, useRelogin);

            BaseRestData restData = new BaseRestData(string.Empty);

            MatchPersonRequest restRequest = new MatchPersonRequest(_requestData);

            // A retry's redirect URI is used only when it is non-blank and different from the
            // endpoint.
            if (!string.IsNullOrWhiteSpace(redirectedURI?.AbsoluteUri) &&
                !restRequest.EndPoint.Equals(redirectedURI.AbsoluteUri))
            {
                restRequest.RedirectedURL = redirectedURI.AbsoluteUri;
            }

            return SendRequest(restRequest, restData);
        }
    }
}
