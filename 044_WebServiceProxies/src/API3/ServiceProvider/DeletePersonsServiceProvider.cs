/*
 * Sends a delete-persons request. The constructor builds an empty request whose PersonGids list
 * callers fill before calling SendRequest. That request is serialized as the body, and the reply
 * is deserialized into a DeletePersonsResponse.
 */
using System.Collections.Generic;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.ServiceProvider
{
    public class DeletePersonsServiceProvider : RestServiceProvider
    {
        public API3DeletePersonsRequest PersonsRequest;

        public DeletePersonsServiceProvider() : base("Fenbera")
        {
            // Starting with an empty list lets callers add gids without a null check. If none are
            // added, the list serializes as an empty JSON array.
            PersonsRequest = new API3DeletePersonsRequest();
            PersonsRequest.PersonGids = new List<MemberTreePersonGid>();
        }

        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();

            restRequest = PersonsRequest;

            restData = new BaseRestData(Newtonsoft.Json.JsonConvert.SerializeObject(PersonsRequest));
        }

        public DeletePersonsResponse SendRequest()
        {
            DeletePersonsResponse responseObj = null;

            RestResponse restResponse = GetResponse();
            if (restResponse != null)
            {
                responseObj = Newtonsoft.Json.JsonConvert.DeserializeObject<DeletePersonsResponse>(restResponse.Content);
            }

            return responseObj;
        }
    }
}
