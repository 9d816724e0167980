/*
 * Creates a tree. PrepareRequest stamps the signed-in user's id onto the first tree, then passes
 * the request object on as the REST request and its JSON body. SendRequest deserializes the reply
 * into an AddTreesResponse; if that fails, it logs the raw content and rethrows.
 */
using System;
using System.Windows.Forms;
using FTM.Sync.Shared;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.ServiceProvider
{
    public class CreateTreeServiceProvider : RestServiceProvider
    {
        private API3AddTreesRequest _addTreesRequest;

        public CreateTreeServiceProvider(API3AddTreesRequest addTreesRequest) : base("Fenbera")
        {
            _addTreesRequest = addTreesRequest;
        }

        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();

            // Reads the auth token only after UpdateSecurityCredentials has run. Only Trees[0]
            // gets the owner id, and a null or empty Trees throws here.
            _addTreesRequest.Trees[0].Own = SecurityContext.AuthToken.UserId;

            restRequest = _addTreesRequest;

            restData = new BaseRestData(Newtonsoft.Json.JsonConvert.SerializeObject(_addTreesRequest));
        }

        public AddTreesResponse SendRequest()
        {
            AddTreesResponse responseObj = null;

            RestResponse restResponse = GetResponse();
            if (restResponse != null)
            {
                try
                {
                    responseObj = Newtonsoft.Json.JsonConvert.DeserializeObject<AddTreesResponse>(restResponse.Content);
                }
                catch (System.Exception ex)
                {
                    // Logging the raw content keeps a malformed reply available for inspection.
                    // The bare throw preserves the original exception and its stack trace.
                    SyncLog.AddLogEntry(ex, "Error creating tree request (Content): " + restResponse.Content);
                    throw;
                }
            }

            return responseObj;
        }
    }
}
