namespace FTM.Shared.Controls.ResearchService.Sync
{
    /// <summary>Keeps linked persons in step with FamilySearch (FamilySearchServices.SyncService).</summary>
    public interface IFamilySearchSyncService
    {
    }
}
