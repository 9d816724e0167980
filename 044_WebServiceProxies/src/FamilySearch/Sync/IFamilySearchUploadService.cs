namespace FTM.Shared.Controls.ResearchService.Sync
{
    /// <summary>Uploads tree data to FamilySearch (FamilySearchServices.UploadService).</summary>
    public interface IFamilySearchUploadService
    {
    }
}
