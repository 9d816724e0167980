using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using FTM.Data;
using FTM.Import;
using FTM.Services;
using FTM.Shared;
using FTM.Shared.Interfaces;
using FTM.Sync.Data;
using DbProviderFactory = FTM.Data.NextDB.DbProviderFactory;
using SyncManager = FTM.Sync.Manager.SyncManager;

namespace FTM.Sync.Shared.FS
{
    /// <summary>
    /// Imports a sync project (a downloaded FamilySearch tree) as a new tree file, as a first
    /// download is imported: through the sync import provider over the new file's sync tables,
    /// which are removed afterwards (the new tree is linked to no online tree).
    /// </summary>
    public class TreeImporter
    {
        private readonly ICustomDoubleProgress _progress;
        private readonly ILocatorService _locatorService;

        public TreeImporter(ICustomDoubleProgress progress, ILocatorService locatorService)
        {
            _progress = progress;
            _locatorService = locatorService;
        }

        /// <summary>
        /// False when the file can't be made, the import fails or the download is cancelled.
        /// </summary>
        public Task<bool> ImportFile(Project project, string fileName, CancellationToken token)
        {
            return Task.Run(() =>
            {
                var state = new FtmSyncState
                {
                    FtmId = Guid.NewGuid(),
                    TreeName = Path.GetFileNameWithoutExtension(fileName),
                    TaskType = SyncType.BulkDownload,
                    LastSync = DateTime.UtcNow
                };
                var factory = DbProviderFactory.Default;
                var storage = factory.CreateStorageProvider(fileName);
                if (!storage.Create(true, true, false, false, false))
                {
                    return false;
                }

                bool success = false;
                var db = factory.CreateDataProvider(storage, true);
                using (var syncManager = new FTM.Sync.Composite.SyncManager())
                {
                    try
                    {
                        syncManager.OpenDatabase(db.Storage.IDatabaseManager().SyncManager, state.FtmId, true);
                        syncManager.SetSyncState(state);
                        var provider = new VeldaniaSyncImportProvider(project, null, syncManager, false, _locatorService, false);
                        if (provider.InitImport(ImportMode.New, db, new DataManager(db), true))
                        {
                            success = provider.DoImport() && !token.IsCancellationRequested;
                        }
                    }
                    finally
                    {
                        syncManager.CloseDatabase();
                        db.Close();
                    }
                }

                if (success)
                {
                    SyncManager.RemoveSyncTables(fileName);
                }
                if (_progress != null)
                {
                    _progress.ProgressValue = _progress.ProgressMax;
                }

                return success;
            }, token);
        }
    }
}
