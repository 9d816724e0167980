/*
 * Sends an add-persons request. The caller must assign the public PersonsRequest field after
 * construction; that object serves as the REST request and, serialized, as its JSON body.
 * SendRequest deserializes the reply into an AddPersonsResponse, or returns null when there is no
 * response.
 */
using System.Windows.Forms;
using FTM.Sync.Shared;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.ServiceProvider
{
    public class CreatePersonsServiceProvider : RestServiceProvider
    {
        public API3AddPersonsRequest PersonsRequest;

        /// <summary>
        /// Leaves PersonsRequest null, so it has to be set before SendRequest is called.
        /// </summary>
        public CreatePersonsServiceProvider() : base("Fenbera")
        {

        }

        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();

            restRequest = PersonsRequest;

            restData = new BaseRestData(Newtonsoft.Json.JsonConvert.SerializeObject(PersonsRequest));
        }


        public AddPersonsResponse SendRequest()
        {
            AddPersonsResponse responseObj = null;

            RestResponse restResponse = GetResponse();
            if (restResponse != null)
            {
                responseObj = Newtonsoft.Json.JsonConvert.DeserializeObject<AddPersonsResponse>(restResponse.Content);
            }

            return responseObj;
        }
    }
}
