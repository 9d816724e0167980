/*
 * Fetches the JSON document at the GetDnaKitsRequest endpoint. PrepareRequestAsync first refreshes
 * security credentials, then pairs a new request with an empty BaseRestData body, and
 * SendRequestAsync turns the inherited GetResponseAsync result into a GetDnaKitsResponse.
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
    public class GetDnaKitsProvider : RestAsyncServiceProvider
    {
        protected override async Task<(IRestRequest, IRestData)> PrepareRequestAsync()
        {
            await UpdateSecurityCredentialsAsync();
            var restData = new BaseRestData(string.Empty);
            return (new GetDnaKitsRequest(), restData);
        }

        public async Task<GetDnaKitsResponse> SendRequestAsync(CancellationToken cancellationToken)
        {
            var response = await GetResponseAsync(cancellationToken);
            // A null response yields null; otherwise Content is parsed with Json.NET, and JSON
            // fields missing from it leave the response's defaults in place.
            return response != null ? JsonConvert.DeserializeObject<GetDnaKitsResponse>(response.Content) : null;
        }
    }
}
