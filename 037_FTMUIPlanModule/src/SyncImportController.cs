using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Import;
using FTM.Services;
using FTM.Shared;
using FTM.Sync.Manager;
using FTM.Sync.Shared;
using FTM.UI.Common.Services;
using DbProviderFactory = FTM.Data.NextDB.DbProviderFactory;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Imports an online tree's download file (the sync XML) as a new tree file. RunImport reads the
    /// download, creates the tree file and brings the people, families, sources and media in
    /// through VeldaniaSyncImportProvider, with the sync manager on the new tree for the online
    /// ids. A linked tree keeps its sync state and mappings; an unlinked copy keeps no sync tables.
    /// The caller learns the outcome through ImportCompleted, ImportFailed (with the reason) or
    /// ImportCancelled.
    /// </summary>
    public class SyncImportController
    {
        private readonly long _treeId;
        private readonly string _fileToImport;
        private readonly string _fileToSave;
        private readonly SyncManager _syncManager;
        private readonly ILocatorService _locatorService;
        private readonly IFTMMessageBoxService _messageBoxService;
        private readonly LinkedUnlinkedAction _linkAction;
        private readonly FtmSyncState _syncState;
        private readonly global::Sync.BRATAVO.JSON.API3DownloadTreeResponse _downloadResponse;
        private readonly MemberTreeAttributes _treeAttributes;
        private readonly bool _isIncrementalSync;

        public SyncImportController(long treeId, string fileToImport, string fileToSave, SyncManager syncManager, ILocatorService locatorService,
            IFTMMessageBoxService messageBoxService, LinkedUnlinkedAction linkAction, FtmSyncState syncState)
        {
            _treeId = treeId;
            _fileToImport = fileToImport;
            _fileToSave = fileToSave;
            _syncManager = syncManager;
            _locatorService = locatorService;
            _messageBoxService = messageBoxService;
            _linkAction = linkAction;
            _syncState = syncState;
        }

        /// <summary>
        /// The bulk download's import: the tree as the download service answered (no file),
        /// with the online tree's attributes as they were before its data was read; errors go to
        /// the caller through ImportFailed and RunImport's result (errorHandler, the download
        /// dialog, is not asked).
        /// </summary>
        public SyncImportController(long treeId, global::Sync.BRATAVO.JSON.API3DownloadTreeResponse downloadResponse, MemberTreeAttributes treeAttributes,
            string fileToSave, SyncManager syncManager, ILocatorService locatorService, LinkedUnlinkedAction linkAction, FtmSyncState syncState,
            FTM.Shared.Services.ISyncErrorHandler errorHandler, bool isIncrementalSync)
            : this(treeId, null, fileToSave, syncManager, locatorService, null, linkAction, syncState)
        {
            _downloadResponse = downloadResponse;
            _treeAttributes = treeAttributes;
            _isIncrementalSync = isIncrementalSync;
        }

        public event EventHandler ImportCompleted;

        public event EventHandler<EventArgs<string>> ImportFailed;

        public event EventHandler ImportCancelled;

        /// <summary>
        /// A first download builds the tree in memory and writes it to its file when done.
        /// </summary>
        public bool UseMemoryDbIfNotIncrementalSync { get; set; }

        /// <summary>
        /// The media of the imported tree still to download; null when there are none.
        /// </summary>
        public List<FTM.Sync.Composite.MediaDownloadInfo> MediaDownloadInfos { get; private set; }

        /// <summary>
        /// The hints the download brought; null when there are none.
        /// </summary>
        public List<TaldaTor.Shared.Data.Person> Hints { get; private set; }

        /// <summary>
        /// The new tree's file.
        /// </summary>
        public string FileName
        {
            get { return _fileToSave; }
        }

        public bool RunImport()
        {
            string error = null;
            bool success = false;
            bool cancelled = false;
            try
            {
                var state = _syncState ?? new FtmSyncState { TreeId = _treeId };
                if (string.IsNullOrEmpty(state.TreeName))
                    state.TreeName = Path.GetFileNameWithoutExtension(_fileToSave);
                if (state.FtmId == Guid.Empty)
                    state.FtmId = Guid.NewGuid();
                state.TaskType = SyncType.BulkDownload;
                // The tree stands as it was when it was downloaded: the next sync asks for the online
                // changes made since then.
                if (state.LastSync == default(DateTime))
                    state.LastSync = _downloadResponse != null ? (_treeAttributes?.DateModified ?? DateTime.UtcNow) : File.GetLastWriteTimeUtc(_fileToImport);
                if (state.TreeModified == default(DateTime) && _treeAttributes != null)
                    state.TreeModified = _treeAttributes.DateModified;

                var factory = DbProviderFactory.Default;
                var storage = factory.CreateStorageProvider(_fileToSave);
                if (!storage.Create(true, true, false, false, UseMemoryDbIfNotIncrementalSync && !_isIncrementalSync))
                {
                    OnFailed(GlobalStrings.CannotCreateTree);
                    return false;
                }
                var db = factory.CreateDataProvider(storage, true);
                // The sync tables are written through the tree's own connection (in memory too).
                _syncManager.OpenDatabase(db.Storage.IDatabaseManager().SyncManager, state.FtmId, true);
                _syncManager.SetSyncState(state);
                VeldaniaSyncImportProvider provider = null;
                try
                {
                    provider = _downloadResponse != null
                        ? new VeldaniaSyncImportProvider(_syncManager, state.FtmId, _downloadResponse, _fileToSave, new global::FTM.Sync.Shared.API3.AP3TreesDataReader(_treeId, SchemaType.API3), _locatorService)
                        : new VeldaniaSyncImportProvider(_syncManager.ReadProject(SchemaType.API3, _fileToImport), null, _syncManager, false, _locatorService, false);
                    if (provider.InitImport(ImportMode.New, db, new DataManager(db), true))
                        success = provider.DoImport();
                    // The import's bulk step empties the Sync_ tables, Sync_State too: the state is set
                    // again. The tree file dates to the whole second: as sync now dates itself and what
                    // it wrote, the state takes a second before now and what came down from then on a
                    // second before that, so the next sync counts none of it as a tree file change but
                    // each edit made after the import.
                    if (success)
                    {
                        state.LastSync = DateTime.UtcNow.AddSeconds(-1);
                        _syncManager.SetSyncState(state);
                        db.DateBack(state.LastSync, state.LastSync.AddSeconds(-1));
                    }
                    error = _syncManager.Error?.Message ?? ((ImportProvider)provider).CriticalError;
                    cancelled = provider.IsCancelling;
                    MediaDownloadInfos = provider.MediaToDownload?.Values.ToList();
                    Hints = provider.Hints;
                }
                finally
                {
                    _syncManager.CloseDatabase();
                    db.Close();
                }

                if (success && _linkAction != LinkedUnlinkedAction.Linked)
                {
                    SyncManager.RemoveSyncTables(_fileToSave);
                }
            }
            catch (Exception ex)
            {
                success = false;
                error = ex.Message;
            }

            if (cancelled)
            {
                File.Delete(_fileToSave);
                ImportCancelled?.Invoke(this, EventArgs.Empty);
            }
            else if (success)
            {
                ImportCompleted?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnFailed(error);
            }
            return success;
        }

        private void OnFailed(string error)
        {
            ImportFailed?.Invoke(this, new EventArgs<string>(error));
        }
    }
}
