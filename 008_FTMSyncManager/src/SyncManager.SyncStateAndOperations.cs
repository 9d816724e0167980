/*
 * Keeps the local sync-state record of a tree database, checks it against the online tree, and
 * starts upload and download jobs. Validation writes its outcome to
 * Settings.Default.SyncValidateState and SyncValidateError, which later steps read back: the owner
 * check only proceeds when the earlier step left IsValid. The stored state is one Sync_State
 * record read and written through dataProvider.SyncStateProvider; the static overloads instead
 * open the SQLite file directly, where the row with Id -1 is the restore entry and rows with Id >
 * 0 hold the live state. Several Initiate methods check IsReady, build a job object and queue its
 * DoUpload or DoDownload on the thread pool; the bulk ones run it on the calling thread.
 * Incremental upload is split into Prepare and Start, which share _incrementalUpload until
 * EndIncrementalSync drops it.
 */
namespace FTM.Sync.Manager
{
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using WebServiceProxies;
    using FTM.Services;
    using FTM.Shared;
    using FTM.Shared.Services;
    using FTM.Sync.Data;
    using FTM.Sync.Mapping;
    using Settings = FTM.Shared.Settings;
    using FTM.Sync.Shared;
    using TaldaTor.Shared.Interfaces;

    public partial class SyncManager : IDisposable
    {
        /// <summary>
        /// Starts a background validation only from NeedsValidating or Unchecked, so a state that
        /// is already IsValid, Validating or in error is left as is until something resets it to
        /// one of those two values.
        /// </summary>
        public void InitiateValidateSyncState()
        {
            if (!IsReady)
            {
                return;
            }
            if (Settings.Default.SyncValidateState == SyncValidateState.NeedsValidating || Settings.Default.SyncValidateState == SyncValidateState.Unchecked)
            {
                // The work item gets null as its argument, so ValidateSyncState(object) runs with
                // checkTreeInfo false.
                System.Threading.ThreadPool.QueueUserWorkItem(ValidateSyncState, null);
            }
        }

        // ThreadPool callback, so the argument is required
        public void ValidateSyncState(object blah)
        {
            // Offline there is nothing to check against; resetting to Unchecked with no error lets
            // a later InitiateValidateSyncState queue validation again.
            if (workingOffline)
            {
                Settings.Default.SyncValidateState = SyncValidateState.Unchecked;
                Settings.Default.SyncValidateError = SyncValidateErrorType.None;
                return;
            }

            // The restore entry is looked up only when the settings say a restore succeeded;
            // otherwise ftmRestoreState stays null and only the live state decides what happens.
            FtmSyncState ftmState = GetCurrentState();
            // If there is a restore state, then just return because we aren't really open
            FtmSyncState ftmRestoreState = (Settings.Default.SyncValidateState == SyncValidateState.RestoreSuccessful)
                ? GetCurrentState(true)
                : null;
            // With neither state, validation is marked IsInvalid and stops; SyncValidateError
            // keeps whatever value it had before.
            if (ftmState == null && ftmRestoreState == null)
            {
                // We are probably in the wrong tree, so need to try re-downloading the tree from the website
                // rather than just refresh the data (which wouldn't change anything).
                Settings.Default.SyncValidateState = SyncValidateState.IsInvalid;
                return;
            }
            // If there is a restore state, then just return because we aren't really open
            if (ftmRestoreState != null)
            {
                return;
            }
            bool checkTreeInfo = false;
            // The pattern matches a boxed bool, so a caller can pass true or false directly; null
            // from the thread pool, or any other type, leaves checkTreeInfo false.
            if (blah is bool?)
            {
                checkTreeInfo = (blah as bool?).GetValueOrDefault(false);
            }
            try
            {
                // A TreeId of 0 or less skips the online lookup, and the null then makes
                // ValidateSyncState record Unknown and ValidateError.
                var memberTreeInfo = ftmState.TreeId > 0 ? GetSyncAttributes(ftmState.TreeId, checkTreeInfo) : null;
                // The order matters: ValidateSyncState sets IsValid only for a positive online
                // TreeId, and ValidateSyncStateTreeForUser returns at once unless it finds
                // IsValid, so the owner check runs only for a tree that was found.
                ValidateSyncState(memberTreeInfo, ftmState, null);
                ValidateSyncStateTreeForUser(memberTreeInfo);
            }
            catch (Exception exc)
            {
                // Any exception from the lookup or either check leaves the state Unchecked, so a
                // later InitiateValidateSyncState retries; only the message decides whether the
                // error is reported as an account problem.
                Settings.Default.SyncValidateState = SyncValidateState.Unchecked;
                if (IsAuthorizationFailed(exc))
                {
                    Settings.Default.SyncValidateError = SyncValidateErrorType.WrongFenberaAccount;
                }
                else
                {
                    Settings.Default.SyncValidateError = SyncValidateErrorType.Unknown;
                }
            }
        }

        public bool IsAuthorizationFailed(Exception ex)
        {
            // An exact, case-sensitive comparison of the message; an exception that wraps the
            // authorization failure, or has any other text, counts as not authorized-failed.
            return ex.Message == StringAuthorizationFailed;
        }

        public SyncEditLockState GetEditLockState(long amtTreeId)
        {
            // Built only from the stored settings. Example: settings name machine "A" and path P;
            // running on "A" with FtmTreeDataFilePath equal to P in other casing gives
            // IsSameMachine and IsMostRecentVersion both true.
            SyncEditLockState lockState = new SyncEditLockState();

            var setting = GetSettings();
            // An empty stored machine name counts as this machine, so a tree never locked before
            // is treated as owned here.
            lockState.IsSameMachine = string.IsNullOrEmpty(setting.LastOpenedOnMachine) || 
                setting.LastOpenedOnMachine == Environment.MachineName;
            // Being the most recent version requires the same machine and either no stored path or
            // the same path ignoring case; another machine always gives false.
            lockState.IsMostRecentVersion = lockState.IsSameMachine && 
                (string.IsNullOrEmpty(setting.LastFtmFilePath) || setting.LastFtmFilePath.Equals(FileUtils.FtmTreeDataFilePath, StringComparison.InvariantCultureIgnoreCase));
            lockState.MostRecenbtVersionMachine = setting.LastOpenedOnMachine;
            lockState.MostRecentVersionFilePath = setting.LastFtmFilePath;
            // The timestamp is the current local time, not a stored value.
            lockState.MostRecentVersionDateTime = DateTime.Now;

            return lockState;
        }

        public void SetEditLockState(SyncEditLockState lockState)
        {
            // Writes back only the machine name and file path; the date in lockState is not
            // stored, and SetSetting persists the changed settings object.
            var setting = GetSettings();
            setting.LastOpenedOnMachine = lockState.MostRecenbtVersionMachine;
            setting.LastFtmFilePath = lockState.MostRecentVersionFilePath;

            SetSetting(setting);
        }

        public bool AuthorizeSync(SyncOperation operation)
        {
            try {
                // A false result means either that the service refused or that the call threw;
                // Error is written only in the second case, so a value there may come from an
                // earlier call.
                return syncService.AuthorizeSync(operation);
            } catch (Exception exc) {
                this.Error = exc;
            }
            return false;
        }

        /// <summary>
        /// Validates the sync state from the tree information
        /// </summary>
        /// <param name="treeInfo"></param>
        /// <param name="state"></param>
        /// <param name="treeInfoException"></param>
        public void ValidateSyncState(FTM.Services.MemberTreeAttributes treeInfo, FtmSyncState state, Exception treeInfoException = null)
        {
            // Always ends in one of two states. Cases: a positive TreeId gives IsValid with no
            // error; TreeId 0 gives InvalidTree; null or a negative TreeId gives Unknown. Every
            // case other than IsValid becomes ValidateError.
            Settings.Default.SyncValidateState = SyncValidateState.Validating;
            Settings.Default.SyncValidateError = SyncValidateErrorType.None;
            if ((treeInfo != null) && (treeInfo.TreeId > 0))
            {
                Settings.Default.SyncValidateState = SyncValidateState.IsValid;
            }
            else if ((treeInfo != null) && (treeInfo.TreeId == 0))
            {
                Settings.Default.SyncValidateError = SyncValidateErrorType.InvalidTree;
            }
            else
            {
                Settings.Default.SyncValidateError = SyncValidateErrorType.Unknown;
            }
            if (Settings.Default.SyncValidateState != SyncValidateState.IsValid)
            {
                Settings.Default.SyncValidateState = SyncValidateState.ValidateError;
            }
        }

        public void ValidateSyncStateForUser(FTM.Services.MemberTreeAttributes treeInfo)
        {
            // Any exception, including a null treeInfo or a missing AuthToken, ends in the catch
            // and sets Unchecked, leaving SyncValidateError as it was.
            bool matched = false;
            try
            {
                Settings.Default.SyncValidateState = SyncValidateState.Validating;
                // First, test the authorization token to confirm this user is allowed to sync this tree
                FTMSecurityContext securityContext = FTMSecurity.GetCredentials();
                // When both owner and user ids are known, the owner is re-read from the service
                // rather than taken from treeInfo; otherwise the fallback only asks whether the
                // tree is among the member's listed trees.
                if ((!string.IsNullOrEmpty(treeInfo.TreeOwnerId)) && (!string.IsNullOrEmpty(securityContext.AuthToken.UserId)))
                {
                    FTM.Services.MemberTreeAttributes ftmTree = GetTreeAttributes(treeInfo.TreeId, true);
                    if (!string.IsNullOrEmpty(ftmTree?.TreeOwnerId))
                    {
                        // The ids are compared after ToLowerInvariant, so "ABC" and "abc" match.
                        matched = (ftmTree.TreeOwnerId.ToLowerInvariant()).Equals(securityContext.AuthToken.UserId.ToLowerInvariant());
                    }
                }
                else
                {
                    // A null list leaves matched false, which then reads as the wrong account.
                    IEnumerable<FTM.Services.MemberTreeAttributes> trees = ListMemberTrees();
                    if (trees != null)
                    {
                        foreach (FTM.Services.MemberTreeAttributes tree in trees)
                        {
                            if (tree.TreeId == treeInfo.TreeId)
                            {
                                matched = true;
                                break;
                            }
                        }
                    }
                }
                // A mismatch sets both ValidateError and WrongFenberaAccount; a match sets IsValid
                // and leaves the error value untouched.
                Settings.Default.SyncValidateState = (matched ? SyncValidateState.IsValid : SyncValidateState.ValidateError);
                if (!matched)
                {
                    Settings.Default.SyncValidateError = SyncValidateErrorType.WrongFenberaAccount;
                }
            }
            catch
            {
                Settings.Default.SyncValidateState = SyncValidateState.Unchecked;
            }
        }

        /// <summary>
        /// Tries to just validate only the tree for this user.
        /// </summary>
        public void ValidateSyncStateTreeForUser(FTM.Services.MemberTreeAttributes treeInfo)
        {
            // Acts only on a state an earlier step left IsValid; anything else is left for that
            // step's result to stand.
            if (Settings.Default.SyncValidateState != SyncValidateState.IsValid)
            {
                return;
            }

            bool matched = false;
            FTMSecurityContext securityContext = FTMSecurity.GetCredentials();
            // Compares treeInfo's own owner id with the signed-in user without another service
            // call; the null-conditional checks make missing data count as a mismatch instead of
            // throwing.
            if (!string.IsNullOrEmpty(treeInfo?.TreeOwnerId))
            {
                if (!string.IsNullOrEmpty(securityContext?.AuthToken?.UserId))
                {
                    matched = (treeInfo.TreeOwnerId.ToLowerInvariant()).Equals(securityContext.AuthToken.UserId.ToLowerInvariant());
                }
            }
            // Example: owner "ABC" and user "abc" stay IsValid; an empty owner id or a missing
            // token gives ValidateError with WrongFenberaAccount.
            Settings.Default.SyncValidateState = (matched ? SyncValidateState.IsValid : SyncValidateState.ValidateError);
            if (!matched)
            {
                Settings.Default.SyncValidateError = SyncValidateErrorType.WrongFenberaAccount;
            }
        }

        #region Project Sync Methods

        #region ValidateUpload

        public void InitiateBulkUpload(Project projectData, string extraDataFile, SyncImportOptions importOptions)
        {
            // Returns without doing anything when not ready; otherwise DoUpload runs on the
            // calling thread, not on the pool.
            if (!IsReady)
            {
                return;
            }
            ProjectUpload projectUpdate = new ProjectUpload(projectData, extraDataFile, null, null);
            projectUpdate.DoUpload(importOptions);
        }

        public FtmSyncState UploadProject(Project projectData, string extraDataFile)
        {
            // The same upload with no IsReady check, returning the resulting state to the caller.
            ProjectUpload projectUpdate = new ProjectUpload(projectData, extraDataFile, null, null);
            return projectUpdate.UploadProject();
        }

        #endregion ValidateUpload

        #region Download

        public void InitiateBulkDownload(string treeName, long treeId)
        {
            if (!IsReady)
            {
                return;
            }
            // DoDownload is given null and runs on the calling thread.
            ProjectDownload projectDownload = new ProjectDownload(treeId, treeName);
            projectDownload.DoDownload(null);
        }

        public FtmSyncProject DownloadProject(string treeName, long treeId)
        {
            // Synchronous and without the IsReady check; the download result is returned.
            ProjectDownload projectDownload = new ProjectDownload(treeId, treeName);
            return projectDownload.DownloadProject();
        }

        public void InitiateExportIds(FTM.Services.MemberTreeAttributes treeInfo, string ftmTreeName)
        {
            if (!IsReady)
            {
                return;
            }
            // Unlike the bulk download, this job is queued, so the call returns before the export
            // has run.
            ExportIdsDownload projectDownload = new ExportIdsDownload(treeInfo, ftmTreeName);
            ThreadPool.QueueUserWorkItem(new WaitCallback(projectDownload.DoDownload));
        }

        public FtmSyncProject ExportIds(FTM.Services.MemberTreeAttributes treeInfo, string ftmTreeName)
        {
            ExportIdsDownload projectDownload = new ExportIdsDownload(treeInfo, ftmTreeName);
            // Runs the same export on the calling thread and returns its result.
            return projectDownload.DownloadProject();
        }

        #endregion Download

        #endregion Project Sync Methods

        #region Sync State Operations

        public void SetSyncState(FtmSyncState bulkState, bool afterBulkOperation = true)
        {
            // Throws ApplicationException before anything is deleted when there is no usable sync
            // database.
            VerifyDatabase();
            // The existing stored state is deleted before the new one is added.
            dataProvider.SyncStateProvider.DeleteState();
            // Only after a bulk operation and only when no hint state was set: a download becomes
            // Pulled and an upload Pushed, and any other task type stays None. The caller's
            // bulkState object is changed in place.
            if (afterBulkOperation && (bulkState.HintsSyncState == HintsSyncState.None))
            {
                if (bulkState.TaskType == SyncType.BulkDownload)
                {
                    bulkState.HintsSyncState = HintsSyncState.Pulled;
                }
                else if (bulkState.TaskType == SyncType.BulkUpload)
                {
                    bulkState.HintsSyncState = HintsSyncState.Pushed;
                }
            }



            // The new record marks the operation finished: not syncing, status Ok, errors cleared,
            // end time now in UTC. An empty FileId is replaced by a new Guid, so the stored FileId
            // is never empty.
            var state = new FTM.Data.DF.Sync.DataObjects.State()
            {
                IsSyncing = false,
                FileId = (bulkState.FileId == Guid.Empty ? Guid.NewGuid() : bulkState.FileId),
                FtmId = bulkState.FtmId,
                SyncStatus = (int)SyncState.Ok,
                SyncStart = bulkState.SyncStart,
                SyncEnd = DateTime.UtcNow,
                SyncType = 0,
                LocaleId = bulkState.LocaleId,
                LastSync = bulkState.LastSync,
                ErrorCode = 0,
                ErrorMessage = string.Empty,
                TreeName = bulkState.TreeName,
                TreeId = bulkState.TreeId,
                TreeModified = bulkState.TreeModified,
                TreeRights = bulkState.TreeRights,
                HintsSyncState = (int)bulkState.HintsSyncState
            };
            // Add the new state
            dataProvider.SyncStateProvider.AddState(state);
            // Marks validation as passed directly, without consulting the service.
            Settings.Default.SyncValidateState = SyncValidateState.IsValid;
            if (afterBulkOperation)
            {
                // After a bulk operation the same state is also written into the project list and
                // saved there.
                using (SyncProjects projects = new SyncProjects(true))
                {
                    projects.UpdateProject(bulkState);
                    projects.SaveChanges();
                }
            }
        }

        /// <summary>
        /// The same, the tree's locale being the language the program runs in.
        /// </summary>
        public void UpdateSyncState(Guid projectId, string treeName, int treeRights)
        {
            // CurrentUICulture.LCID supplies the locale id for the four-argument overload.
            UpdateSyncState(projectId, treeName, treeRights, System.Globalization.CultureInfo.CurrentUICulture.LCID);
        }

        /// <summary>
        /// Records that a sync has started for a project whose online tree is not yet known:
        /// IsSyncing true and TreeId 0. The 1970 UTC dates stand for "not set"; UpdateFtmState
        /// replaces a LastSync of year 1970 or earlier with the current time.
        /// </summary>
        public void UpdateSyncState(Guid projectId, string treeName, int treeRights, int localeId)
        {
            VerifyDatabase();

            var state = new FTM.Data.DF.Sync.DataObjects.State()
            {
                IsSyncing = true,
                FileId = Guid.Empty,
                FtmId = projectId,
                SyncStatus = (int)SyncState.Ok,
                SyncStart = DateTime.UtcNow,
                SyncEnd = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc),
                SyncType = 0,
                LocaleId = localeId,
                LastSync = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc),
                ErrorCode = 0,
                ErrorMessage = string.Empty,
                TreeName = treeName,
                TreeId = 0,
                TreeModified = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc),
                TreeRights = treeRights,
                HintsSyncState = (int)HintsSyncState.None
            };
            // Add the new state
            dataProvider.SyncStateProvider.DeleteState();
            // Delete then add replaces the previous state with this one; VerifyDatabase above
            // throws first when there is no database.
            dataProvider.SyncStateProvider.AddState(state);
        }

        public FtmSyncState GetCurrentState()
        {
            return GetCurrentState(false);
        }

        public FtmSyncState GetCurrentState(bool getRestoreEntry)
        {
            // Returns null when there is no provider, its data is not available, or the sync
            // tables do not exist, as well as when no state is stored.
            FtmSyncState ftmSyncState = null;
            if (dataProvider?.IsDataAvailable == true && dataProvider.IsDatabaseSyncTablesExist())
            {
                FTM.Data.DF.Sync.DataObjects.State syncState = dataProvider.SyncStateProvider.GetState(getRestoreEntry);
                if (syncState != null)
                {
                    // SpecifyKind only labels the stored times as UTC and does not shift them; a
                    // negative stored hint value is read as 0.
                    ftmSyncState = new FtmSyncState()
                    {
                        FileId = syncState.FileId,
                        FtmId = syncState.FtmId,
                        TreeId = syncState.TreeId,
                        TreeName = syncState.TreeName,
                        TreeRights = syncState.TreeRights,
                        LocaleId = syncState.LocaleId,
                        TreeModified = syncState.TreeModified,
                        Status = new FTM.Services.SyncStatus
                        {
                            State = (SyncState)syncState.SyncStatus,
                            TreeId = syncState.TreeId,
                            ErrorCode = syncState.ErrorCode,
                            ErrorDetails = syncState.ErrorMessage
                        },
                        SyncStart = DateTime.SpecifyKind(syncState.SyncStart, DateTimeKind.Utc),
                        SyncEnd = DateTime.SpecifyKind(syncState.SyncEnd, DateTimeKind.Utc),
                        LastSync = DateTime.SpecifyKind(syncState.LastSync, DateTimeKind.Utc),
                        IsSyncing = syncState.IsSyncing,
                        HintsSyncState = (HintsSyncState)(syncState.HintsSyncState < 0 ? 0 : syncState.HintsSyncState),
                    };
                }
            }
            return ftmSyncState;
        }

        /// <summary>
        /// Gets the current state of the FTM sync process
        /// </summary>
        /// <param name="syncDbFilePath"></param>
        /// <param name="getRestoreEntry"></param>
        /// <returns></returns>
        public static FtmSyncState GetCurrentState(string syncDbFilePath, bool getRestoreEntry = false)
        {
            // If the file doesn't exist, don't bother trying to connect to it
            if (!File.Exists(syncDbFilePath))
            {
                return null;
            }
            FtmSyncState ftmSyncState = null;
            bool deleteBadFile = false;
            // Opening the connection is outside the try, so a failure to open reaches the caller
            // instead of giving null.
            using (SQLiteConnection conn = new SQLiteConnection(SyncDbUtil.CreateConnectionString(syncDbFilePath).ConnectionString))
            {
                conn.Open();
                try
                {
                    using (SQLiteCommand cmd = conn.CreateCommand())
                    {
                        try
                        {
                            // The command overload catches every exception itself and returns
                            // null, so the catch here acts only on an SQLiteException that still
                            // reaches this level.
                            ftmSyncState = GetCurrentState(cmd, getRestoreEntry);
                        }
                        catch (SQLiteException)
                        {
                            // Determine whether this is actually a SYNC file, as we just opened it...
                            deleteBadFile = DatabaseHasCorrectTables(syncDbFilePath) == false;
                        }
                    }
                }
                finally
                {
                    // The connection is closed before the delete so the file is no longer held
                    // open; a correct sync file is never deleted here.
                    conn.Close();
                    if (deleteBadFile)
                    {
                        File.Delete(syncDbFilePath);
                    }
                }
            }
            return ftmSyncState;
        }

        /// <summary>
        /// Gets the current state of the FTM sync process
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="getRestoreEntry"></param>
        /// <returns></returns>
        private static FtmSyncState GetCurrentState(SQLiteCommand cmd, bool getRestoreEntry)
        {
            FtmSyncState ftmSyncState = null;
            try
            {
                if (getRestoreEntry)
                {
                    // The row with Id -1 is the restore entry and rows with Id > 0 the live state;
                    // only the first row returned is read.
                    cmd.CommandText = "select * from [Sync_State] where Id = -1;";
                }
                else
                {
                    cmd.CommandText = "select * from [Sync_State] where Id > 0;";
                }
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    if ((reader != null) && reader.HasRows && reader.Read())
                    {
                        // Columns are read by position: 1 FileId, 2 FtmId, 3 TreeId, 4 TreeName, 5
                        // TreeRights, 6 LocaleId, 7 TreeModified, 8 status, 10 SyncStart, 11
                        // SyncEnd, 12 LastSync, 13 error code, 14 error text, 15 IsSyncing. Column
                        // 9 is not read, and a change in column order changes these values.
                        ftmSyncState = new FtmSyncState()
                        {
                            FileId = reader.GetGuid(1),
                            FtmId = reader.GetGuid(2),
                            TreeId = reader.GetInt64(3),
                            TreeName = reader.GetString(4),
                            TreeRights = reader.GetInt32(5),
                            LocaleId = reader.GetInt32(6),
                            TreeModified = DateTime.SpecifyKind(reader.GetDateTime(7), DateTimeKind.Utc),
                            Status = new FTM.Services.SyncStatus
                            {
                                State = (SyncState)reader.GetInt32(8),
                                TreeId = reader.GetInt64(3),
                                ErrorCode = reader.GetInt32(13),
                                ErrorDetails = reader.GetString(14)
                            },
                            SyncStart = DateTime.SpecifyKind(reader.GetDateTime(10), DateTimeKind.Utc),
                            SyncEnd = DateTime.SpecifyKind(reader.GetDateTime(11), DateTimeKind.Utc),
                            LastSync = DateTime.SpecifyKind(reader.GetDateTime(12), DateTimeKind.Utc),
                            IsSyncing = reader.GetBoolean(15)
                        };
                        // The HintsSyncState may not exist
                        try
                        {
                            // A table without column 16 throws here; the empty catch then leaves
                            // HintsSyncState at its default value.
                            int hints = reader.GetInt32(16);
                            if (hints < 0)
                            {
                                // Because we don't actually have any other states, there is no reason that we should have a negative value
                                hints = 0;
                            }
                            ftmSyncState.HintsSyncState = (HintsSyncState)hints;
                        }
                        catch (Exception)
                        {
                        }
                    }
                    if (reader != null)
                    {
                        reader.Close();
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, including a missing table or a type mismatch in a column, is
                // reported as no state.
                ftmSyncState = null;
            }
            return ftmSyncState;
        }

        /// <summary>
        /// Indicates an incremental sync is starting by updating the stored sync project
        /// </summary>
        public void UpdateStateBeginIncremental()
        {
            try
            {
                VerifyDatabase();
                // The project is looked up by the FtmId of the stored state; without one there is
                // nothing to mark.
                Guid? ftmId = dataProvider.SyncStateProvider.GetFtmId();
                if (ftmId.HasValue == false)
                {
                    // No project id - we are probably backing up, and don't need to change anything
                    return;
                }
                SyncProjects syncState = new SyncProjects();
                using (syncState)
                {
                    FtmSyncState ftmState = syncState.FindProject(ftmId.Value);
                    if (ftmState != null)
                    {
                        // Marks the project as syncing from now, with status Ok, the 1970 end date
                        // standing for "not finished" and task type None.
                        ftmState.IsSyncing = true;
                        ftmState.State = (int)SyncState.Ok;
                        ftmState.SyncStart = DateTime.UtcNow;
                        ftmState.SyncEnd = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        ftmState.TaskType = SyncType.None;
                        syncState.UpdateProject(ftmState);
                    }
                }
            }
            catch (SQLiteException exc)
            {
                // Logs the result and extended result codes when the provider has the extended
                // one, then rethrows; other exceptions, such as the ApplicationException from
                // VerifyDatabase, pass through without logging.
                if (dataProvider.ExtendedResultCode.HasValue)
                {
                    int extendedResultCode = (int)dataProvider.ExtendedResultCode.Value;
                    SyncLog.AddLogEntry(string.Format("SQLiteException has been catched in UpdateStateBeginIncremental. Result: {0}, ExtResult: {1}", exc.ErrorCode, extendedResultCode));
                }
                throw;
            }
        }

        /// <summary>
        /// Updates the stored sync state with the status of the last operation
        /// </summary>
        public void UpdateState(SyncStatus syncStatus, bool syncFinished = false, bool verifyDatabase = true)
        {
            // Passing false skips the check, so the caller must already know the provider exists,
            // since dataProvider is used below without a null check.
            if (verifyDatabase)
            {
                VerifyDatabase();
            }
            // With no stored state nothing is written and no error is raised.
            FTM.Data.DF.Sync.DataObjects.State state = dataProvider.SyncStateProvider.GetState(false);
            if (state != null)
            {
                state.ErrorCode = syncStatus.ErrorCode;
                // A null or empty error text is stored as an empty string.
                state.ErrorMessage = (string.IsNullOrEmpty(syncStatus.ErrorDetails) ? string.Empty : syncStatus.ErrorDetails);
                state.SyncStatus = (int)syncStatus.State;
                // On a whole tree sync, this sets the ending time of the sync
                if (syncFinished)
                {
                    // Only a finished sync gets an end time and stops being marked as syncing;
                    // intermediate updates change only the status fields.
                    state.SyncEnd = DateTime.UtcNow;
                    state.IsSyncing = false;
                }
                dataProvider.SyncStateProvider.UpdateState(state);
            }
        }

        public FtmSyncState UpdateOnlineTreeModified(FtmSyncState ftmSyncState)
        {
            // A null state is passed straight back without contacting the service.
            if (ftmSyncState == null)
            {
                return null;
            }
            try
            {
                // The online DateModified is copied into three places: the passed state, the
                // project entry with the same TreeId, and the stored state.
                MemberTreeAttributes memberTreeInfo = GetSyncAttributes(ftmSyncState.TreeId);
                if (memberTreeInfo != null)
                {
                    ftmSyncState.TreeModified = memberTreeInfo.DateModified;
                    // Update in the projects also
                    using (SyncProjects projects = new SyncProjects(true))
                    {
                        // Projects are found by TreeId here, while UpdateStateBeginIncremental
                        // finds them by FtmId.
                        FtmSyncState projectState = projects.FindProject(ftmSyncState.TreeId);
                        if (projectState != null)
                        {
                            projectState.TreeModified = memberTreeInfo.DateModified;
                            projects.UpdateProject(projectState);
                            projects.SaveChanges();
                        }
                    }
                    // Update the database
                    FTM.Data.DF.Sync.DataObjects.State state = null;
                    state = dataProvider.SyncStateProvider.GetState(false);
                    if (state != null)
                    {
                        state.TreeModified = memberTreeInfo.DateModified;
                        dataProvider.SyncStateProvider.UpdateState(state);
                    }
                }
            }
            catch
            {
                // The state simply won't have a tree modified date
            }
            // Because any failure is swallowed, the returned object may have been updated in some
            // of the three places and not in others.
            return ftmSyncState;
        }

        /// <summary>
        /// Updates the stored sync state with the status of the last operation
        /// </summary>
        public void UpdateFtmState(FtmSyncState ftmState, bool syncFinished = false, bool verifyDatabase = true)
        {
            // Writes the status first; the state is then read again and a second write adds the
            // dates and tree id.
            UpdateState(ftmState.Status, syncFinished, verifyDatabase);
            FTM.Data.DF.Sync.DataObjects.State state = dataProvider.SyncStateProvider.GetState(false);
            if (state != null)
            {
                state.SyncStart = ftmState.SyncStart;
                if (syncFinished)
                {
                    // The end time is copied only when the sync has finished, matching UpdateState
                    // above.
                    state.SyncEnd = ftmState.SyncEnd;
                }
                state.TreeModified = ftmState.TreeModified;
                state.TreeId = ftmState.TreeId;
                // Only update the LastSync if the date is set
                if ((ftmState != null) && (ftmState.LastSync.Year > 1970))
                {
                    state.LastSync = ftmState.LastSync;
                }
                else
                {
                    state.LastSync = DateTime.UtcNow;
                }
                dataProvider.SyncStateProvider.UpdateState(state);
            }
        }

        /// <summary>
        /// Updates the stored sync state with the status and the tree modified date
        /// </summary>
        /// <param name="ftmState"></param>
        /// <param name="syncFinished"></param>
        /// <returns></returns>
        internal FTM.Data.DF.Sync.DataObjects.State UpdateState(FtmSyncState ftmState, bool syncFinished = false)
        {
            // Always verifies the database, then writes the status; the tree modified date goes in
            // with a second write. Returns the updated record, or null when none is stored.
            UpdateState(ftmState.Status, syncFinished, true);
            FTM.Data.DF.Sync.DataObjects.State state = dataProvider.SyncStateProvider.GetState(false);
            if (state != null)
            {
                state.TreeModified = ftmState.TreeModified;
                dataProvider.SyncStateProvider.UpdateState(state);
            }
            return state;
        }

        internal FTM.Data.DF.Sync.DataObjects.State SyncComplete()
        {
            VerifyDatabase();
            FTM.Data.DF.Sync.DataObjects.State state = dataProvider.SyncStateProvider.GetState(false);
            if (state != null)
            {
                // Stamps the completion time as LastSync; returns null without writing when no
                // state is stored.
                state.LastSync = DateTime.UtcNow;
                dataProvider.SyncStateProvider.UpdateState(state);
            }
            return state;
        }

        private void VerifyDatabase()
        {
            // The methods above call this before touching SyncStateProvider, so a missing provider
            // or an unusable database stops them with an ApplicationException.
            if ((dataProvider == null) || (dataProvider.VerifySyncDb() == false))
            {
                throw new ApplicationException("No database.");
            }
        }

        private static bool DatabaseHasCorrectTables(string dbPath)
        {
            bool exists = false;
            // The temporary mappings database is never judged correct, nor is any path that does
            // not exist.
            if (File.Exists(dbPath) && (dbPath != FileUtils.GetTempSyncMappingsDbFilePath()))
            {
                try
                {
                    // Compares the number of Sync_ tables with that of a freshly created empty
                    // sync database. Example: 12 and 12 gives true; 11 against 12, or a count of 0
                    // or -1, gives false.
                    int upTableCount = SyncManager.GetTableCount(dbPath);
                    if (upTableCount > 0)
                    {
                        int fileIndex = 0;
                        string newFilePath = FileUtils.CreateNextTempFile("tmpSyncDbTest", "sync", ref fileIndex);
                        DataProvider.CreateEmptySyncDb(newFilePath, true);
                        if (File.Exists(newFilePath))
                        {
                            int testTableCount = SyncManager.GetTableCount(newFilePath);
                            if (upTableCount == testTableCount)
                            {
                                exists = true;
                            }
                            try {
                                // The template file is removed afterwards, and a failure to remove
                                // it is ignored.
                                File.Delete(newFilePath);
                            } catch {
                            }
                        }
                    }
                }
                catch
                {
                    // Just say it doesn't exist
                }
            }
            return exists;
        }

        public static void RemoveSyncTables(string dbPath)
        {
            SyncManager.RemoveSyncInfo(dbPath);
        }

        private static int GetTableCount(string dbPath)
        {
            // Stays -1 when the query returns no row.
            int tableCount = -1;
            using (SQLiteConnection conn = new SQLiteConnection(SyncDbUtil.CreateConnectionString(dbPath).ConnectionString))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    // ESCAPE '$' makes the underscore literal, so only names beginning with
                    // "Sync_" count: "Sync_State" does, "SyncState" does not.
                    cmd.CommandText = "SELECT count(*) as cnt FROM sqlite_master WHERE type = 'table' and name LIKE 'Sync$_%' ESCAPE '$'";
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        if ((reader != null) && reader.HasRows && reader.Read())
                        {
                            tableCount = reader.GetInt32(0);
                            reader.Close();
                        }
                    }
                }
                conn.Close();
            }
            return tableCount;
        }

        /// <summary>
        /// Update the database parameters for Sync Files Restore
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="newFtmId"></param>
        /// <returns></returns>
        public static bool UpdateForSyncFilesRestore(string dbPath, Guid newFtmId)
        {
            // success becomes false only when encryption, opening or the call itself throws; the
            // bool returned by the command overload is not consulted.
            bool success = true;
            SQLiteConnection conn = null;
            try
            {
                // Encrypt it
                SyncDbUtil.EncryptDatabase(dbPath);
                // Open a connection
                conn = new SQLiteConnection(SyncDbUtil.CreateConnectionString(dbPath).ConnectionString);
                conn.Open();
                // Create a command
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    UpdateForSyncFilesRestore(cmd, newFtmId);
                }
            }
            catch
            {
                success = false;
            }
            finally
            {
                if (conn != null)
                {
                    // Closed in finally so the file is released whether or not the update worked.
                    conn.Close();
                    conn = null;
                }
            }
            return success;
        }

        /// <summary>
        /// Update the database parameters for Sync Files Restore
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="newFtmId"></param>
        /// <returns></returns>
        public static bool UpdateForSyncFilesRestore(SQLiteCommand cmd, Guid newFtmId)
        {
            bool success = true;
            try
            {
                // Any existing restore entry is deleted first so the renumbered row is the only
                // one with Id -1.
                cmd.CommandText = "delete from [Sync_State] where Id = -1;";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "select * from [Sync_State] where Id > 0;";
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    if ((reader != null) && reader.HasRows && reader.Read())
                    {
                        // The reader must be closed before the same command is reused for the
                        // update.
                        DateTime previousRunDateTime = reader.GetDateTime(12);
                        reader.Close();
                        // The update has no WHERE clause, so every row becomes Id -1 with the new
                        // FtmId, stored as text; when no live row exists nothing is renumbered and
                        // success stays true.
                        cmd.CommandText = "update [Sync_State] set Id = -1, FtmId = @ftmId";
                        cmd.Parameters.AddWithValue("@ftmId", newFtmId.ToString());
                        cmd.ExecuteNonQuery();

                    }
                }
            }
            catch
            {
                success = false;
            }
            return success;
        }

        #region RestoreState Call Through

        public bool SetStateToRestoreState()
        {
            // A null provider gives false, since null never equals true.
            return dataProvider?.SyncStateProvider.UpdateForSyncFilesRestore(this.ftmProjectId) == true;
        }

        public bool RemoveRestoreStateEntry()
        {
            // With no database path the call returns false without touching the provider.
            if (string.IsNullOrEmpty(DatabasePath))
            {
                return false;
            }
            return dataProvider?.SyncStateProvider.RemoveRestoreStateEntry() == true;
        }
        #endregion RestoreState Call Through

        #endregion Sync State Operations

        #region Incremental Sync methods

        /// <summary>
        /// Set by InitiateIncrementalDownload and cleared by FreeResourcesAfterIncrementalDownload;
        /// null at other times.
        /// </summary>
        public ISyncErrorHandler SyncErrorHandler { get { return _syncErrorHandler; } }

        #region Incremental Download

        public void InitiateIncrementalDownload(MemberTreeAttributes treeInfo, string ftmTreeName = null, FTM.Shared.Services.ISyncErrorHandler syncErrorHandler = null, IDataService dataService = null, List<string> amtIds = null, HashSet<string> amtPersonIds = null)
        {
            if (!IsReady)
            {
                return;
            }
            // The handler is stored in the shared field before the job is queued and stays there
            // until FreeResourcesAfterIncrementalDownload; a second call replaces it.
            _syncErrorHandler = syncErrorHandler;
            IncrementalDownload incrementalDownload = new IncrementalDownload(treeInfo, ftmTreeName, dataService, amtIds, amtPersonIds);
            ThreadPool.QueueUserWorkItem(new WaitCallback(incrementalDownload.DoDownload));
        }

        public void FreeResourcesAfterIncrementalDownload()
        {
            _syncErrorHandler = null;
        }

        public FtmSyncProject IncrementalDownload(MemberTreeAttributes treeInfo)
        {
            // Runs synchronously with no error handler, no data service and no id filters, and
            // skips the IsReady check.
            IncrementalDownload incrementalDownload = new IncrementalDownload(treeInfo, null, null, null, null);
            return incrementalDownload.DownloadProject();
        }

        #endregion Incremental Download

        #region Full Incremental Download

        public void InitiateFullIncrementalDownload()
        {
            if (!IsReady)
            {
                return;
            }
            FullIncrementalDownload fullIncrementalDownload = new FullIncrementalDownload();
            // Queued on the pool, so the call returns before the download has run.
            ThreadPool.QueueUserWorkItem(new WaitCallback(fullIncrementalDownload.DoDownload));
        }

        public FtmSyncProject FullIncrementalDownload()
        {
            FullIncrementalDownload fullIncrementalDownload = new FullIncrementalDownload();
            // Synchronous and without the IsReady check.
            return fullIncrementalDownload.DownloadProject();
        }

        #endregion Full Incremental Download

        #region Incremental Upload

        public void InitiateIncrementalValidateUpload(Project projectData)
        {
            if (!IsReady)
            {
                return;
            }
            IncrementalValidateUpload incrementalUpload = new IncrementalValidateUpload(projectData);
            // Queued on the pool; results are not returned to this caller.
            ThreadPool.QueueUserWorkItem(new WaitCallback(incrementalUpload.DoUpload));
        }

        public FtmSyncState IncrementalValidateUpload(Project projectData)
        {
            IncrementalValidateUpload incrementalUpload = new IncrementalValidateUpload(projectData);
            // Runs the validating upload on the calling thread and returns the resulting state.
            return incrementalUpload.UploadProject();
        }

        public void InitiateIncrementalUpload(Project projectData, string extraDataFile)
        {
            // Prepare assigns the project data to the incremental uploader, Start runs it
            PrepareIncrementalUpload(projectData, extraDataFile, null, null);
            // When not ready, Prepare returns without creating an engine and Start returns too, so
            // nothing is queued.
            StartIncrementalUpload();
        }

        /// <summary>
        /// Prepares the incremental upload engine.
        /// </summary>
        /// <param name="projectData"></param>
        /// <param name="extraDataFile"></param>
        /// <param name="mediasLocalPathes"></param>
        /// <param name="ignoreUnchangedUnionFacts"></param>
        public void PrepareIncrementalUpload(Project projectData, string extraDataFile, List<MediaUploaded> mediasLocalPathes, HashSet<string> ignoreUnchangedUnionFacts)
        {
            // Returns without creating an engine when not ready, which leaves any earlier engine
            // in place.
            if (!IsReady)
            {
                return;
            }
            // Create the upload engine
            _incrementalUpload = new IncrementalUpload(projectData, extraDataFile, mediasLocalPathes, ignoreUnchangedUnionFacts);
        }

        /// <summary>
        /// Starts the incremental upload.
        /// </summary>
        public void StartIncrementalUpload()
        {
            // Requires PrepareIncrementalUpload to have created the engine first; the queued job
            // uses whatever engine the field holds at this moment.
            if (!IsReady)
            {
                return;
            }
            // The _incrementalUpload has the reference to the project data we want to use.  These references were assigned in PrepareIncrementalUpload
            ThreadPool.QueueUserWorkItem(new WaitCallback(_incrementalUpload.DoUpload));
        }

        public Dictionary<int, Tuple<Exception, string>> GetUploadedMediaFilesErrors()
        {
            // Null before an engine is prepared and after EndIncrementalSync.
            return _incrementalUpload?.MediaFilesErrors;
        }

        public void EndIncrementalSync()
        {
            // Calls the engine's own end step and drops the reference, so a second call does
            // nothing.
            if (_incrementalUpload != null)
            {
                _incrementalUpload.EndIncremenalSync();
                _incrementalUpload = null;
            }
        }

        public void ImportOnlineDataComplete(DateTime modificationDate)
        {
            // Requires a stored current state; the stored Status is written back unchanged, so in
            // effect only the tree modified date changes.
            FtmSyncState syncState = GetCurrentState();
            syncState.TreeModified = modificationDate;
            UpdateState(syncState);
            SyncProjects projects = new SyncProjects(true);
            using (projects)
            {
                // The project entry with the same TreeId gets the same modified date.
                FtmSyncState projectState = projects.FindProject(syncState.TreeId);
                if (projectState != null)
                {
                    projectState.TreeModified = syncState.TreeModified;
                    projects.UpdateProject(projectState);
                }
            }
        }

        public FtmSyncState IncrementalUpload(Project projectData, string extraDataFile)
        {
            // Runs a separate engine on the calling thread and leaves _incrementalUpload
            // untouched.
            IncrementalUpload incrementalUpload = new IncrementalUpload(projectData, extraDataFile, null, null);
            return incrementalUpload.UploadProject();
        }

        #endregion Incremental Upload

        #region MediaUpload

        public void InitiateMediaUpload(Project projectData)
        {
            if (!IsReady)
            {
                return;
            }
            // Queued on the pool; the caller gets no result back.
            ProjectMediaUpload projectMediaUpload = new ProjectMediaUpload(projectData);
            ThreadPool.QueueUserWorkItem(new WaitCallback(projectMediaUpload.DoUpload));
        }

        public FtmSyncState MediaUpload(Project projectData)
        {
            // Runs the media upload on the calling thread, without the IsReady check, and returns
            // the resulting state.
            ProjectMediaUpload mediaUpload = new ProjectMediaUpload(projectData);
            return mediaUpload.UploadProject();
        }

        #endregion MediaUpload

        #endregion Incremental Sync methods
    }
}
