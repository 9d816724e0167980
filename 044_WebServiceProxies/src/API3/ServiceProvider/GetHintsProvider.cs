/*
 * Sends a hints call built from a GetHintsRequest object and returns the parsed GetHintsResponse.
 * PrepareRequest refreshes credentials and serializes the stored request with Json.NET at that
 * moment. Any changes made to the request object before preparation therefore appear in the body.
 */
using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.ServiceProvider
{
    public class GetHintsProvider : RestServiceProvider
    {
        #region Protected var
        protected GetHintsRequest _request;
        #endregion
        #region Constructor
        public GetHintsProvider(GetHintsRequest request)
            : base("Fenbera")
        {
            _request = request;
        }
        #endregion

        #region Overridden methods
        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();
            restRequest = new API3GetHintsRequest();
            // Serialization happens here rather than in the constructor, so the body reflects the
            // request object's state when the call is prepared.
            restData = new BaseRestData(JsonConvert.SerializeObject(_request));
        }
        #endregion

        public GetHintsResponse SendRequest()
        {
            GetHintsResponse deserializedResponse = null;
            RestResponse restResponse = GetResponse();
            // No response yields null instead of a deserialized object.
            if (restResponse != null)
            {
                deserializedResponse = JsonConvert.DeserializeObject<GetHintsResponse>(restResponse.Content);
            }

            return deserializedResponse;
        }
    }
}
