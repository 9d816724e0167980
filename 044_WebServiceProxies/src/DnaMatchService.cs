using System.Threading;
using System.Threading.Tasks;
using FTM.Shared.Services;
using WebServiceProxies.SearchAsyncService.FenberaWeb;

namespace WebServiceProxies
{
    /// <summary>
    /// The DNA match service of an open tree: asks the web site's DNA client for the user's kits.
    /// </summary>
    public class DnaMatchService : IDnaMatchService
    {
        private readonly IAsyncServiceProxy _proxy = new AsyncServiceProxy();

        public Task GetDnaKits()
        {
            // 0: the request runs under no timeout of its own.
            return _proxy.GetDnaKitsAsync(0, CancellationToken.None);
        }
    }
}
