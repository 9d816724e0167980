/*
 * Sends a category-info call whose JSON body the caller supplies ready-made, and turns the reply
 * into a GetCategoryInfoResponse. PrepareRequest refreshes credentials and pairs the fixed request
 * type with that body. SendRequest calls the inherited GetResponse and deserializes the response
 * Content.
 */
using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.ServiceProvider
{
    public class GetCategoryInfoProvider : RestServiceProvider
    {
        #region Private variables
        private readonly string _jsonRequestData;
        #endregion

        #region Constructor
        public GetCategoryInfoProvider(string jsonRequest)
            : base ("Fenbera")
        {
            // Kept as an unparsed string and handed to BaseRestData unchanged, so the caller is
            // responsible for its JSON shape.
            _jsonRequestData = jsonRequest;
        }
        #endregion

        #region Overridden methods
        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();
            restRequest = new API3GetCategoryInfoRequest();
            restData = new BaseRestData(_jsonRequestData);
        }
        #endregion

        public GetCategoryInfoResponse SendRequest()
        {
            GetCategoryInfoResponse deserializedResponse = null;
            RestResponse restResponse = GetResponse();
            // A null response gives a null result rather than an exception, so callers must check
            // for null.
            if (restResponse != null)
            {
                deserializedResponse = JsonConvert.DeserializeObject<GetCategoryInfoResponse>(restResponse.Content);
            }

            return deserializedResponse;
        }
    }
}
