/*
 * Read-only TreeVault link data for a local tree, all held as strings.
 */
namespace FTM.UI.PlanModule.SearchManager.Interfaces
{
    public interface ILocalTreeVaultTreeInfoModel
    {
        string SyncId { get; }
        string VersionMergedToTreeVault { get; }
        string PendingJobId { get; }
    }
}
