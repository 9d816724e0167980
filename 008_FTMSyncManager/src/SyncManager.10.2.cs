using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using FTM.Data.DF.Sync.DataObjects;
using FTM.Data.NextDB;
using FTM.Services;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.Sync.Data;
using FTM.Sync.Mapping;
using FTM.Sync.Shared;
using Ionic.Zip;
using WebServiceProxies;
using WebServiceProxies.SyncService;
using System.Linq;

namespace FTM.Sync.Manager
{
    /// <summary>
    /// The main class that manages the FTM Sync process
    /// </summary>
    public partial class SyncManager : IDisposable
    {
        #region Members

        /// <summary>
        /// Gets the settings for the sync.
        /// </summary>
        /// <param name="syncDbFilePath">
        /// The database the current state should refer to.
        /// </param>
        /// <param name="getRestoreEntry">If <c>true</c> get the state table entry containing restore data.</param>
        /// <returns></returns>
        public static FtmSyncState GetCurrentState(string syncDbFilePath, bool getRestoreEntry = false)
        {
            // A missing file is reported as no state rather than an error, so callers must treat
            // null as "not set up for sync".
            if (!File.Exists(syncDbFilePath))
            {
                return null;
            }

            FtmSyncState ret = null;

            // Set only when a read fails and the file does not carry the same Sync_ tables as a
            // freshly created sync database; the file is then deleted after the connection closes.
            bool deleteSyncDbOnError = false;

            using (var connection = new System.Data.SQLite.SQLiteConnection(SyncDbUtil.CreateConnectionString(syncDbFilePath).ConnectionString))
            {
                connection.Open();
                try
                {
                    using (var cmd = connection.CreateCommand())
                    {
                        try
                        {
                            ret = GetCurrentState(cmd, getRestoreEntry);
                        }
                        catch (System.Data.SQLite.SQLiteException)
                        {
                            // Probably database file that is not really a database
                            deleteSyncDbOnError = !DatabaseHasCorrectTables(syncDbFilePath);
                        }
                    }
                }
                finally
                {
                    // The connection is closed before the delete because SQLite keeps the file
                    // open while connected, and the delete would fail otherwise.
                    connection.Close();
                    if (deleteSyncDbOnError)
                    {
                        File.Delete(syncDbFilePath);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns null on any failure, including a missing table or a column of an unexpected
        /// type, so callers cannot tell "no row" from "unreadable row".
        /// </summary>
        private static FtmSyncState GetCurrentState(System.Data.SQLite.SQLiteCommand cmd, bool getRestoreEntry)
        {
            FtmSyncState ret = null;
            try
            {
                if (getRestoreEntry)
                {
                    // Id -1 is reserved for the restore entry written by
                    // UpdateForSyncFilesRestore; live entries use positive ids.
                    cmd.CommandText = "select * from [Sync_State] where Id = -1;";
                }
                else
                {
                    // Only the first matching row is read, so if several positive rows exist the
                    // one returned depends on SQLite's row order.
                    cmd.CommandText = "select * from [Sync_State] where Id > 0;";
                }
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader != null && reader.HasRows && reader.Read())
                    {
                        // Columns are read by position, so these ordinals must match the column
                        // order of the Sync_State table. Stored times are marked as UTC without
                        // conversion, so they must be written in UTC.
                        ret = new FtmSyncState
                        {
                            FileId = reader.GetGuid(1),
                            FtmId = reader.GetGuid(2),
                            TreeId = reader.GetInt64(3),
                            TreeName = reader.GetString(4),
                            TreeRights = reader.GetInt32(5),
                            LocaleId = reader.GetInt32(6),
                            TreeModified = DateTime.SpecifyKind(reader.GetDateTime(7), DateTimeKind.Utc),
                            Status = new SyncStatus()
                            {
                                State = (SyncState)reader.GetInt32(8),
                                TreeId = reader.GetInt64(3),
                                ErrorCode = reader.GetInt32(13),
                                ErrorDetails = reader.GetString(14)
                            },
                            SyncStart = DateTime.SpecifyKind(reader.GetDateTime(10), DateTimeKind.Utc),
                            SyncEnd = DateTime.SpecifyKind(reader.GetDateTime(11), DateTimeKind.Utc),
                            LastSync = DateTime.SpecifyKind(reader.GetDateTime(12), DateTimeKind.Utc),
                            IsSyncing = reader.GetBoolean(15),
                        };
                        // Column 16 is read separately so that an older table without it still
                        // yields a state; HintsSyncState then keeps its default.
                        try
                        {
                            int hintsSyncState = reader.GetInt32(16);
                            // Negative stored values are clamped to 0 before the enum cast.
                            if (hintsSyncState < 0)
                            {
                                hintsSyncState = 0;
                            }

                            ret.HintsSyncState = (HintsSyncState)hintsSyncState;
                        }
                        catch (Exception)
                        {
                            // Nothing to do
                        }
                    }

                    reader?.Close();
                }
            }
            catch (Exception)
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Updates the state begin incremental.
        /// </summary>
        public void UpdateStateBeginIncremental()
        {
            try
            {
                // Throws ApplicationException when there is no usable sync database, before any
                // state is touched.
                VerifyDatabase();

                Guid? ftmId = dataProvider.SyncStateProvider.GetFtmId();

                if (!ftmId.HasValue)
                {
                    // Without an FtmId there is no project to mark, so the call does nothing.
                    return;
                }

                using (var syncProjects = new SyncProjects(false, false))
                {
                    var state = syncProjects.FindProject(ftmId.Value);

                    if (state != null)
                    {
                        state.IsSyncing = true;
                        state.State = SyncState.Begin;
                        state.SyncStart = DateTime.UtcNow;
                        // The Unix epoch stands for "not finished yet" while the sync runs.
                        state.SyncEnd = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        state.TaskType = SyncType.Incremental;
                        syncProjects.UpdateProject(state);
                    }
                }
            }
            catch (System.Data.SQLite.SQLiteException ex)
            {
                // The extended result code is logged only when the provider has one; the exception
                // is always rethrown so callers still see the failure.
                if (dataProvider.ExtendedResultCode.HasValue)
                {
                    int ext = (int)dataProvider.ExtendedResultCode.Value;

                    SyncLog.AddLogEntry($"SQLiteException has been catched in UpdateStateBeginIncremental. Result: {ex.ErrorCode:D}, ExtResult: {ext:D}");
                }

                throw;
            }
        }

        /// <summary>
        /// Updates the sync data state
        /// </summary>
        /// <param name="syncStatus">Current sync status</param>
        /// <param name="syncFinished">True if the sync has ended</param>
        public void UpdateState(SyncStatus syncStatus, bool syncFinished = false)
        {
            // Throws when the sync database is unavailable; a missing state row is silently
            // ignored.
            VerifyDatabase();

            var state = dataProvider.SyncStateProvider.GetState();
            if (state != null)
            {
                state.ErrorCode = syncStatus.ErrorCode;
                // Null details are stored as an empty string so the text column never holds null.
                state.ErrorMessage = string.IsNullOrEmpty(syncStatus.ErrorDetails) ? string.Empty : syncStatus.ErrorDetails;
                state.SyncStatus = (int)syncStatus.State;
                // SyncEnd and IsSyncing change only when the sync has ended, so a running sync
                // stays marked as syncing.
                if (syncFinished)
                {
                    state.SyncEnd = DateTime.UtcNow;
                    state.IsSyncing = false;
                }
                dataProvider.SyncStateProvider.UpdateState(state);
            }
        }

        /// <summary>
        /// Update Tree Modified Date from the server
        /// </summary>
        public FtmSyncState UpdateOnlineTreeModified(FtmSyncState ftmSyncState)
        {
            if (ftmSyncState == null)
            {
                return null;
            }

            // Any failure, network or database, is swallowed and the state is returned with
            // whatever TreeModified it had reached.
            try
            {
                var treeAttributes = GetSyncAttributes(ftmSyncState.TreeId);
                if (treeAttributes != null)
                {
                    ftmSyncState.TreeModified = treeAttributes.DateModified;

                    // Both the project list and the Sync_State row get the server's modified date,
                    // so the local copies stay consistent.
                    using (var syncProjects = new SyncProjects(true, false))
                    {
                        var syncState = syncProjects.FindProject(ftmSyncState.TreeId);
                        if (syncState != null)
                        {
                            syncState.TreeModified = treeAttributes.DateModified;
                            syncProjects.UpdateProject(syncState);
                            syncProjects.SaveChanges();
                        }
                    }

                    State state = null;
                    state = dataProvider.SyncStateProvider.GetState();
                    if (state != null)
                    {
                        state.TreeModified = treeAttributes.DateModified;
                        dataProvider.SyncStateProvider.UpdateState(state);
                    }
                }
            }
            catch
            {
            }

            return ftmSyncState;
        }

        /// <summary>
        /// Updates the FTM state
        /// </summary>
        /// <param name="ftmState">State of the FTM.</param>
        /// <param name="syncFinished">if set to <c>true</c> [sync finished].</param>
        public void UpdateFtmState(FtmSyncState ftmState, bool syncFinished = false)
        {
            // Writes status, error and end fields first; the reread below picks up those changes
            // before adding the time fields.
            UpdateState(ftmState.Status, syncFinished);

            var state = dataProvider.SyncStateProvider.GetState();
            if (state != null)
            {
                state.SyncStart = ftmState.SyncStart;
                if (syncFinished)
                {
                    state.SyncEnd = ftmState.SyncEnd;
                }
                state.TreeModified = ftmState.TreeModified;
                state.TreeId = ftmState.TreeId;
                
                // A LastSync whose year is 1970 or earlier is treated as unset and replaced with
                // the current UTC time.
                state.LastSync = ftmState?.LastSync.Year > 1970 ? ftmState.LastSync : DateTime.UtcNow;
             
                dataProvider.SyncStateProvider.UpdateState(state);
            }
        }

        /// <summary>
        /// Updates the state and returns the updated state obect.
        /// </summary>
        ///<param name="ftmState">State of the FTM.</param>
        /// <param name="syncFinished">if set to <c>true</c> [sync finished].</param>
        /// <returns></returns>
        internal State UpdateState(FtmSyncState ftmState, bool syncFinished = false)
        {
            // Same as UpdateFtmState but copies only TreeModified; returns null when there is no
            // state row.
            UpdateState(ftmState.Status, syncFinished);

            var state = dataProvider.SyncStateProvider.GetState();
            if (state != null)
            {
                state.TreeModified = ftmState.TreeModified;
                dataProvider.SyncStateProvider.UpdateState(state);
            }

            return state;
        }

        /// <summary>
        /// Updates the sync status after complete update.
        /// </summary>
        internal State SyncComplete()
        {
            VerifyDatabase();

            State state = dataProvider.SyncStateProvider.GetState();

            if (state != null)
            {
                // LastSync marks the last completed sync and is set only here on success.
                state.LastSync = DateTime.UtcNow;
                dataProvider.SyncStateProvider.UpdateState(state);
            }

            return state;
        }

        /// <summary>
        /// Verifies the database.
        /// </summary>
        /// <exception cref="System.ApplicationException">No database.</exception>
        private void VerifyDatabase()
        {
            if (dataProvider == null || !dataProvider.VerifySyncDb())
            {
                throw new ApplicationException("No database.");
            }
        }

        /// <summary>
        /// Treats the file as a valid sync database only when its count of Sync_ tables equals the
        /// count in a freshly created empty one. Any error gives false.
        /// </summary>
        private static bool DatabaseHasCorrectTables(string dbPath)
        {
            bool ret = false;

            // Make sure the file exists (true) and is not the temporary sync mappings database (false).
            if (File.Exists(dbPath) && dbPath != FileUtils.GetTempSyncMappingsDbFilePath())
            {
                try
                {
                    int entityCount = GetTableCount(dbPath);

                    if (entityCount > 0)
                    {
                        // Create a empty database to check the number of tables in
                        int dummy = 0;
                        // The scratch database is removed afterwards; a failed delete is ignored
                        // and leaves a temp file behind.
                        string tmpDbPath = FileUtils.CreateNextTempFile("tmpSyncDbTest", "sync", ref dummy, false);
                        DataProvider.CreateEmptySyncDb(tmpDbPath, true);
                        if (File.Exists(tmpDbPath))
                        {
                            int entityCountTmp = GetTableCount(tmpDbPath);
                            if (entityCount == entityCountTmp)
                            {
                                ret = true;
                            }

                            try
                            {
                                File.Delete(tmpDbPath);
                            }
                            catch
                            {
                                // Nothing to do
                            }
                        }
                    }
                }
                catch
                {
                    // Nothing to do
                }
            }

            return ret;
        }

        /// <summary>
        /// Drops every table named Sync_ followed by anything. Returns true only if at least one
        /// table was found and all drops succeeded.
        /// </summary>
        public static bool RemoveSyncTables(string dbPath)
        {
            bool ret = false;
            using (var connection = new System.Data.SQLite.SQLiteConnection(SyncDbUtil.CreateConnectionString(dbPath, NextDbUtil.GetB(7)).ConnectionString))
            {
                try
                {
                    connection.Open();
                    using (var cmd = connection.CreateCommand())
                    {
                        List<string> syncTables = new List<string>();
                        // The '$' escape makes the underscore literal, so only names that begin
                        // with "Sync_" match. Without it, '_' would match any single character.
                        cmd.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table' and name LIKE 'Sync$_%' ESCAPE '$'";
                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader != null && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    syncTables.Add(reader.GetString(0));
                                }

                                reader.Close();
                            }
                        }

                        try
                        {
                            if (syncTables.Count > 0)
                            {
                                ret = true;
                            }

                            foreach (var syncTable in syncTables)
                            {
                                cmd.CommandText = $"DROP TABLE IF EXISTS {syncTable};";
                                cmd.ExecuteNonQuery();
                            }
                        }
                        catch
                        {
                            // A drop that fails partway leaves the tables already dropped removed,
                            // even though the method returns false.
                            ret = false; // Error or no write permission
                        }
                    }
                }
                catch
                {
                    // Nothing to do
                }
                finally
                {
                    connection.Close();
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns -1 when the count cannot be read, which DatabaseHasCorrectTables treats as "no
        /// tables".
        /// </summary>
        private static int GetTableCount(string dbPath)
        {
            int result = -1;
            using (var connection = new System.Data.SQLite.SQLiteConnection(SyncDbUtil.CreateConnectionString(dbPath).ConnectionString))
            {
                connection.Open();
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT count(*) as cnt FROM sqlite_master WHERE type = 'table' and name LIKE 'Sync$_%' ESCAPE '$'";
                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader != null && reader.HasRows && reader.Read())
                        {
                            result = reader.GetInt32(0);
                            reader.Close();
                        }
                    }
                }

                connection.Close();
            }

            return result;
        }

        /// <summary>
        /// Encrypts the file before opening it, because the connection string used afterwards
        /// expects an encrypted database.
        /// </summary>
        public static bool UpdateForSyncFilesRestore(string dbPath, Guid newFtmId)
        {
            bool ret = true;
            System.Data.SQLite.SQLiteConnection connection = null;
            try
            {
                SyncDbUtil.EncryptDatabase(dbPath);
                connection = new System.Data.SQLite.SQLiteConnection(SyncDbUtil.CreateConnectionString(dbPath).ConnectionString);
                connection.Open();
                using (var cmd = connection.CreateCommand())
                {
                    UpdateForSyncFilesRestore(cmd, newFtmId);
                }
            }
            catch
            {
                ret = false;
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                    connection = null;
                }
            }
            return ret;
        }

        /// <summary>
        /// Turns the live Sync_State row into the restore entry: any old Id -1 row is deleted first
        /// so the update cannot create a second one.
        /// </summary>
        public static bool UpdateForSyncFilesRestore(System.Data.SQLite.SQLiteCommand cmd, Guid newFtmId)
        {
            bool ret = true;

            try
            {
                // Remove old restore entry, if any
                cmd.CommandText = "delete from [Sync_State] where Id = -1;";
                cmd.ExecuteNonQuery();

                // Change database to restore target
                cmd.CommandText = "select * from [Sync_State] where Id > 0;";
                using (var reader = cmd.ExecuteReader())
                {
                    // With no live row nothing is changed and the method still returns true.
                    if (reader != null && reader.HasRows && reader.Read())
                    {
                        var lastSync = reader.GetDateTime(13);

                        // The reader must be closed before the same command runs the update.
                        reader.Close();

                        // The update has no where clause, so every remaining row becomes Id -1
                        // with the new FtmId.
                        cmd.CommandText = "update [Sync_State] set Id = -1, FtmId = @ftmId";
                        cmd.Parameters.AddWithValue("@ftmId", newFtmId.ToString());
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Set the database to the restore state (i.e. set the FtmId to passed value
        /// and save the entry in the Sync_State table with id = -1).
        /// </summary>
        /// <returns></returns>
        public bool SetStateToRestoreState()
        {
            // Returns false when there is no data provider.
            return dataProvider?.SyncStateProvider.UpdateForSyncFilesRestore(ftmProjectId) ?? false;
        }

        /// <summary>
        /// Removes the entry with id -1 from the Sync_State table.
        /// </summary>
        /// <returns></returns>
        public bool RemoveRestoreStateEntry()
        {
            // Without a database path there is no store to change, so the call returns false.
            if (string.IsNullOrEmpty(DatabasePath))
            {
                return false;
            }

            return dataProvider?.SyncStateProvider.RemoveRestoreStateEntry() ?? false;
        }

        #endregion Members

        public ISyncErrorHandler SyncErrorHandler => _syncErrorHandler;

        #region EditLock

        public bool IsAuthorizationFailed(Exception ex)
        {
            // Recognises authorization failures only by an exact match of the exception message.
            return ex.Message == StringAuthorizationFailed;
        }

        /// <summary>
        /// Gets the lock state of the data.
        /// </summary>
        /// <returns></returns>
        public SyncEditLockState GetEditLockState(long amtTreeId)
        {
            SyncEditLockState ret = new SyncEditLockState();

            var settings = GetSettings();

            // An empty recorded machine counts as the same machine, so a never-opened tree is
            // treated as local.
            ret.IsSameMachine = string.IsNullOrEmpty(settings.LastOpenedOnMachine)
                                || settings.LastOpenedOnMachine == System.Environment.MachineName;

            // The file is most recent only when it is on this machine and the recorded path is
            // empty or equals the current tree file, ignoring case.
            ret.IsMostRecentVersion = ret.IsSameMachine
                                      && (string.IsNullOrEmpty(settings.LastFtmFilePath)
                                          || settings.LastFtmFilePath.Equals(FileUtils.FtmTreeDataFilePath, StringComparison.InvariantCultureIgnoreCase));

            ret.MostRecenbtVersionMachine = settings.LastOpenedOnMachine;

            ret.MostRecentVersionFilePath = settings.LastFtmFilePath;

            // The local time of the call, not a stored time.
            ret.MostRecentVersionDateTime = DateTime.Now;

            return ret;
        }

        /// <summary>
        /// Sets the lock state of the data.
        /// </summary>
        /// <param name="lockState">State of the lock.</param>
        public void SetEditLockState(SyncEditLockState lockState)
        {
            var settings = GetSettings();

            settings.LastOpenedOnMachine = lockState.MostRecenbtVersionMachine;
            settings.LastFtmFilePath = lockState.MostRecentVersionFilePath;

            SetSetting(settings);
        }

        #endregion EditLock

        #region Sync state handling methods

        /// <summary>
        /// Authorize a sync for the current tree
        /// </summary>
        /// <param name="operation">The kind of operation you are requesting</param>
        /// <returns>true if the operation is allow</returns>
        public bool AuthorizeSync(SyncOperation operation)
        {
            try
            {
                // Any service exception is stored in Error and reported as not authorized.
                return syncService.AuthorizeSync(operation);
            }
            catch (Exception exception)
            {
                Error = exception;
            }
            return false;
        }

        /// <summary>
        /// Initiates the validate sync state.
        /// </summary>
        public void InitiateValidateSyncState()
        {
            if (!IsReady)
            {
                return;
            }

            // Validation is queued only when it has not run or last ended in error, so a pass or a
            // failure is not repeated.
            if ((Settings.Default.SyncValidateSate == SyncValidateState.None) ||
                (Settings.Default.SyncValidateSate == SyncValidateState.Error))
            {
                ThreadPool.QueueUserWorkItem(ValidateSyncState);
            }
        }

        /// <summary>
        /// Validates the synchronize state.
        /// This is to help make sure a backup of the FTM DB matches the sync data.
        /// </summary>
        /// <param name="blah">use to match ThreadPool.QueueUserWorkItem</param>
        public void ValidateSyncState(object blah)
        {
            var curSyncState = this.GetCurrentState();
            // The restore entry is read only in restore mode; otherwise it is null.
            var restoreState = Settings.Default.SyncValidateSate == SyncValidateState.RestoreMode
                ? this.GetCurrentState(true)
                : null;

            // If both curSyncState && restoreState are NULL than there is no current FtmId in the database
            if (curSyncState == null && restoreState == null)
            {
                Settings.Default.SyncValidateSate = SyncValidateState.NoCurrentFtmId;
                return;
            }

            // In restore mode the validation state is left untouched until the restore finishes.
            if (restoreState != null)
            {
                // Do not do anything if the state is in restore mode, wait until the database is properly restored.
                return;
            }

            // Force a refresh the sync attributes if failed
            bool forceRefresh = false;
            // A boxed bool from the caller asks for a forced refresh; the ThreadPool passes null,
            // which leaves it false.
            if (blah is bool?)
            {
                forceRefresh = (blah as bool?).GetValueOrDefault();
            }

            try
            {
                // A tree id of 0 or less skips the server lookup, and validation then fails with
                // GeneralError.
                var treeInfo = curSyncState.TreeId > 0 ? this.GetSyncAttributes(curSyncState.TreeId, forceRefresh) : null;
                this.ValidateSyncState(treeInfo, curSyncState, null);
                // The ownership check runs only if the step before left the state as Passed.
                ValidateSyncStateTreeForUser(treeInfo);
            }
            catch (Exception exception)
            {
                Settings.Default.SyncValidateSate = SyncValidateState.Error;
                if (IsAuthorizationFailed(exception))
                {
                    Settings.Default.SyncValidateError = SyncValidateErrorType.AuthorizationFailed;
                }
                else
                {
                    Settings.Default.SyncValidateError = SyncValidateErrorType.GeneralError;
                }
            }
        }

        /// <summary>
        /// Leaves the state as either Passed or Failed. A tree id of 0 from the server means the
        /// FtmId was not found; a null treeInfo is a general error. treeInfoException is not read.
        /// </summary>
        public void ValidateSyncState(MemberTreeAttributes treeInfo, FtmSyncState state, Exception treeInfoException)
        {
            Settings.Default.SyncValidateSate = SyncValidateState.Checking;
            Settings.Default.SyncValidateError = SyncValidateErrorType.None;
            if (treeInfo != null && treeInfo.TreeId > 0)
            {
                Settings.Default.SyncValidateSate = SyncValidateState.Passed;
            }
            else if (treeInfo != null && treeInfo.TreeId == 0)
            {
                Settings.Default.SyncValidateError = SyncValidateErrorType.TreeFtmIdNotFound;
            }
            else
            {
                Settings.Default.SyncValidateError = SyncValidateErrorType.GeneralError;
            }

            if (Settings.Default.SyncValidateSate != SyncValidateState.Passed)
            {
                Settings.Default.SyncValidateSate = SyncValidateState.Failed;
            }
        }

        /// <summary>
        /// Owner ids are compared ignoring case. When either the owner id or the user id is empty,
        /// any listed member tree with the same id passes instead.
        /// </summary>
        public void ValidateSyncStateForUser(MemberTreeAttributes treeInfo)
        {
            bool result = false;
            try
            {
                Settings.Default.SyncValidateSate = SyncValidateState.Checking;

                var credentials = WebServiceProxies.FTMSecurity.GetCredentials();

                // TreeInfo.TreeOwnerId is not null or not empty and the logged in user match
                // Get the MemberTreesAttributes from off line tree list
                if (!string.IsNullOrEmpty(treeInfo.TreeOwnerId) && !string.IsNullOrEmpty(credentials.AuthToken.UserId))
                {
                    var off_LineTreeInfo = this.GetTreeAttributes(treeInfo.TreeId, true);
                    if (!string.IsNullOrEmpty(off_LineTreeInfo?.TreeOwnerId))
                    {
                        result = off_LineTreeInfo.TreeOwnerId.ToLowerInvariant().Equals(credentials.AuthToken.UserId.ToLowerInvariant());
                    }
                }
                else
                {
                    // TreeInfo.TreeOwnerId is null or empty OR the user is not logged in
                    IEnumerable<MemberTreeAttributes> trees = this.ListMemberTrees();
                    if (trees != null)
                    {
                        foreach (var tree in trees)
                        {
                            if (tree.TreeId == treeInfo.TreeId)
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                }

                Settings.Default.SyncValidateSate = result ? SyncValidateState.Passed : SyncValidateState.Failed;
                if (!result)
                {
                    Settings.Default.SyncValidateError = SyncValidateErrorType.AuthorizationFailed;
                }
            }
            catch
            {
                // An exception, including a null treeInfo or credentials, sets Error but leaves
                // SyncValidateError unchanged.
                Settings.Default.SyncValidateSate = SyncValidateState.Error;
            }

        }

        public void ValidateSyncStateTreeForUser(MemberTreeAttributes treeInfo)
        {
            // Runs only after a Passed validation; otherwise the earlier result stands.
            if (Settings.Default.SyncValidateSate != SyncValidateState.Passed)
            {
                // SyncValidateState has failed, return with no further processing required
                return;
            }

            bool result = false;

            var credentials = FTMSecurity.GetCredentials();

            // An empty owner id or a missing user id fails the check, unlike
            // ValidateSyncStateForUser, which falls back to the member tree list.
            if (!string.IsNullOrEmpty(treeInfo?.TreeOwnerId))
            {
                // TreeInfo.TreeOwnerId is not null or not empty and the logged in user match
                if (!string.IsNullOrEmpty(credentials?.AuthToken?.UserId))
                {
                    result = treeInfo.TreeOwnerId.ToLowerInvariant().Equals(credentials.AuthToken.UserId.ToLowerInvariant());
                }
            }
            Settings.Default.SyncValidateSate = result ? SyncValidateState.Passed : SyncValidateState.Failed;
            if (!result)
            {
                Settings.Default.SyncValidateError = SyncValidateErrorType.AuthorizationFailed;
            }
        }

        #endregion Sync state handling methods

        #region Bulk Data

        /// <summary>
        /// Initiates the Bulk Upload for new projects. This will
        /// Transfer the data.sync (and any media) to the Server and try to import the
        /// data with the possible new IDs.
        /// This will only work for new projects. Returning sync data will use
        /// the Incremental Upload.
        /// </summary>
        /// <param name="projectData">The data to upload</param>
        /// <param name="extraDataFile">Additiona data, such as extra media or reports</param>
        /// <param name="importOptions">Import options e.g. restore root node flag</param>
        public void InitiateBulkUpload(Project projectData, string extraDataFile, SyncImportOptions importOptions)
        {
            if (!IsReady)
            {
                return;
            }

            // Runs the upload on the calling thread, unlike most Initiate methods, which queue
            // work.
            ProjectUpload upload = new ProjectUpload(projectData, extraDataFile);
            upload.DoUpload(importOptions);
        }

        /// <summary>
        /// Uploads the project.
        /// This will
        /// Transfer the data.sync (and any media) to the Server and try to import the
        /// data with the possible new IDs.
        /// This will only work for new projects. Returning sync data will use
        /// the Incremental Upload.
        /// </summary>
        /// <param name="projectData">The data to upload</param>
        /// <param name="extraDataFile">Additiona data, such as extra media or reports</param>
        /// <returns></returns>
        public FtmSyncState UploadProject(Project projectData, string extraDataFile)
        {
            ProjectUpload upload = new ProjectUpload(projectData, extraDataFile);
            return upload.UploadProject();
        }

        /// <summary>
        /// Initiate a download bulk operation. This will get the whole tree
        /// from the Server and save it locally (e.g. not part fo the cloud)
        /// </summary>
        public void InitiateBulkDownload(string treeName, long treeId)
        {
            if (!IsReady)
            {
                return;
            }

            // A null argument is passed to DoDownload, which means a synchronous run on this
            // thread.
            ProjectDownload download = new ProjectDownload(treeId, treeName);
            download.DoDownload(null);
        }

        /// <summary>
        /// Downloads a whole project from the server. This will get the Preferred Data
        /// Sources, the IDs, and the actual data. It will then save it to mirror database.
        /// </summary>
        /// <returns></returns>
        public FtmSyncProject DownloadProject(string treeName, long treeId)
        {
            ProjectDownload download = new ProjectDownload(treeId, treeName);
            return download.DownloadProject();
        }

        #endregion Bulk Data

        #region Export IDs

        /// <summary>
        /// Initiates a download of the IDs used in the Tree.
        /// This will update the Mirror ID state, but not the actual data.
        /// </summary>
        public void InitiateExportIds(MemberTreeAttributes treeInfo, string ftmTreeName)
        {
            if (!IsReady)
            {
                return;
            }

            ThreadPool.QueueUserWorkItem(new ExportIdsDownload(treeInfo, ftmTreeName).DoDownload);
        }

        /// <summary>
        /// Starts generation of exports (data) from Server
        /// </summary>
        /// <returns></returns>
        public FtmSyncProject ExportIds(MemberTreeAttributes treeInfo, string ftmTreeName)
        {
            ExportIdsDownload download = new ExportIdsDownload(treeInfo, ftmTreeName);
            return download.DownloadProject();
        }

        #endregion Export IDs

        #region Incremental Data

        /// <summary>
        /// Starts Incremental download from the Server. This will be a subset of the
        /// Bulk download and is meant to get a very recent version of the data for reporting only.
        /// This data should be considered to be read only and not to be synchronized.
        /// It only downloads the Persons, Spouses, Parent/Child, Facts, Sources, and Relationships.
        /// </summary>
        public void InitiateIncrementalDownload(MemberTreeAttributes treeInfo, string ftmTreeName = null, ISyncErrorHandler syncErrorHandler = null)
        {
            if (!IsReady)
            {
                return;
            }

            // The handler stays set until FreeResourcesAfterIncrementalDownload clears it.
            _syncErrorHandler = syncErrorHandler;

            ThreadPool.QueueUserWorkItem(new IncrementalDownload(treeInfo, ftmTreeName).DoDownload);
        }

        public void FreeResourcesAfterIncrementalDownload()
        {
            _syncErrorHandler = null;
        }

        /// <summary>
        /// Incrementals the download.
        /// </summary>
        /// <param name="treeInfo">The tree information.</param>
        public FtmSyncProject IncrementalDownload(MemberTreeAttributes treeInfo)
        {
            IncrementalDownload incrementalDownload = new IncrementalDownload(treeInfo);
            return incrementalDownload.DownloadProject();
        }

        /// <summary>
        /// Initiate the Full Incremental download. This will download the whole tree in
        /// Incremental style. We do not mirror yet, just setting up a way to get the data
        /// down in a safe manner.
        /// </summary>
        public void InitiateFullIncrementalDownload()
        {
            if (!IsReady)
            {
                return;
            }

            ThreadPool.QueueUserWorkItem(new FullIncrementalDownload().DoDownload);
        }

        /// <summary>
        /// Downloads the whole tree in incremental style.
        /// </summary>
        /// <returns>The download.</returns>
        public FtmSyncProject FullIncrementalDownload()
        {
            FullIncrementalDownload incrementalDownload = new FullIncrementalDownload();
            return incrementalDownload.DownloadProject();
        }

        public void InitiateIncrementalValidateUpload(Project projectData)
        {
            if (!IsReady)
            {
                return;
            }

            ThreadPool.QueueUserWorkItem(new IncrementalValidateUpload(projectData).DoUpload);
        }

        public FtmSyncState IncrementalValidateUpload(Project projectData)
        {
            IncrementalValidateUpload incrementalValidateUpload = new IncrementalValidateUpload(projectData);
            return incrementalValidateUpload.UploadProject();
        }

        /// <summary>
        /// Initiates the Incremental upload. This takes the new data and uploads it
        /// to the Server in a standardized manner for processing. This data will not
        /// be reflected in the Server, but sent directly to an import queue where
        /// it mirrored in to the current database.
        /// </summary>
        /// <param name="projectData">Project data to upload</param>
        /// <param name="extraDataFile">Additional data, such as media or reports</param>
        public void InitiateIncrementalUpload(Project projectData, string extraDataFile)
        {
            // Preparation and start are split so callers can pass media paths through
            // PrepareIncrementalUpload.
            PrepareIncrementalUpload(projectData, extraDataFile, null);
            StartIncrementalUpload();
        }

        public void PrepareIncrementalUpload(Project projectData, string extraDataFile, Dictionary<int, string> mediasLocalPathes)
        {
            if (!IsReady)
            {
                return;
            }

            // A prepared upload replaces any earlier one not yet ended.
            _incrementalUpload = new IncrementalUpload(projectData, extraDataFile, mediasLocalPathes);
        }

        public void StartIncrementalUpload()
        {
            if (!IsReady)
            {
                return;
            }
            // Needs PrepareIncrementalUpload first; when IsReady was false during preparation, the
            // upload field may still be null.
            ThreadPool.QueueUserWorkItem(_incrementalUpload.DoUpload);
        }

        /// <summary>
        /// Returns null when no upload is prepared.
        /// </summary>
        public Dictionary<int, Tuple<Exception, string>> GetUploadedMediaFilesErrors()
        {
            return _incrementalUpload?.MediaFilesErrors;
        }

        public void EndIncrementalSync()
        {
            if (_incrementalUpload != null)
            {
                this._incrementalUpload.EndIncremenalSync();
                _incrementalUpload = null;
            }
        }

        public void ImportOnlineDataComplete(DateTime modificationDate)
        {
            // Expects a current state; with no sync database this dereferences null.
            FtmSyncState ftmState = this.GetCurrentState();
            ftmState.TreeModified = modificationDate;
            UpdateState(ftmState, false);

            using (var syncProjects = new SyncProjects(true, false))
            {
                var state = syncProjects.FindProject(ftmState.TreeId);
                if (state != null)
                {
                    state.TreeModified = ftmState.TreeModified;
                    syncProjects.UpdateProject(state);
                }
            }
        }

        /// <summary>
        /// Uploads project in incremental manner
        /// </summary>
        /// <param name="projectData">Project data to upload</param>
        /// <param name="extraDataFile">Additional data, such as media or reports</param>
        /// <returns></returns>
        public FtmSyncState IncrementalUpload(Project projectData, string extraDataFile)
        {
            IncrementalUpload incrementalUpload = new IncrementalUpload(projectData, extraDataFile);
            return incrementalUpload.UploadProject();
        }


        public void InitiateMediaUpload(Project projectData)
        {
            if (!IsReady)
            {
                return;
            }

            ThreadPool.QueueUserWorkItem(new ProjectMediaUpload(projectData).DoUpload);
        }

        public FtmSyncState MediaUpload(Project projectData)
        {
            ProjectMediaUpload mediaUpload = new ProjectMediaUpload(projectData);
            return mediaUpload.UploadProject();
        }

        public bool MediaAPI3UploadRemoveTempMedia(Project projectData, string tempMediaAMTId)
        {
            ProjectMediaUpload mediaUpload = new ProjectMediaUpload(projectData);
            return mediaUpload.RemoveTempMediaByAmtID(tempMediaAMTId);
        }

        #endregion Incremental Data

        #region Utility Methods

        /// <summary>
        /// Gets the state of the online sync.
        /// </summary>
        public FtmSyncState GetOnlineState()
        {
            CheckOnlineState();
            return GetCurrentState();
        }

        /// <summary>
        /// This refreshes the _onlineVersionHasChanges variable so pages using
        /// the Overview class "HasChanges()" are correct.
        ///
        /// This intentionally has no parameters no return value so it can be used
        /// in a background thread.
        /// </summary>
        public void UpdateOnlineVersionHasChanges()
        {
            bool hasChanges = CheckOnlineState();
            // A volatile write so threads reading the flag see the new value.
            System.Threading.Volatile.Write(ref _onlineVersionHasChanges, hasChanges);
        }

        /// <summary>
        /// Checks the sync status by asking the server.
        /// </summary>
        /// <param name="syncId">The sync id to check</param>
        public SyncStatus CheckStatus(Guid syncId)
        {
            return syncService.CheckSyncStatus(syncId);
        }

        /// <summary>
        /// Aborts the sync on the Server. This is denotes and unknown error and will
        /// leave the data in an unknown state on the server. Use only in case of errors
        /// that are unknown and that you cannot recover from.
        /// </summary>
        /// <param name="syncId"></param>
        public void AbortSync(Guid syncId)
        {
            // In an incremental sync only the first abort or cancel reaches the server. Later
            // calls are logged and skipped, but the local syncing flag is still reset.
            if (!_isIncrementalSync || !_incrementalSyncHasBeenAbortedOrCancelled)
            {
                MakeSyncCancel();
                syncService.AbortSync(syncId);
            }
            else
            {
                SyncLog.AddLogEntry("Redundant abort sync call");
            }
            this.dataProvider?.ResetIsSyncingState();
        }

        /// <summary>
        /// Aborts the sync on the Server using the current sync id.
        /// </summary>
        public void AbortSync()
        {
            // Throws if there is no current state.
            var ftmState = GetCurrentState();
            AbortSync(ftmState.SyncId);
        }

        /// <summary>
        /// Cancels the syncronizatioj on Server. This should be called whenever the user
        /// explicility halts the sync or when any error conditiuon occurs. This also handles
        /// Server errors that the user should decide if they should cancel the sync.
        /// </summary>
        /// <param name="syncId"></param>
        public void CancelSync(Guid syncId)
        {
            if (!_isIncrementalSync || !_incrementalSyncHasBeenAbortedOrCancelled)
            {
                MakeSyncCancel();
                syncService.CancelSync(syncId);
            }
            else
            {
                SyncLog.AddLogEntry("Redundant cancel sync call");
            }
            this.dataProvider?.ResetIsSyncingState();
        }
        
        /// <summary>
        /// Cancels the sync by calling the web server using the current sync id.
        /// </summary>
        public void CancelSync()
        {
            var ftmState = this.GetCurrentState();
            this.CancelSync(ftmState.SyncId);
        }

        public event EventHandler SyncCanceled;

        public bool IncrementalSyncHasBeenAbortedOrCancelled => _incrementalSyncHasBeenAbortedOrCancelled;

        /// <summary>
        /// Make IncrementalSync get canceled.
        /// </summary>
        public void MakeSyncCancel()
        {
            // The flag is never cleared here, so later abort or cancel calls in an incremental
            // sync are skipped.
            _incrementalSyncHasBeenAbortedOrCancelled = true;
            SyncCanceled?.Invoke(this, new EventArgs());
        }

        #endregion Utility Methods

        #region Administratative any

        /// <summary>
        /// gets a sync attribute object
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="forceMatchBlankMachineName">force a match when the machine name is blank</param>
        /// <param name="forceMatchAnyMachineName">failsafe(force) match on any thing when the machine name do not match</param>
        /// <returns></returns>
        public SyncAttributes GetSyncRecordForMachine(MemberTreeAttributes tree, bool forceMatchBlankMachineName = false, bool forceMatchAnyMachineName = false)
        {
            // No sync records, or a null tree, gives null.
            if (tree == null || tree.Syncs == null || tree.Syncs.Length == 0)
            {
                return null;
            }

            FtmSyncState ftmSyncState = this.GetCurrentState();

            SyncAttributes ret = null;

            // An exact machine match, ignoring case, wins at once. Otherwise the last record that
            // passes a force rule is returned, and forceMatchAnyMachineName accepts any record.
            foreach (var sync in tree.Syncs)
            {
                if (sync.MachineName.Equals(MyContext.Current.MachineName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return sync;
                }

                if (forceMatchBlankMachineName && string.IsNullOrEmpty(sync.MachineName))
                {
                    ret = sync;
                }
                else if (forceMatchAnyMachineName)
                {
                    ret = sync;
                }
            }

            return ret;
        }

        public IEnumerable<MemberTreeAttributes> ListMemberTreesFullData(Action<List<MemberTreeAttributes>> addTreesPortion)
        {
            return (syncService.ListMemberTreesFullData(addTreesPortion));
        }

        public IEnumerable<MemberTreeAttributes> ListMemberTrees()
        {
            return (syncService.ListMemberTrees());
        }

        #endregion Administratative any
    }
}
