/*
 * Sends an add-media-tags request through the RestServiceProvider base. The caller's request
 * object is both the REST request and, serialized to JSON, its body. SendRequest turns the JSON
 * reply into an AddMediaTagsResponse.
 */
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;

namespace WebServiceProxies.API3.ServiceProvider
{
    public class CreateMediaTagsServiceProvider : RestServiceProvider
    {
        public API3AddMediaTagsRequest MediaTagsRequest;

        public CreateMediaTagsServiceProvider(API3AddMediaTagsRequest mediaTagsRequest) : base("Fenbera")
        {
            MediaTagsRequest = mediaTagsRequest;
        }

        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            // Runs first, so the credentials are in place before the request object is handed
            // back.
            UpdateSecurityCredentials();

            restRequest = MediaTagsRequest;

            restData = new BaseRestData(Newtonsoft.Json.JsonConvert.SerializeObject(MediaTagsRequest));
        }

        public Sync.BRATAVO.Model.AddMediaTagsResponse SendRequest()
        {
            Sync.BRATAVO.Model.AddMediaTagsResponse responseObj = null;

            RestResponse restResponse = GetResponse();
            if (restResponse != null)
            {
                // A null response skips deserialization, so the method returns null instead of
                // throwing.
                responseObj = Newtonsoft.Json.JsonConvert.DeserializeObject<Sync.BRATAVO.Model.AddMediaTagsResponse>(restResponse.Content);
            }

            return responseObj;
        }
    }
}
