/*
 * Sends a category search-form metadata request to the endpoint that
 * API3CategorySearchFormMetadataRequest describes, with the caller's request serialized as the
 * JSON body, and deserializes the reply.
 */
using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.ServiceProvider
{
    public class SearchFormMetadataResponseProvider : RestServiceProvider
    {
        protected CategorySearchFormMetadataRequest _request;

        public SearchFormMetadataResponseProvider(CategorySearchFormMetadataRequest request)
        {
            _request = request;
        }

        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();

            restRequest = new API3CategorySearchFormMetadataRequest();
            restData = new BaseRestData(JsonConvert.SerializeObject(_request));
        }

        /// <summary>
        /// Returns null when GetResponse yields no response; base-class exceptions, including a
        /// cancelled login, propagate to the caller.
        /// </summary>
        public SearchFormMetadataResponse SendRequest()
        {
            SearchFormMetadataResponse response = null;

            RestResponse restResponse = GetResponse();
            if (restResponse != null)
            {
                response = JsonConvert.DeserializeObject<SearchFormMetadataResponse>(restResponse.Content);
            }

            return response;
        }
    }
}
