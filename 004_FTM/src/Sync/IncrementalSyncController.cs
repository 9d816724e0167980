using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;
using FTM.Data;
using FTM.Export;
using FTM.Import;
using FTM.Services;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.Sync.Data;
using FTM.UI.PlanModule.Views.SyncUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using SyncManager = FTM.Sync.Composite.SyncManager;

namespace FTM.Sync
{
    /// <summary>
    /// Sync now with the linked online tree (FTMController's IncrementalSyncDown and
    /// IncrementalSyncDownOnShutdown): with a member signed in, the tree file's changes are read,
    /// the online tree's changes downloaded, the conflicts between the two settled by the user,
    /// the online changes written into the tree file and the tree file's changes uploaded. A run
    /// that fails tells the user why.
    /// </summary>
    public class IncrementalSyncController : WorkItemController
    {
        /// <summary>
        /// Whether the whole run completed.
        /// </summary>
        public bool Success { get; private set; }

        public override void Run()
        {
            var sync = WorkItem.Services.Get<ISyncService>() as SyncManager;
            var dm = WorkItem.Services.Get<IDataService>() as DataManager;
            FtmSyncState state = sync?.GetCurrentState();
            if (dm == null || state == null || state.TreeId <= 0)
            {
                Tell(GlobalStrings.ThereWasAnErrorWhilePreparingToSyncYourTree, sync);
                return;
            }

            // Declining or failing the sign-in ends the run, as the automatic sync does.
            if (!WebServiceProxies.FTMSecurity.IsLoggedIn && !WebServiceProxies.FTMSecurity.Login())
                return;

            var working = WorkItem.Services.Get<IWorkingSyncService>() as WorkingSyncService;
            working?.SyncBegin();
            string message = null;
            bool cancelled = false;
            try
            {
                MemberTreeAttributes tree = sync.GetTreeAttributes(state.TreeId, true);
                if (tree == null)
                {
                    message = GlobalStrings.ThereWasAnErrorConnectingToYourOnlineTree;
                    return;
                }

                Project ftmChanges = new VeldaniaSyncExportGenerator().GenerateProject(dm, sync);
                Project amtChanges = sync.IncrementalDownload(tree)?.Project;
                if (amtChanges == null || sync.Error != null)
                    return;
                // The online changes take the tree file's ids before the conflicts step, so the
                // import, which then maps nothing, keeps the versions the user settles there.
                sync.ReverseMappings(amtChanges);

                cancelled = !SettleConflicts(sync.IdentifyConflicts(ftmChanges, amtChanges, new HashSet<string>()), ref ftmChanges, ref amtChanges);
                if (cancelled)
                    return;

                var import = new VeldaniaSyncImportProvider(amtChanges, ftmChanges, sync, true, WorkItem.Services.Get<ILocatorService>(), false);
                if (!import.InitImport(ImportMode.Merge, dm.NextDB, dm, true) || !import.DoImport())
                    return;
                // What came down is mapped to its tree file records, and what was deleted online
                // loses its mappings. The tree file dates to the whole second: the sync's date is a
                // second before now, and what the tree file holds from that second on (what the
                // sync wrote, and edits its export read) takes the date the import sets for its
                // writes (a second before the last sync), so the next sync reads none of what this
                // one wrote or sent but each edit made after it.
                sync.ImportMappings(amtChanges);
                sync.DeleteMappings(amtChanges);
                ftmChanges.ProjectModificationDate = DateTime.UtcNow.AddSeconds(-1);
                dm.NextDB.DateBack(ftmChanges.ProjectModificationDate, state.LastSync.AddSeconds(-1));

                sync.IncrementalUpload(ftmChanges, null);
                // What the tree file deleted or unlinked, once sent, loses its mappings too, so the
                // next sync's export finds none of it to send again.
                if (sync.Error == null)
                    sync.DeleteMappings(ftmChanges, true);
                Success = sync.Error == null;
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            finally
            {
                sync.EndIncrementalSync();
                working?.SyncEnd();
                // The open tree's people and surnames are read anew from the tree file.
                dm.FlushCache(FlushOption.All | FlushOption.Surname);
                if (!Success && !cancelled)
                    Tell(message ?? (sync.GetLastError().IsWebExceptionStatus(WebExceptionStatus.ConnectFailure, WebExceptionStatus.NameResolutionFailure, WebExceptionStatus.Timeout) ? GlobalStrings.ThereWasAnErrorConnectingToYourOnlineTree : sync.GetLastError()?.Message)
                        ?? GlobalStrings.AnErrorOccurredWhileSynchronizingThisTree, sync);
            }
        }

        /// <summary>
        /// The conflicts step: changes made both in the tree file and online are shown in the
        /// conflicts dialog, and the versions the user keeps stay in the two change sets. False
        /// when the user cancels the sync there.
        /// </summary>
        internal bool SettleConflicts(ConflictCollection conflicts, ref Project ftmChanges, ref Project amtChanges)
        {
            if (conflicts == null || conflicts.People.Count + conflicts.Repositories.Count + conflicts.Sources.Count + conflicts.Artifacts.Count == 0)
                return true;

            using (var dialog = new AutoResolveConflictsDialog { Presenter = new AutoResolveConflictsDialogPresenter() })
            {
                dialog.Conflicts = conflicts;
                dialog.IsSyncConflict = true;
                if (dialog.ShowDialog(Form.ActiveForm) != DialogResult.OK)
                    return false;
                amtChanges = dialog.AmtProject(amtChanges);
                ftmChanges = dialog.FtmProject(ftmChanges);
            }
            return true;
        }

        private static void Tell(string message, ISyncService sync)
        {
            new SyncMessageBox(false).Show(Form.ActiveForm, message, GlobalStrings.SyncError, MessageBoxIcon.Warning, sync);
        }
    }
}
