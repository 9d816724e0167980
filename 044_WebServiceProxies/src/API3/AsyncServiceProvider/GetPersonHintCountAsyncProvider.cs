/*
 * Asks the REST service for per-person hint counts. PrepareRequest refreshes credentials and sends
 * the request's own ToJson output as the body, and SendRequestAsync deserializes the reply that
 * the base class's retry and throttling logic returns.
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
    public class GetPersonHintCountAsyncProvider : RestAsyncServiceProvider
    {
        private readonly GetPersonHintCountsRequest _request;

        public GetPersonHintCountAsyncProvider(GetPersonHintCountsRequest request) 
            : base("Fenbera")
        {
            _request = request;
        }

        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();

            restRequest = new API3GetPersonHintCountsRequest();
            // The body comes from the request's ToJson method rather than from JsonConvert.
            restData = new BaseRestData(_request.ToJson());
        }

        public async Task<GetPersonHintCountsResponse> SendRequestAsync(CancellationToken cancellationToken)
        {
            var result = await GetResponseAsync(cancellationToken);

            // Null means the base class gave up on authorization; network and protocol failures
            // arrive as exceptions from GetResponseAsync instead.
            return result != null ? JsonConvert.DeserializeObject<GetPersonHintCountsResponse>(result.Content) : null;
        }
    }
}
