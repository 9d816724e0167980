using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Newtonsoft.Json;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.ServiceProvider
{
    /// <summary>
    /// Sends a caller-built query-terms JSON string and returns the raw response content.
    /// </summary>
    public class GetHitCountProvider : RestServiceProvider
    {
        /// <summary>
        /// Creates a new Count hits Provider.
        /// </summary>
        public GetHitCountProvider(string queryTermsRequestJson) : base("Fenbera") 
        {
            _queryTermsRequestJson = queryTermsRequestJson;
        }

        readonly string _queryTermsRequestJson;

        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();
            restRequest = new API3HitCountQueryRequest();
            // Passed through unchanged, so the body's shape is the caller's responsibility.
            restData = new BaseRestData(_queryTermsRequestJson);
        }

        /// <summary>
        /// Sends the request to the server.
        /// </summary>
        /// <returns>The response content given from the server, or null if there is no response.</returns>
        public string SendRequest()
        {
            var host = GetResponse();

            // Null when there is no response.
            return host == null ? null : host.Content;
        }
    }
}
