using System.Threading;
using System.Threading.Tasks;
using FTM.Services.FamilySearch;

namespace FTM.Shared.Controls.ResearchService
{
    /// <summary>
    /// The FamilySearch front end kept in the services: sign-in, the signed-in user, a person's
    /// name and the tree download.
    /// </summary>
    public interface IFamilySearchServices
    {
        bool IsLoggedIn { get; }
        bool Login();
        Task<GetCurrentUserResponse> GetCurrentUserAsync(CancellationToken cancellationToken);
        Task<string> GetFSPersonName(string fsId);
        Task<bool> DownloadTree(FsTreeDownloadArgs args, CancellationToken token = default(CancellationToken));
    }
}
