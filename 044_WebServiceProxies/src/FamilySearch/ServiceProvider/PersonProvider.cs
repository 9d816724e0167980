/*
 * Fetches a person from FamilySearch. Each attempt reloads credentials, builds a GetPersonRequest
 * from the stored data, and sends it through the base class with one extra header.
 */
using System;
using WebServiceProxies.FamilySearch.Authorization;
using WebServiceProxies.FamilySearch.Request;
using Sync.BRATAVO;

namespace WebServiceProxies.FamilySearch.ServiceProvider
{
    public class PersonProvider : BaseServiceProvider
    {
        private readonly string _requestData;
        public PersonProvider(string requestData)
        {
            _requestData = requestData;
        }

        protected override RestResponse SendRequestWithException(Uri redirectedURI = null, bool useRelogin = false)
        {
            // False lets default credentials go through UpdateCredentials rather than cancelling
            // the request.
            UpdateSecurityCredentials(false, useRelogin);

            BaseRestData restData = new BaseRestData(string.Empty);

            GetPersonRequest restRequest = new GetPersonRequest(_requestData);

            // A redirect from a retry is honoured only when it differs from the request's
            // endpoint.
            if (!string.IsNullOrEmpty(redirectedURI?.AbsoluteUri) &&
                !restRequest.EndPoint.Equals(redirectedURI.AbsoluteUri))
            {
                restRequest.RedirectedURL = redirectedURI.AbsoluteUri;
            }

            return SendRequestWithHeaders(restRequest, restData, new[] { new System.Collections.Generic.KeyValuePair<string, string>("X-FS-Feature-Tag", "updated.ark.uri") });
        }
    }

}
