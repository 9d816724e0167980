using FTM.Data.NextDB.Managers;
using FTM.Sync.Manager;

namespace FTM.UI.PlanModule.SpecificSyncEntities
{
    /// <summary>
    /// The marker an initial upload leaves in the tree file while it runs (FTMController clears
    /// what an interrupted one left when the tree opens).
    /// </summary>
    public partial class BulkUploadEntity
    {
        /// <summary>
        /// A non-blank FenberaTempTree means an initial upload created a tree and did not reach
        /// the end. dbSettings must not be null.
        /// </summary>
        public static bool IsInitialUploadWasStarted(IDbSettingsManager dbSettings)
        {
            return !string.IsNullOrWhiteSpace(dbSettings.FenberaTempTree);
        }

        /// <summary>
        /// A failure clearing mappings is ignored, so the marker is reset regardless.
        /// </summary>
        public static void ClearDataOfUnsuccessfullInitialUpload(SyncManager sm, IDbSettingsManager dbSettings)
        {
            try
            {
                sm.ClearMappings();
            }
            catch { }
            ResetStateThatInitialUploadWasStarted(dbSettings);
        }

        private static void ResetStateThatInitialUploadWasStarted(IDbSettingsManager dbSettings)
        {
            dbSettings.FenberaTempTree = "";
        }
    }
}
