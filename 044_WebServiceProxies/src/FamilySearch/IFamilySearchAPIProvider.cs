using System;
using System.Threading;
using System.Threading.Tasks;
using FTM.Shared;

namespace FTM.Shared.Controls.ResearchService
{
    /// <summary>
    /// Reads FamilySearch API resources for the download service, with task and resource caching
    /// and per-host throttling.
    /// </summary>
    public interface IFamilySearchAPIProvider
    {
        bool UseTaskCaching { get; set; }

        Task<T> GetResourceAsync<T>(Uri endpoint, CancellationToken cancellationToken, TaskPriority priority = TaskPriority.Normal);

        Task<TResponse> PostResourceAsync<TResponse>(Uri endpoint, object data, CancellationToken cancellationToken);

        void ClearResourceCache();

        void ClearThrottlingManagers();
    }
}
