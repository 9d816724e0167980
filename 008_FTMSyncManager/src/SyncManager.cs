/*
 * Keeps a project's sync database and its link to the sync web service, and translates between
 * local (Ftm) and online (Amt) ids for people, relationships, facts and notes. The constructor
 * builds configuration, the service proxy and timers, and Dispose tears them down again.
 * OpenDatabase installs a DataProvider whose connection changes are forwarded to a virtual hook;
 * CloseDatabase detaches and drops it. The id lookups first check that the sync tables exist and
 * otherwise return an empty string, zero or null, so they can run before any database is opened.
 * DeleteDatabase removes the remote sync, the local database, the temporary files and the saved
 * project entries, one step after another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.SQLite;
using System.IO.Compression;
using System.Text;

using Ionic.Zip;

using WebServiceProxies;
using WebServiceProxies.SyncService;

using FTM.Connectivity;
using FTM.Data.DF.Sync;
using FTM.Data.DF.SQLiteImpl;
using FTM.Data.DF;
using FTM.Data.NextDB;
using FTM.Services;
using FTM.Sync.Shared;
using FTM.Shared;
using FTM.Data.DF.SQLiteImpl.DataObjectProvider;
using Microsoft.Practices.CompositeUI.EventBroker;
using System.Linq.Expressions;
using FTM.Sync.Data;
using FTM.Sync.Mapping;
using Settings = FTM.Shared.Settings;
using ConnectionState = FTM.Connectivity.ConnectionState;
using Relationship = FTM.Sync.Data.Relationship;
using TaldaTor.Shared;
using FTM.Sync.Manager.Tasks;
using System.Threading;
using System.Threading.Tasks;

namespace FTM.Sync.Manager
{
    public partial class SyncManager : IDisposable
    {
        public InstumentalDeleteMaps InstumentalDeleteMaps { get; set; } = new InstumentalDeleteMaps();

        /// <summary>
        /// Each event starts with an empty delegate, so raising it with no outside subscribers runs
        /// that delegate and does nothing instead of dereferencing null.
        /// </summary>
        public event EventHandler<EventArgs<string>> FtmRestartNeeded = delegate { };

        public event EventHandler<EventArgs<FtmSyncState>> TreeChanged = delegate { };

        public event EventHandler<EventArgs<FtmSyncStatus>> StatusChanged = delegate { };

        public event EventHandler<EventArgs<FtmSyncState>> UploadFileStarted = delegate { };

        public event EventHandler<EventArgs<FtmSyncState>> UploadFileCompleted = delegate { };

        public event EventHandler<EventArgs<FtmSyncState>> UploadComplete = delegate { };

        public event EventHandler<EventArgs<FtmSyncState>> SyncStarted = delegate { };

        public event EventHandler<EventArgs<FtmSyncState>> DownloadStarting = delegate { };

        public event EventHandler<EventArgs<FtmSyncProject>> DownloadComplete = delegate { };

        public event EventHandler<EventArgs<FtmSyncProject>> MediaUploaded = delegate { };

        public event EventHandler<EventArgs<SyncStatus>> AmtRequestProcessingChanged = delegate { };

        //int1 - total, int2 - changed
        public event EventHandler<EventArgs<Tuple<long, long>>> ProcessingChanged = delegate { };

        public event EventHandler<EventArgs<FtmSyncState>> MappingsFileDownloadStarting = delegate { };

        public event EventHandler<EventArgs<Data.Project>> MappingsFileDownloaded = delegate { };

        public event EventHandler<EventArgs<FtmSyncState>> MappingsImportStarting = delegate { };

        public event EventHandler<EventArgs<int>> MappingsImportProgress = delegate { };

        public event EventHandler<EventArgs<Tuple<string, int>>> CurrentProgressTextChanged = delegate { };

        public event EventHandler<EventArgs<string>> CurrentProgressIsMargee = delegate { };

        public event EventHandler<EventArgs<Tuple<string, int>>> CurrentProgressIsBlock = delegate { };

        public event EventHandler<ProcessEventArgs> NotifyProcessChanged = delegate { };
        /// <summary>
        /// The AutoResetEvent is handed to subscribers with the message text, so a handler can
        /// signal back to whoever holds the same event object.
        /// </summary>
        public event EventHandler<EventArgs<Tuple<string, AutoResetEvent>>> Notify429Error = delegate { };

        private int _rowCount = 50;

        public bool HasPartialErrors = true;

        private readonly int _timerDefault = 60;

        /// <summary>
        /// Configuration, service and timers are set up in that order before the instance is
        /// published; an alternate manager never replaces the static Instance, so it can exist
        /// beside the main one without taking its place.
        /// </summary>
        public SyncManager(bool isAlternateSyncManager = false)
        {
            _isAlternateSyncManager = isAlternateSyncManager;
            InitializeConfiguration();
            InitializeService();
            InitializeTimers();
            if (!_isAlternateSyncManager)
                Instance = this;
        }

        public bool IsCriticalPhase { get; set; } = false;

        /// <summary>
        /// The finalizer calls Dispose(false), which releases nothing, so the log, database,
        /// service, timers and Instance are only cleaned up through an explicit Dispose call.
        /// </summary>
        ~SyncManager()
        {
            Dispose(false);
        }

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Teardown runs only for an explicit dispose: media log first, then the database and its
        /// provider, then the service proxy and timers, and last the static Instance is cleared,
        /// but only by the main manager.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                MediaSyncLog.Close();
                CloseDatabase();
                UninitializeService();
                UninitializeTimers();
                if (!_isAlternateSyncManager)
                    Instance = null;
            }
        }

        /// <summary>
        /// Delivered on the UI thread by the event broker; the changes timer runs only while the
        /// connection is online and is stopped for every other state.
        /// </summary>
        [EventSubscription("ConnectivityChanged", ThreadOption.UserInterface)]
        public void HandleConnectivityChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if (e.CurrentState == ConnectionState.Online)
            {
                _changesTimer.Start();
            }
            else
            {
                _changesTimer.Stop();
            }
        }

        public string GetConnectionString()
        {
            return ftmConnectionString;
        }

        virtual protected void OnConnectionChanged(object sender, FTM.Data.DF.Sync.SyncManager.ConnectionChangedEventArgs eventArgs)
        {
        }

        /// <summary>
        /// isInitialized and databaseClosing are reset whatever DF_OpenDatabase returns; only the
        /// supporting-component setup depends on that result.
        /// </summary>
        [Obsolete("Can be used for cases when the work with sync tables only  is required, without any writing data to data tables")]
        public virtual void OpenDatabase(string connectionString, Guid projectId, bool createIfNotExists = true)
        {
            // Assign internal variables.
            this.ftmConnectionString = connectionString;
            this.ftmProjectId = projectId;

            this.DataProvider = new DataProvider();
            bool result = this.dataProvider.DF_OpenDatabase(connectionString, createIfNotExists);
            this.isInitialized = true;

            this.databaseClosing = false;

            if (result)
                this.InitializeSupportingComponents();
        }

        /// <summary>
        /// Any sync manager that is not the DF implementation is ignored without error, leaving the
        /// current database state unchanged.
        /// </summary>
        virtual public void OpenDatabase(ISyncManager syncManager, Guid projectId, bool createIfNotExists = true)
        {
            if (syncManager is not FTM.Data.DF.Sync.SyncManager dfSyncManager)
                return;

            this.OpenDatabase(dfSyncManager, projectId, createIfNotExists);
        }

        /// <summary>
        /// The connection string is taken from the given DF sync manager, so GetConnectionString
        /// reports the same database that manager uses.
        /// </summary>
        virtual protected void OpenDatabase(FTM.Data.DF.Sync.SyncManager dfSyncManager, Guid projectId, bool createIfNotExists = true)
        {
            ftmConnectionString = dfSyncManager.ConnectionString;
            ftmProjectId = projectId;
            DataProvider = new DataProvider();
            var created = this.dataProvider.DF_OpenDatabase(dfSyncManager, createIfNotExists);
            isInitialized = true;
            databaseClosing = false;
            if (created)
                InitializeSupportingComponents();
        }

        /// <summary>
        /// The setter moves the ConnectionChanged subscription from the old provider to the new
        /// one, so replacing or nulling the provider never leaves OnConnectionChanged attached to a
        /// provider that is no longer in use.
        /// </summary>
        private DataProvider DataProvider
        {
            get => dataProvider;
            set
            {
                if (dataProvider != null)
                    dataProvider.ConnectionChanged -= OnConnectionChanged;
                dataProvider = value;
                if (dataProvider != null)
                    dataProvider.ConnectionChanged += OnConnectionChanged;
            }
        }

        /// <summary>
        /// Reverse lookup from file path to alias: the path is lower-cased before comparing, so
        /// stored values must be lower-case to match, and the first alias found is returned. With
        /// attachedDatabases holding "sync1" -&gt; "c:\a.db", both "C:\A.db" and "c:\a.db" give
        /// "sync1"; an empty path or an empty map gives null.
        /// </summary>
        public string GetMultiSyncDatabaseAlias(string path)
        {
            if (string.IsNullOrEmpty(path) ||
                this.attachedDatabases == null ||
                this.attachedDatabases.Count == 0)
                return null;

            string ret = null;
            path = path.ToLower();

            if (this.attachedDatabases.ContainsValue(path))
            {
                foreach (KeyValuePair<string, string> item in this.attachedDatabases)
                {
                    if (item.Value == path)
                    {
                        ret = item.Key;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Works with no provider open; assigning null through the DataProvider property also
        /// unhooks the connection-changed handler.
        /// </summary>
        virtual public void CloseDatabase()
        {
            this.dataProvider?.DF_CloseDatabase();

            this.DataProvider = null;
            this.isInitialized = false;
        }

        public void DeleteDatabase(string ftmFilePath, FtmSyncState syncStateToDelete)
        {
            DeleteDatabase(ftmFilePath, syncStateToDelete, true);
        }

        /// <summary>
        /// Steps run in a fixed order: remote sync removal, reading the current state, deleting the
        /// database, cleaning temp files, then removing saved project entries. File and project
        /// errors are swallowed so each later step still runs.
        /// </summary>
        public void DeleteDatabase(string ftmFilePath, FtmSyncState syncStateToDelete, bool removeSync)
        {
            bool dbExists = !string.IsNullOrEmpty(ftmFilePath) && File.Exists(ftmFilePath);

            // The server-side sync is only removed when removal is requested, a state is given,
            // the service proxy exists and the user is logged in.
            if (removeSync && syncStateToDelete != null && syncService != null)
            {
                if (FTMSecurity.IsLoggedIn)
                    RemoveSync(syncStateToDelete.SyncId, syncStateToDelete.TreeId);
            }

            // The current state is read before the database is deleted, because it can no longer
            // be read afterwards; it is only read when a provider is open and the database file
            // exists.
            FtmSyncState currentSyncState = dataProvider != null && dbExists ? this.GetCurrentState() : null;

            // With no explicit state, the state stored in the database being deleted decides which
            // temp files and projects are cleaned up.
            if (syncStateToDelete == null && dbExists)
                syncStateToDelete = currentSyncState;

            bool restartNeeded = false;
            string errorMesage = null;

            if (dbExists)
            {
                if (this.dataProvider != null)
                {
                    this.dataProvider.DeleteDatabase();
                }

                // The stored validation state is reset whenever the database file existed, even
                // when no provider was open to delete it.
                Settings.Default.SyncValidateState = SyncValidateState.Undefined;
                this.databaseName = null;
            }

            // Temp zips are matched by prefix. Ftm and sync ids use "id*.zip", while the tree id
            // uses "id_*.zip", so TreeId 12 matches "12_x.zip" but not "123_x.zip".
            if (syncStateToDelete != null)
            {
                try
                {
                    //delete the temp xml files in the temporary folder for the FTM and/or the sync id
                    DeleteTempXmlFiles(syncStateToDelete);

                    string file = string.Format("{0}*.zip", syncStateToDelete.FtmId);

                    FileUtils.DeleteFiles(FileUtils.SharedTempDirectory, file);

                    file = string.Format("{0}*.zip", syncStateToDelete.SyncId);

                    FileUtils.DeleteFiles(FileUtils.SharedTempDirectory, file);

                    file = string.Format("{0}_*.zip", syncStateToDelete.TreeId);

                    FileUtils.DeleteFiles(FileUtils.SharedTempDirectory, file);
                }
                catch
                {
                    //Do nothing
                }
            }

            // A non-positive tree id means no saved project entry, so nothing is looked up; the
            // same tree is removed from both SyncProjects stores, which are opened with different
            // first flags.
            if (syncStateToDelete != null && syncStateToDelete.TreeId > 0)
            {
                try
                {
                    using (var syncProjects = new SyncProjects(true, false))
                    {
                        var project = syncProjects.FindProject(syncStateToDelete.TreeId);

                        if (project != null)
                        {
                            syncProjects.RemoveProject(project);
                            syncProjects.SaveChanges();
                        }
                    }
                    using (var syncProjects = new SyncProjects(false, false))
                    {
                        var project = syncProjects.FindProject(syncStateToDelete.TreeId);

                        if (project != null)
                        {
                            syncProjects.RemoveProject(project);
                            syncProjects.SaveChanges();
                        }
                    }
                }
                catch
                {
                    //Do nothing
                }
            }

            if (restartNeeded)
                OnFtmRestartRequired(errorMesage);

        }

        virtual public void OnFtmRestartRequired(string msg)
        {

        }
        /// <summary>
        /// Besides files prefixed with the FTM, sync or tree id, every "*_ftmdata.zip" and
        /// "*ExtraData*.zip" in the shared temp folder is deleted, whichever tree it belongs to.
        /// Any failure stops the remaining patterns but is not rethrown.
        /// </summary>
        public void DeleteTempXmlFiles(FtmSyncState syncStateToDelete)
        {
            //delete the temp intermediary (unzipped) xml files in the temporary folder for the FTM and/or the sync id
            try
            {
                string file = string.Format("{0}*.xml", syncStateToDelete.FtmId);

                FileUtils.DeleteFiles(FileUtils.SharedTempDirectory, file);

                file = string.Format("{0}*.xml", syncStateToDelete.SyncId);

                FileUtils.DeleteFiles(FileUtils.SharedTempDirectory, file);

                file = string.Format("{0}_*.xml", syncStateToDelete.TreeId);

                FileUtils.DeleteFiles(FileUtils.SharedTempDirectory, file);

                file = "*_ftmdata.zip";

                FileUtils.DeleteFiles(FileUtils.SharedTempDirectory, file);

                file = "*ExtraData*.zip";

                FileUtils.DeleteFiles(FileUtils.SharedTempDirectory, file);
            }
            catch
            {
                //Do nothing
            }
        }

        /// <summary>
        /// Called after OpenDatabase only when opening reported success; empty here so derived
        /// managers can build on the open provider.
        /// </summary>
        virtual protected void InitializeSupportingComponents()
        {
        }

        public Exception GetLastError()
        {
            return Error;
        }

        /// <summary>
        /// Each On... method wraps its argument in an EventArgs object and raises the matching
        /// event with this manager as sender.
        /// </summary>
        public virtual void OnUploadFileStarted(FtmSyncState state)
        {
            if (UploadFileStarted != null)
                UploadFileStarted(this, new EventArgs<FtmSyncState>(state));
        }

        public virtual void OnUploadFileCompleted(FtmSyncState state)
        {
            if (UploadFileCompleted != null)
                UploadFileCompleted(this, new EventArgs<FtmSyncState>(state));
        }

        public virtual void OnUploadComplete(FtmSyncState state)
        {
            if (UploadComplete != null)
                UploadComplete(this, new EventArgs<FtmSyncState>(state));
        }

        public virtual void OnSyncStarted(FtmSyncState state)
        {
            if (SyncStarted != null)
                SyncStarted(this, new EventArgs<FtmSyncState>(state));
        }

        public virtual void OnDownloadStarting(FtmSyncState state)
        {
            if (DownloadStarting != null)
                DownloadStarting(this, new EventArgs<FtmSyncState>(state));
        }

        public virtual void OnDownloadComplete(FtmSyncProject project)
        {
            if (DownloadComplete != null)
                DownloadComplete(this, new EventArgs<FtmSyncProject>(project));
        }

        public virtual void OnMediaUploaded(FtmSyncProject project)
        {
            if (MediaUploaded != null)
                MediaUploaded(this, new EventArgs<FtmSyncProject>(project));
        }

        public virtual void OnStatusChanged(FtmSyncStatus status)
        {
            if (StatusChanged != null)
                StatusChanged(this, new EventArgs<FtmSyncStatus>(status));
        }

        public virtual void OnTreeChanged(FtmSyncState state)
        {
            if (TreeChanged != null)
                TreeChanged(this, new EventArgs<FtmSyncState>(state));
        }

        /// <summary>
        /// Raises ProcessingChanged with the total first and the changed count second, in the order
        /// the tuple comment on the event gives.
        /// </summary>
        internal void OnProcessingChanged(long total, long changed)
        {
            if (ProcessingChanged != null)
                ProcessingChanged(this, new EventArgs<Tuple<long, long>>(Tuple.Create(total, changed)));
        }

        public void OnAmtRequestProcessingChanged(SyncStatus syncStatus)
        {
            if (AmtRequestProcessingChanged != null)
                AmtRequestProcessingChanged(this, new EventArgs<SyncStatus>(syncStatus));
        }

        public void OnMappingsFileDownloadStarting(FtmSyncState state)
        {
            if (MappingsFileDownloadStarting != null)
                MappingsFileDownloadStarting(this, new EventArgs<FtmSyncState>(state));
        }

        /// <summary>
        /// Unlike the other raisers it reports whether a handler list was present to raise, so a
        /// caller can tell whether the event could be delivered.
        /// </summary>
        public bool OnMappingsFileDownloaded(Data.Project project)
        {
            if (MappingsFileDownloaded != null)
            {
                MappingsFileDownloaded(this, new EventArgs<Data.Project>(project));

                return true;
            }
            return false;
        }

        public void OnMappingsImportStarting(FtmSyncState state)
        {
            if (MappingsImportStarting != null)
                MappingsImportStarting(this, new EventArgs<FtmSyncState>(state));
        }

        public void OnMappingsImportProgress(int progress)
        {
            if (MappingsImportProgress != null)
                MappingsImportProgress(this, new EventArgs<int>(progress));
        }

        //Just send to EventManager if there are any event consumers.
        //Let the consumer determine what to do.
        public void OnNotifyProcessChanged(string progressText, int processed = -1, int total = -1)
        {
            NotifyProcessChanged?.Invoke(this, new ProcessEventArgs(progressText, processed, total));
        }

        public void OnCurrentProgressChanged(string progressTextValue, int value = -1)
        {
            if (CurrentProgressTextChanged != null)
                CurrentProgressTextChanged(this, new EventArgs<Tuple<string, int>>(new Tuple<string, int>(progressTextValue, value)));
        }

        public void OnNotify429Error(string progressTextValue, AutoResetEvent resetEvent)
        {
            if (Notify429Error != null)
                Notify429Error(this, new EventArgs<Tuple<string, AutoResetEvent>>(Tuple.Create(progressTextValue, resetEvent)));
        }

        public void OnCurrentProgressIsMargee(string progressTextValue)
        {
            if (CurrentProgressIsMargee != null)
                CurrentProgressIsMargee(this, new EventArgs<string>(progressTextValue));
        }

        /// <summary>
        /// A maxValue of zero suppresses the event, so subscribers never receive a block progress
        /// with a zero maximum.
        /// </summary>
        public void OnCurrentProgressIsBlock(string progressTextValue, int maxValue = 100)
        {
            if (CurrentProgressIsBlock != null && maxValue != 0)
                CurrentProgressIsBlock(this, new EventArgs<Tuple<string, int>>(new Tuple<string, int>(progressTextValue, maxValue)));
        }

        /// <summary>
        /// Returns false rather than throwing when no Provider is available.
        /// </summary>
        public bool ImportSyncTrackingObjectExist(int id, int linkId)
        {
            return Provider != null && Provider.ImportSyncTrackingObjectExist(id, linkId);
        }

        public void StartNewDataObjectTracking()
        {
            Provider?.StartNewDataObjectTracking();
        }

        public void EndNewDataObjectTracking()
        {
            Provider?.EndNewDataObjectTracking();
        }

        #region Sync Service
        /// <summary>
        /// Sync availability is read once from the new proxy and is not refreshed later by this
        /// method.
        /// </summary>
        private void InitializeService()
        {
            syncService = new SyncServiceAPI3Proxy();
            IsSyncAvailable = syncService.IsSyncAvailable;
        }

        private void UninitializeService()
        {
            if (syncService != null)
            {
                syncService.Dispose();
                syncService = null;
            }
        }
        #endregion

        /// <summary>
        /// Opens its own SQLite connection to the given file and drops the sync tables inside one
        /// transaction; if DeleteTables throws, Commit is skipped and disposing the transaction
        /// rolls it back. Errors are ignored, and the connection is closed in every case.
        /// </summary>
        private static void RemoveSyncInfo(string dbPath)
        {
            var connectionString = SyncDbUtil.CreateConnectionString(dbPath, NextDbUtil.GetB(7));

            using (var conn = new SQLiteConnection(connectionString.ConnectionString))
            {
                try
                {
                    conn.Open();

                    using (var trans = conn.BeginTransaction())
                    {
                        FTM.Data.DF.Sync.SyncManager.DeleteTables(conn);

                        trans.Commit();
                    }
                }
                catch
                {
                    //Ignore
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Journaling applies only when the provider's journal is the SQLite kind, the journal
        /// exists and the named table is supported; any one failing gives false.
        /// </summary>
        private bool IsJournalAllowed(string tablename)
        {
            var journalProvider = dataProvider.JournalProvider as FTM.Data.DF.SQLiteImpl.DataObjectProvider.ISQLiteJournalProvider;
            return journalProvider != null && journalProvider.IsJournalExist() && journalProvider.IsTableSupported(tablename);
        }

        /// <summary>
        /// Logs with row id 0, as the row id is not known to this caller.
        /// </summary>
        private void AddOperationToJournalIfPossible(string tableName, FTM.Data.DF.SQLiteImpl.DataObjectProvider.OpearationType operationType,
            IDictionary<string, object> initialValues)
        {
            if (IsJournalAllowed(tableName))
                AddOperationToJournal(tableName, operationType, 0, initialValues);
        }

        /// <summary>
        /// The cast result is used directly, so callers must first confirm IsJournalAllowed, as
        /// AddOperationToJournalIfPossible does.
        /// </summary>
        private void AddOperationToJournal(string tableName, FTM.Data.DF.SQLiteImpl.DataObjectProvider.OpearationType operationType, long id, IDictionary<string, object> initialValues)
        {
            (dataProvider.JournalProvider as FTM.Data.DF.SQLiteImpl.DataObjectProvider.ISQLiteJournalProvider).
                AddOperation(tableName, operationType, id, null, initialValues);
        }
        
        /// <summary>
        /// last_insert_rowid is tracked per SQLite connection, so the value only means something
        /// when it runs on the connection that did the insert; with no connection or a null result
        /// it returns 0.
        /// </summary>
        private long GetLastInsertRowId()
        {
            long res = 0;

            this.dataProvider.ExecuteAction((conn) =>
            {
                if (conn == null)
                    return;

                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "select last_insert_rowid();";
                    object obj = cmd.ExecuteScalar();
                    res = obj != null && obj != DBNull.Value ? (long)obj : 0;
                }
            });

            return res;
        }
        
        /// <summary>
        /// Only the first row is read: a query that returns any row counts as having conflicts, and
        /// the reader is disposed straight away.
        /// </summary>
        private bool HasConflictRecords(IDbCommand cmd)
        {
            bool result = false;
            using (var reader = cmd.ExecuteReader())
            {
                if (reader.Read())
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Runs lazily as an iterator: the command runs on the first MoveNext, and both command and
        /// reader stay open until enumeration ends or the enumerator is disposed. Parameters are
        /// added unnamed in list order, and rows whose first column is not a valid Guid are
        /// skipped.
        /// </summary>
        private IEnumerable<Guid> GetUidsByQuery(IDbConnection conn, String query, IEnumerable<object> parameters = null)
        {
            using (var getUidCommand = conn.CreateCommand())
            {
                getUidCommand.CommandText = query;
                if (parameters != null)
                {
                    foreach (var p in parameters)
                    {
                        var par = getUidCommand.CreateParameter();
                        par.Value = p;
                        getUidCommand.Parameters.Add(par);
                    }
                }
                using (var reader = getUidCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Guid g;
                        if (Guid.TryParse(reader.GetString(0), out g))
                        {
                            yield return g;
                        }
                    }
                }
            }
        }

        public bool IsSyncDataBaseExists()
        {
            return dataProvider?.IsDatabaseSyncTablesExist() ?? false;
        }

        /// <summary>
        /// After the table check, long.Parse throws on a non-numeric or empty id rather than
        /// returning an empty string.
        /// </summary>
        public string GetPersonAmtId(string ftmId)
        {
            if (!IsSyncDataBaseExists())
                return string.Empty;
            return GetPersonAmtId(long.Parse(ftmId));
        }
		
        public string GetPersonAmtId(long ftmId)
        {
            if (!IsSyncDataBaseExists())
                return string.Empty;
            
            return dataProvider.SyncPersonProvider.GetPersonAmtId(ftmId) ?? string.Empty;
        }
		
        /// <summary>
        /// ConfigureAwait(false) lets the continuation run on any thread, so callers must not
        /// depend on returning to the UI thread.
        /// </summary>
        public async Task<string> GetPersonAmtIdAsync(long ftmId)
        {
            if (!IsSyncDataBaseExists())
                return string.Empty;

            return await dataProvider.SyncPersonProvider.GetPersonAmtIdAsync(ftmId).ConfigureAwait(false) ?? string.Empty;
        }

		/// <summary>
		/// True only when the Amt id maps to a positive Ftm id and that person still exists in the
		/// given FTM database; the id is cast to int for that lookup.
		/// </summary>
		public bool TryGetFtmPersonIdIfExists(IDbManagersProvider ftmDatabase, string amtId, out long ftmPersonId)
        {
            ftmPersonId = GetPersonFtmId(amtId);
			return ftmPersonId > 0 && ftmDatabase.DbPersonManager.Get((int)ftmPersonId) != null;
        }

        public long GetPersonFtmId(string amtId)
        {
            if (!IsSyncDataBaseExists())
                return 0;

            return dataProvider.SyncPersonProvider.GetPersonFtmId(amtId);
        }

        /// <summary>
        /// A zero id means no mapping, so it becomes an empty string instead of "0".
        /// </summary>
        public string GetPersonFtmIdString(string amtId)
        {
            if (!IsSyncDataBaseExists())
                return string.Empty;

            long personFtmId = GetPersonFtmId(amtId);

            if (personFtmId == 0) return string.Empty;
            return personFtmId.ToString();
        }

        public FTM.Data.DF.Sync.DataObjects.Relationship GetRelationship(string ftmId)
        {
            if (!IsSyncDataBaseExists())
                return null;
            return dataProvider.SyncRelationshipProvider.GetRelationshipForFtmID(ftmId);
        }

        /// <summary>
        /// Nothing is deleted without an Amt id. Relationship notes are removed only when the Ftm
        /// id parses as a number, but the relationship row is deleted by Amt id either way.
        /// </summary>
        public void DeleteRelationship(string relationshipAmtId, string relationshipFtmId)
        {
            if (!IsSyncDataBaseExists())
                return;

            if (!string.IsNullOrEmpty(relationshipAmtId))
            {
                if (long.TryParse(relationshipFtmId, out long relationshipId))
                {
                    dataProvider.SyncNoteProvider.DeleteNoteBy(relationshipId, (int)NoteOwnerType.Relationship);
                }
                dataProvider.SyncRelationshipProvider.DeleteRelationshipByAmtID(relationshipAmtId);
            }
        }

        /// <summary>
        /// A missing record counts as changed. It is unchanged only when the stored Ftm id equals
        /// the client id and the stored type, person, other and owner ids all equal the role and
        /// the parts parsed from that client id. long.Parse throws if those parts are not numeric.
        /// </summary>
        public bool IsRelationshipChanged(Relationship relationship)
        {
            if (!IsSyncDataBaseExists())
                return false;

            bool changed = true;
            var found = dataProvider.SyncRelationshipProvider.GetRelationshipForAmtID(relationship.AmtId);
            if (found != null)
            {
                RelationshipComposite rc = new RelationshipComposite();
                rc.ParseFtmRelationship(relationship.ClientId);

                if (found.FtmID == relationship.ClientId)
                {
                    if (found.Type == (int)relationship.Role && found.PersonID == long.Parse(rc.Source) &&
                        found.OtherID == long.Parse(rc.Target) && found.OwnerID == long.Parse(rc.Id))
                    {
                        changed = false;
                    }
                }
            }

            return changed;
        }

        /// <summary>
        /// Returns 0 when the sync tables are missing or no relationship has that Amt id.
        /// </summary>
        public int GetRelationshipOwner(Relationship relationship)
        {
            int owner = 0;

            if (!IsSyncDataBaseExists())
                return owner;

            var found = dataProvider.SyncRelationshipProvider.GetRelationshipForAmtID(relationship.AmtId);
            if (found != null)
                owner = (int)found.OwnerID;

            return owner;
        }

        public string GetRelationshipAmtId(string ftmId)
        {
            if (!IsSyncDataBaseExists())
                return string.Empty;
            var ret = GetRelationship(ftmId);
            if (ret != null)
                return ret.AmtID;
            return string.Empty;
        }

        public string GetFactAmtId(string ftmId)
        {
            if (!IsSyncDataBaseExists())
                return string.Empty;
            string ret = dataProvider.SyncFactProvider.GetFactAmtId(ftmId);
            if (ret != null)
                return ret;
            return string.Empty;
        }
		
		public async Task<string> GetFactAmtIdAsync(string ftmId)
        {
            if (!IsSyncDataBaseExists())
                return string.Empty;
            var ret = await dataProvider.SyncFactProvider.GetFactAmtIdAsync(ftmId);
            if (ret != null)
                return ret;
            return string.Empty;
        }

        /// <summary>
        /// The owner id narrows the Amt id lookup to one owner; an empty string stands for no
        /// match.
        /// </summary>
        public string GetFactFtmId(string amtId, long ownerId)
        {
            if (!IsSyncDataBaseExists())
                return string.Empty;

            string ret = dataProvider.SyncFactProvider.GetFactFtmId(amtId, ownerId);
            if (ret != null)
                return ret;
            return string.Empty;
        }

        /// <summary>
        /// Returns null, not an empty list, when the tables are missing or the provider finds
        /// nothing, so callers must check for null.
        /// </summary>
        public IEnumerable<string> GetFactFtmIds(string amtId)
        {
            if (!IsSyncDataBaseExists())
                return null;

            List<string> ret = dataProvider.SyncFactProvider.GetFactFtmIds(amtId);
            if (ret != null)
                return ret;
            return null;
        }

        /// <summary>
        /// With addToDeleteTable set, the fact's Ftm id, Amt id and owner are recorded in the
        /// delete table before the fact and its dependents are removed.
        /// </summary>
        public void DeleteFact(string amtId, long ownerId, bool addToDeleteTable = false)
        {
            if (!IsSyncDataBaseExists())
                return;

            var fact = dataProvider.SyncFactProvider.GetFactForAmtId(amtId, ownerId);
            if (fact != null)
            {
                if (addToDeleteTable)
                    dataProvider.SyncFactDeleteProvider.AddFact(fact.FtmID, fact.AmtID, fact.OwnerID);
                this.DeleteFact(fact);
            }
        }

        /// <summary>
        /// Dependents go first: notes, citation references and artifact references keyed by the
        /// numeric id part of the composite Ftm id, then the fact row itself. If that id part is
        /// not numeric, only the fact row is deleted.
        /// </summary>
        public void DeleteFact(FTM.Data.DF.Sync.DataObjects.Fact entry)
        {
            if (!IsSyncDataBaseExists())
                return;

            if (entry != null)
            { 
                var fact = new FactComposite();
                fact.ParseFact(entry.FtmID);

                if (long.TryParse(fact.Id, out long factId))
                {
                    dataProvider.SyncNoteProvider.DeleteNoteBy(factId, (int)NoteOwnerType.Fact);
                    dataProvider.SyncCitationReferenceProvider.DeleteByFactId(factId);
                    dataProvider.SyncArtifactReferenceProvider.DeleteByOwnerOfType(factId, (int)FTM.Sync.Data.ArtifactReference.ReferenceType.Fact);
                }

                dataProvider.SyncFactProvider.DeleteFactByFtmID(entry.FtmID);
            }
        }

        /// <summary>
        /// Returns null when the sync tables are missing; otherwise the provider's list of Amt ids
        /// for that Ftm fact id is passed through as it is.
        /// </summary>
        public List<string> GetFactAmtIdByFtmFactId(int ftmFactId)
        {
            if (!IsSyncDataBaseExists())
                return null;

            return dataProvider.SyncFactProvider.GetFactAmtIdByFtmFactId(ftmFactId);
        }

        public string GetNoteFtmId(string amtId)
        {
            if (!IsSyncDataBaseExists())
                return string.Empty;

            return dataProvider.SyncNoteProvider.GetItemFtmId(amtId) ?? string.Empty;
        }
    }
}
