using System.Threading;
using System.Threading.Tasks;

namespace FTM.Shared.Controls.ResearchService
{
    /// <summary>Downloads a person's FamilySearch tree into a new tree file.</summary>
    public interface IFamilySearchDownloadService
    {
        Task<bool> DownloadTreeAsync(FsTreeDownloadArgs args, CancellationToken cancellationToken = default(CancellationToken));
    }
}
