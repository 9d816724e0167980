using System.Threading;
using System.Threading.Tasks;
using FTM.Shared.Services;
using WebServiceProxies.SearchAsyncService.FenberaWeb;

namespace WebServiceProxies
{
    /// <summary>
    /// The DNA service of the open tree (FTMController.GetDnaMatchService): asks the web site's
    /// async service for the signed-in account's DNA kits, with no time limit of its own.
    /// </summary>
    public class DnaMatchService : IDnaMatchService
    {
        public Task GetDnaKits()
        {
            return new AsyncServiceProxy().GetDnaKitsAsync(0, CancellationToken.None);
        }
    }
}
