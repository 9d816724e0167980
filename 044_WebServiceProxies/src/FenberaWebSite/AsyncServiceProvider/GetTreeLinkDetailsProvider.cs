/*
 * Fetches tree-link details for one DNA kit. The kit GUID given to the constructor goes into each
 * GetTreeLinkDetailsRequest that PrepareRequestAsync builds after refreshing security credentials,
 * and SendRequestAsync deserializes the inherited GetResponseAsync result into a
 * GetTreeLinkDetailsResponse.
 */
using System.Threading;
using System.Threading.Tasks;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.FenberaWebSite.Request;
using WebServiceProxies.FenberaWebSite.Response;
using Sync.BRATAVO;
using Newtonsoft.Json;

namespace WebServiceProxies.FenberaWebSite.AsyncServiceProvider
{
    public class GetTreeLinkDetailsProvider : RestAsyncServiceProvider
    {
        private readonly string _dnaKitGuid;

        public GetTreeLinkDetailsProvider(string dnaKitGuid)
        {
            _dnaKitGuid = dnaKitGuid;
        }

        protected override async Task<(IRestRequest, IRestData)> PrepareRequestAsync()
        {
            await UpdateSecurityCredentialsAsync();
            var restData = new BaseRestData(string.Empty);
            // A new request object is built on every preparation, so its RedirectedURL starts
            // unset each time.
            return (new GetTreeLinkDetailsRequest(_dnaKitGuid), restData);
        }

        public async Task<GetTreeLinkDetailsResponse> SendRequestAsync(CancellationToken cancellationToken)
        {
            var response = await GetResponseAsync(cancellationToken);
            // Returns null when GetResponseAsync gives no response; otherwise the body's JSON
            // fields fill the response object by name.
            return response != null ? JsonConvert.DeserializeObject<GetTreeLinkDetailsResponse>(response.Content) : null;
        }
    }
}
