/*
 * Asynchronous contract for listing DNA kits and fetching tree-link details for one kit by its
 * GUID string, each call cancellable, extending ISupportsTimeout.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library.Commands;
using WebServiceProxies.FenberaWebSite.Response;

namespace WebServiceProxies.SearchAsyncService.FenberaWeb
{
    public interface IAsyncService : ISupportsTimeout
    {
        Task<GetDnaKitsResponse> GetDnaKitsAsync(CancellationToken cancellationToken);
        Task<GetTreeLinkDetailsResponse> GetTreeLinkDetailsAsync(string dnaKitGuid, CancellationToken cancellationToken);
    }
}
