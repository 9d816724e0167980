using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Newtonsoft.Json;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.ServiceProvider
{
    /// <summary>
    /// A service provider for obtaining the collection provider
    /// </summary>
    public class GetCollectionProviderProvider : RestServiceProvider
    {
        /// <summary>
        /// Creates a new GetCollectionProviderProvider.
        /// </summary>
        public GetCollectionProviderProvider(string request) : base("Fenbera") 
        {
            // Sent as the body exactly as given; no serialization is applied.
            this._request = request;
        }

        /// <summary>
        /// The object of the request.
        /// </summary>
        private readonly string _request;

        /// <summary>
        /// Sets the web request url, method, http version and http headers 
        /// as well as the serialized request data.
        /// </summary>
        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();
            restRequest = new API3GetCollectionproviderRequest();
            restData = new BaseRestData(_request);
        }

        /// <summary>
        /// Sends the request to the server.
        /// </summary>
        /// <returns>The response content given from the server, or null if there is no response.</returns>
        public string SendRequest()
        {
            var response = GetResponse();

            // Returns the raw content, leaving parsing to the caller. Null when there is no
            // response.
            return response == null ? null : response.Content;
        }
    }
}
