using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using WebServiceProxies.SyncService;
using Newtonsoft.Json;
using FTM.Shared.Logging;
using WebServiceProxies.API3.Exception;

namespace WebServiceProxies.API3.ServiceProvider
{
    /// <summary>
    /// Posts PersonsRequest as the JSON body. PersonsRequest must be set before SendRequest,
    /// because the same object is both the request description and the serialized payload.
    /// </summary>
    public class UpdatePersonsServiceProvider : RestServiceProvider
    {
        public API3UpdatePersonsRequest PersonsRequest;

        public UpdatePersonsServiceProvider() : base("Fenbera")  { }

        /// <summary>
        /// Prepare the request
        /// </summary>
        /// <param name="restRequest"></param>
        /// <param name="restData"></param>
        /// <returns></returns>
        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            // Set the loggedIn user information required to query API.
            UpdateSecurityCredentials();
            restRequest = PersonsRequest;
            restData = new BaseRestData(JsonConvert.SerializeObject(PersonsRequest));
        }

        /// <summary>
        /// Sends the persons update to the server
        /// </summary>
        /// <returns></returns>
        public UpdatePersonsResponse SendRequest()
        {
            UpdatePersonsResponse ret = null;
            RestResponse response = GetResponse();
            // No response yields null. The content is otherwise deserialized without any status
            // check.
            if (response != null)
            {
                ret = JsonConvert.DeserializeObject<UpdatePersonsResponse>(response.Content);
            }
            return ret;
        }
    }
}
