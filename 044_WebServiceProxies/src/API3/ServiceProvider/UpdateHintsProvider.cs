/*
 * Sends a hints update to the endpoint described by API3UpdateHintsRequest, with the caller's
 * request as the body, and deserializes the reply.
 */
using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.ServiceProvider
{
    public class UpdateHintsProvider : RestServiceProvider
    {
        protected UpdateHintsRequest _request;

        public UpdateHintsProvider(UpdateHintsRequest request)
        { _request = request; }

        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();

            restRequest = new API3UpdateHintsRequest();
            // The body comes from the request's own ToJson, not from JsonConvert.
            restData = new BaseRestData(_request.ToJson());
        }

        /// <summary>
        /// Returns null when GetResponse yields no response.
        /// </summary>
        public UpdateHintsResponse SendRequest()
        {
            UpdateHintsResponse updateHintsResponse = null;

            RestResponse restResponse = GetResponse();
            if (restResponse != null)
            {
                updateHintsResponse = JsonConvert.DeserializeObject<UpdateHintsResponse>(restResponse.Content);
            }

            return updateHintsResponse;
        }
    }
}
