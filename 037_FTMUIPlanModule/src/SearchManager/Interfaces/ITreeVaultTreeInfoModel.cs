/*
 * Adds TreeVault document data to the shared tree model; only LastMachine and LastFileLocationUri
 * are settable.
 */
namespace FTM.UI.PlanModule.SearchManager.Interfaces
{
    public interface ITreeVaultTreeInfoModel : ITreeInfoModelBase
    {
        string DocumentId { get; }
        string IconBase64 { get; }
        long Size { get; }
        string LastMachine { get; set; }
        string LastFileLocationUri { get; set; }
    }
}
