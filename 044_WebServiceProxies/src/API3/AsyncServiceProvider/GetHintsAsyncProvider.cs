/*
 * Sends a hints request to the REST service and returns the parsed reply. The base class calls
 * PrepareRequest on every send attempt; that method refreshes credentials and serializes the
 * stored request as the JSON body, and SendRequestAsync deserializes whatever content the base
 * retry pipeline returns.
 */
using System.Threading;
using System.Threading.Tasks;
using FTM.Sync.Shared;
using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.AsyncServiceProvider
{
    public class GetHintsAsyncProvider : RestAsyncServiceProvider
    {
        private readonly GetHintsRequest _request;

        public GetHintsAsyncProvider(GetHintsRequest request) 
            : base("Fenbera")
        {
            _request = request;
        }

        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            // Throws API3AuthorizationTokenException when credentials cannot be made usable; the
            // base pipeline then retries this attempt under its general limit.
            UpdateSecurityCredentials();

            restRequest = new API3GetHintsRequest();
            restData = new BaseRestData(JsonConvert.SerializeObject(_request));
        }

        public async Task<GetHintsResponse> SendRequestAsync(CancellationToken cancellationToken)
        {
            var result = await GetResponseAsync(cancellationToken);

            // A null result from GetResponseAsync, which happens after an authorization failure
            // has been given up, gives null here instead of an exception; other failures propagate
            // unchanged.
            return result != null ? JsonConvert.DeserializeObject<GetHintsResponse>(result.Content) : null;
        }
    }
}
