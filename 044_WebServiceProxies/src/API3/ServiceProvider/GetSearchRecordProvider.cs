using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Newtonsoft.Json;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.ServiceProvider
{
    public class GetSearchRecordProvider : RestServiceProvider
    {
        /// <summary>
        /// Creates a new GetSearchRecordProvider.
        /// </summary>
        public GetSearchRecordProvider(API3DocumentsRequest request) 
            : base("Fenbera") 
        {
            _request = request;
        }

        readonly API3DocumentsRequest _request;

        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();
            
            restRequest = _request;
            restData = new BaseRestData(JsonConvert.SerializeObject(_request));
        }

        /// <summary>
        /// Sends the request to the server.
        /// </summary>
        /// <returns>The response content given from the server, or null if there is no response.</returns>
        public string SendRequest()
        {
            RestResponse restResponse = GetResponse();

            return restResponse == null ? null : restResponse.Content;
        }
    }
}
