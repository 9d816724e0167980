using System;
using System.Threading;
using System.Threading.Tasks;
using WebServiceProxies.FenberaWebSite.Response;

namespace WebServiceProxies.SearchAsyncService.FenberaWeb
{
    /// <summary>
    /// Same name as the interface in SearchAsyncService.Fenbera, so qualify it where both
    /// namespaces are imported.
    /// </summary>
    public interface IAsyncServiceProxy : IDisposable
    {
        Task<GetDnaKitsResponse> GetDnaKitsAsync(int timeout, CancellationToken cancellationToken);
        Task<GetTreeLinkDetailsResponse> GetTreeLinkDetailsAsync(int timeout, string dnaKitGuid, CancellationToken cancellationToken);
    }
}
