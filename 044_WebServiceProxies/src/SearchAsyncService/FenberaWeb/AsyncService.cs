/*
 * Fetches DNA kits, and tree-link details for one kit, by creating a new provider per call and
 * returning its SendRequestAsync task unawaited. Any failure therefore surfaces when the caller
 * awaits it.
 */
using System.Threading;
using System.Threading.Tasks;
using WebServiceProxies.FenberaWebSite.AsyncServiceProvider;
using WebServiceProxies.FenberaWebSite.Response;

namespace WebServiceProxies.SearchAsyncService.FenberaWeb
{
    public class AsyncService : API3.ClientService, IAsyncService
    {
        private const int MaxTryGetHint = 5;
        private const int StartHintTimeout = 20;

        public Task<GetDnaKitsResponse> GetDnaKitsAsync(CancellationToken cancellationToken)
        {
            var provider = new GetDnaKitsProvider();
            return provider.SendRequestAsync(cancellationToken);
        }
        public Task<GetTreeLinkDetailsResponse> GetTreeLinkDetailsAsync(string dnaKitGuid, CancellationToken cancellationToken)
        {
            var provider = new GetTreeLinkDetailsProvider(dnaKitGuid);
            return provider.SendRequestAsync(cancellationToken);
        }
    }
}
