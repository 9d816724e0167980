/*
 * File operations for the new project panel; ImportFile defaults to an unlinked import without the
 * memory database and with no sync state, returning a bool.
 */
using FTM.Shared;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel
{
    public interface IInternalPlanNewProjectPanel
    {
        void DoOpenFtmFile( string filePath);
        void DoRestoreFtmBackupFile(string filePath);
        void DoDeleteFtmFile(string filePath);
        bool ImportFile(
            string fileToImport,
            string fileToSave,
            bool useMemoryDatabase = false,
            LinkedUnlinkedAction linkAction = LinkedUnlinkedAction.Unlinked, 
            FtmSyncState syncState = null
            );
    }
}
