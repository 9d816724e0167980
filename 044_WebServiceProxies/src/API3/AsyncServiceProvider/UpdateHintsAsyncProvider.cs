/*
 * Posts a hint update to the REST service: PrepareRequest refreshes credentials and sends the
 * request's ToJson output as the body, and SendRequestAsync deserializes the reply returned by the
 * base class's retry pipeline.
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
    public class UpdateHintsAsyncProvider : RestAsyncServiceProvider
    {
        private readonly UpdateHintsRequest _request;

        public UpdateHintsAsyncProvider(UpdateHintsRequest request) 
            : base("Fenbera")
        {
            _request = request;
        }

        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            // Throws API3AuthorizationTokenException when credentials cannot be refreshed; the
            // base class treats it like any other failed attempt.
            UpdateSecurityCredentials();

            restRequest = new API3UpdateHintsRequest();
            restData = new BaseRestData(_request.ToJson());
        }


        public async Task<UpdateHintsResponse> SendRequestAsync(CancellationToken cancellationToken)
        {
            var result = await GetResponseAsync(cancellationToken);

            // Null when the base class gave up after an authorization failure; other failures
            // surface as exceptions from GetResponseAsync.
            return result != null ? JsonConvert.DeserializeObject<UpdateHintsResponse>(result.Content) : null;
        }

    }
}
