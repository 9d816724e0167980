using FTM.Shared;
using System.Collections.Generic;

namespace FTM.UI.PlanModule.SearchManager.Interfaces
{
    public interface ILocalTreeInfoModel : ITreeInfoModelBase
    {
        long Length { get; }
        LocalTreeGroup Group { get; }
        string FilePath { get; }
        bool FamilySearchLinked { get; }
        bool FenberaInSync { get; }
        bool TreeVaultOn { get; }
        FTMFileVersion FtmVersion { get; }
        IList<string> Errors { get; } 
        string IconBase64 { get; }
        string FenberaTreeName { get; }
        /// <summary>
        /// This is an int, while IFenberaTreeInfoModel.TreeId is a long, so values beyond int
        /// range do not fit here.
        /// </summary>
        int FenberaTreeId { get; }
        string TreeVaultSyncID { get;  }
        string VersionMergedToTreeVault { get; }
        bool PasswordProtected { get; }
    }
}
