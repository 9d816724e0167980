using FTM.Shared.Interfaces;
using FTM.Shared.Services;

namespace FTM.Shared.Controls.ResearchService
{
    /// <summary>
    /// What to download from the FamilySearch tree: the root person, how many generations of
    /// ancestors and descendants (and of each ancestor's descendants), the new tree file's path,
    /// and where to report progress and errors.
    /// </summary>
    public class FsTreeDownloadArgs
    {
        public string RootId { get; set; }
        public int NumberOfAncestorGenerations { get; set; }
        public int NumberOfDescendantGenerations { get; set; }
        public int GenerationsOfDescendantsToInclude { get; set; }
        public string ProjectLocationText { get; set; }
        public IMessageBoxService MessageBoxService { get; set; }
        public ICustomDoubleProgress Progress { get; set; }
        public IFamilySearchServices FamilySearchServices { get; set; }

        /// <summary>
        /// The open tree's data manager (its media thumbnails are made once the new tree is open).
        /// </summary>
        public FTM.Data.DataManager DataManager { get; set; }
    }
}
