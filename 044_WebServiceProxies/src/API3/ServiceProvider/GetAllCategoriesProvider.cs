using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Newtonsoft.Json;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.ServiceProvider
{
    /// <summary>
    /// Fetches the record category names; the request carries no body.
    /// </summary>
    public class GetAllCategoriesProvider : RestServiceProvider
    {
        /// <summary>
        /// Creates a new GetAllCategoriesProvider.
        /// </summary>
        public GetAllCategoriesProvider() : base("Fenbera") { }

        /// <summary>
        /// Sets the web request url, method, http version and http headers 
        /// as well as the serialized request data.
        /// </summary>
        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();
            restRequest = new API3GetAllCategoriesRequest();
            restData = new BaseRestData();
        }

        /// <summary>
        /// Sends the request to the server.  The results will be populated into an instance of type CategoryNamesResponse.
        /// </summary>
        /// <returns>A CategoryNamesResponse containing the information given from the server.</returns>
        public CategoryNamesResponse SendRequest()
        {
            CategoryNamesResponse output = null;

            RestResponse restResponse = GetResponse();

            if (restResponse != null)
            {
                // Not wrapped in a try, so a parse failure reaches the caller without the raw
                // content attached.
                output = JsonConvert.DeserializeObject<CategoryNamesResponse>(restResponse.Content);
            }

            // Null when no response came back.
            return output;
        }
    }
}
