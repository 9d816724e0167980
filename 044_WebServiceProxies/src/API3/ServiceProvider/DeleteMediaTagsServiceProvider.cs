/*
 * Sends a delete-media-tags request. The request given to the constructor is held in a public
 * field, returned as the REST request and serialized as its JSON body. SendRequest maps the reply
 * to a DeleteMediaTagsResponse.
 */
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;

namespace WebServiceProxies.API3.ServiceProvider
{
    public class DeleteMediaTagsServiceProvider : RestServiceProvider
    {
        public API3DeleteMediaTagsRequest DeleteMediaTagsRequest;

        public DeleteMediaTagsServiceProvider(API3DeleteMediaTagsRequest deleteMediaTagsRequest) : base("Fenbera")
        {
            DeleteMediaTagsRequest = deleteMediaTagsRequest;
        }

        /// <summary>
        /// Reads the public field at call time, so changes made to it after construction are the
        /// ones sent.
        /// </summary>
        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();

            restRequest = DeleteMediaTagsRequest;

            restData = new BaseRestData(Newtonsoft.Json.JsonConvert.SerializeObject(DeleteMediaTagsRequest));
        }

        public Sync.BRATAVO.Model.DeleteMediaTagsResponse SendRequest()
        {
            Sync.BRATAVO.Model.DeleteMediaTagsResponse responseObj = null;

            RestResponse restResponse = GetResponse();
            if (restResponse != null)
            {
                // Reached only with a non-null response; otherwise the method returns null.
                responseObj = Newtonsoft.Json.JsonConvert.DeserializeObject<Sync.BRATAVO.Model.DeleteMediaTagsResponse>(restResponse.Content);
            }

            return responseObj;
        }
    }
}
