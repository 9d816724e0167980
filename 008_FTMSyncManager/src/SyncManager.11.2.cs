using FTM.Data.DB;
using FTM.Data.DB.Fts;
using FTM.Data.DB.Fts.DataObjects;
using FTM.Data.DF;
using FTM.Data.NextDB;
using FTM.Platform.Framework.Threading;
using FTM.Services;
using FTM.Services.Data;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Data.Relationship;
using FTM.Sync.Mapping;
using FTM.Sync.Shared;
using FTM.Sync.Shared.API3;
using FTM.Sync.BRATAVO;
using Microsoft.Practices.CompositeUI.EventBroker;
using Taldator.Platform.Framework.Component;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Timers;
using WebServiceProxies.SyncService;
using System.Threading;

namespace FTM.Sync.Manager
{
    /// <summary>
    /// The manager that handles all sync interactions and uploads/downloads.
    /// </summary>
    public partial class SyncManager : IDisposable
    {
        #region Get Tree Attributes
        /// <summary>
        /// Gets the TreeAttributes used for Tree Information Page
        /// </summary>
        /// <param name="treeId"></param>
        /// <returns></returns>
        public MemberTreeAttributes GetTreeAttributes(long treeId, bool forceGet = false)
        {
            return syncService.GetTreeAttributes(treeId, forceGet);
        }

        public IDictionary<string, string> GetTreePeopleNames(long treeId, IEnumerable<string> amtIds)
        {
            return syncService.GetTreePeopleNames(treeId, amtIds);
        }

        /// <summary>
        /// Gets the TreeAttributes used for Tree Information Page
        /// </summary>
        /// <param name="treeId"></param>
        /// <returns></returns>
        public MemberTreeAttributes GetTreeAttributesCached(long treeId)
        {
            return syncService.GetTreeAttributesCached(treeId);
        }

        /// <summary>
        /// Gets the tree attributes for syncing.
        /// </summary>
        /// <param name="treeId">The ID for the tree.</param>
        /// <returns>An object describing the sync state in <see cref="MemberTreeAttributes"/> format.</returns>
        public MemberTreeAttributes GetSyncAttributes(long treeId, bool forceGet = false)
        {
            return syncService.GetSyncAttributes(treeId, forceGet);
        }

        /// <summary>
        /// Removes the associated sync history from the online tree.
        /// </summary>
        /// <param name="treeId">The ID for the tree.</param>
        public void RemoveSync(long treeId)
        {
            // Removes the sync record online first, then drops the tree from both the local and
            // the online project lists, so the lists are only changed once the service call has
            // not thrown.
            var state = GetCurrentState();
            RemoveSync(state.SyncId, treeId);

            using (var localProjects = new SyncProjects())
            {
                localProjects.RemoveProject(treeId);
            }

            using (var onlineProjects = new SyncProjects(false))
            {
                onlineProjects.RemoveProject(treeId);
            }

            // The state is read again after the removal and mappings are cleared only when the
            // current state still belongs to this tree; a different current tree keeps its
            // mappings.
            state = GetCurrentState();
            if (state != null && state.TreeId == treeId)
            {
                ClearMappings();
            }
        }

        /// <summary>
        /// Removes the associated sync history.
        /// </summary>
        /// <param name="syncId">The sync to remove.</param>
        /// <param name="treeId">The ID for the tree.</param>
        public void RemoveSync(Guid syncId, long treeId)
        {
            // Marks validation as Removed so the timer check no longer treats this tree as
            // validated or never validated.
            syncService.RemoveSync(syncId, treeId);

            FTM.Shared.Settings.Default.SyncValidateSate = SyncValidateState.Removed;
        }

        /// <summary>
        /// Removes the associated tree.
        /// </summary>
        /// <param name="treeId">The ID for the tree.</param>
        public void RemoveTree(long treeId)
        {
            syncService.RemoveTree(treeId);
        }

        /// <summary>
        /// Ends a file import.
        /// </summary>
        /// <param name="syncId">The sync to end.</param>
        /// <returns>A <see cref="SyncStatus"/> indicating the results of the sync.</returns>
        public SyncStatus EndSyncImport(Guid syncId)
        {
            return syncService.EndSyncImport(syncId);
        }

        /// <summary>
        /// Finalizes a file import so a new tree is downloaded.
        /// </summary>
        /// <param name="fileId">The ID for the downloaded file.</param>
        /// <param name="fileName">The name of the file on the server.</param>
        /// <param name="projectName">The name of the project to be downloaded.</param>
        /// <param name="treeName">The name of the tree within the sync file to download.</param>
        /// <returns>The ID of the newly downloaded tree.</returns>
        public Guid FinalizeSyncImport(string fileId, string fileName, string projectName, string treeName, int treeRights, bool excludeInSearch)
        {
            // Only the bare file name goes to the service; any local folder part of the path is
            // dropped, so "C:\tmp\a.zip" is sent as "a.zip".
            fileName = Path.GetFileName(fileName);

            return syncService.FinalizeSyncImport(fileId, fileName, projectName, treeName, treeRights, excludeInSearch);
        }

        /// <summary>
        /// Starts an incremental sync, to incrementalSynchronize the offline version with the online version.
        /// </summary>
        /// <param name="syncId">The most recent sync ID.</param>
        /// <param name="projectName">The name for the project to download.</param>
        /// <returns>The ID of the tree to sync.</returns>
        public Guid BeginIncrementalSync(Guid syncId, string projectName)
        {
            // Resets the incremental flags before the service call, so a previous abort or cancel
            // does not carry into the new sync.
            IsCriticalPhase = false;
            _isIncrementalSync = true;
            _incrementalSyncHasBeenAbortedOrCancelled = false;

            return syncService.BeginIncrementalSync(syncId, projectName);
        }

        public Guid BeginFullIncrementalSync(Guid syncId, string projectName)
        {
            // Same flag reset as BeginIncrementalSync; the two differ only in the service call
            // they make.
            IsCriticalPhase = false;
            _isIncrementalSync = true;
            _incrementalSyncHasBeenAbortedOrCancelled = false;

            return syncService.BeginFullIncrementalSync(syncId, projectName);
        }

        /// <summary>
        /// Ends an incremental sync.
        /// </summary>
        /// <param name="syncId">The sync to end.</param>
        /// <returns>A <see cref="SyncStatus"/> indicating the results of the sync.</returns>
        public SyncStatus EndIncrementalSync(Guid syncId)
        {
            return syncService.EndIncrementalSync(syncId);
        }

        /// <summary>
        /// Finalizes an incremental sync validate by receiving the online change summary
        /// </summary>
        /// <param name="syncId">The sync who's change summary to receive</param>
        public void FinalizeIncrementalValidate(Guid syncId, string storeId)
        {
            syncService.FinalizeIncrementalValidate(storeId, syncId);
        }

        /// <summary>
        /// Finalizes an incremental sync so it can be processed using a specified project file.
        /// </summary>
        /// <param name="syncId">The sync to finalize.</param>
        /// <param name="fileId">The ID for the uplaoded project file.</param>
        public void FinalizeIncrementalSync(Guid syncId, Guid fileId, string fileName, string storeId)
        {
            fileName = Path.GetFileName(fileName);
            syncService.FinalizeIncrementalSync(storeId, fileName, syncId, fileId);
        }

        /// <summary>
        /// Starts a sync export.
        /// This means that the server will build a project file to download (containing only relevant changes since the
        /// last sync).
        /// </summary>
        /// <param name="treeId">The ID for the tree.</param>
        /// <param name="treeName">The name of the tree.</param>
        /// <returns>The ID of the sync.</returns>
        public Guid BeginSyncExport(long treeId, string treeName)
        {
            return syncService.BeginSyncExport(treeId, treeName);
        }

        /// <summary>
        /// Ends a sync export.
        /// </summary>
        /// <param name="syncId">The sync to end.</param>
        public void EndSyncExport(Guid syncId)
        {
            syncService.EndSyncExport(syncId);
        }

        /// <summary>
        /// Finalizes a media sync.
        /// </summary>
        /// <param name="fileId">The ID for the file to sync.</param>
        /// <param name="fileName">The name of the file on the server.</param>
        /// <returns>The sync ID.</returns>
        public Guid FinalizeMediaSync(string fileId, string fileName, long treeId)
        {
            fileName = Path.GetFileName(fileName);

            return syncService.FinalizeMediaSync(fileId, fileName, treeId);
        }

        /// <summary>
        /// Ends a media sync.
        /// </summary>
        /// <param name="syncId">The media sync to end.</param>
        public void EndMediaSync(Guid syncId)
        {
            var state = GetCurrentState();
            // Returns early when there is no current state, and also when the id matches the
            // current sync; only a sync id other than the current one is ended on the service.
            if (state == null || state.SyncId == syncId)
                return;

            syncService.EndMediaSync(syncId);
        }
        /// <summary>
        /// Shared by all instances, so only one unlink of local data runs at a time across every
        /// SyncManager.
        /// </summary>
        private static readonly object staticLockObject = new object();
        private static bool unlinkingTree = false; 
        /// <summary>
        /// unlinks the tree from the online, removes the saved sync state, deletes the local tree.
        /// </summary>
        /// <param name="syncState">indicates the tree in which all information to be deleted.</param>
        /// <param name="projectName">ame of the project.</param>
        /// <param name="deleteOnline"> </param>
        /// <returns>True if operation succeed.</returns>
        public bool UnlinkTrees(FtmSyncState syncState, string projectName = null, bool deleteOnline = false)
        {
            IsCriticalPhase = false;
            var unlinked = false;
            // Local data is unlinked only when a state and a service exist and the online unlink
            // reports success; otherwise false is returned and nothing local changes.
            if (syncState != null && syncService != null && syncService.UnlinkTrees(projectName, syncState.TreeName, deleteOnline))
            {
                FTM.Shared.MyProject.Current.ExternalId = null;
                unlinked = UnlinkTrees(syncState);
            }
            return unlinked;
        }

        /// <summary>
        /// unlinks the tree, removes the cached sync state, deletes the local tree.
        /// </summary>
        /// <param name="syncState">the tree in which the state will be removed.</param>
        /// <returns>True if unlinking is succeed.</returns>
        private bool UnlinkTrees(FtmSyncState syncState)
        {
            var unlinked = false;
            bool captured;
            // Test-and-set under the lock: the first caller sees false and does the work, and a
            // caller that overlaps it sees true and returns false without touching anything.
            lock (staticLockObject)
            {
                captured = unlinkingTree;
                unlinkingTree = true;
            }

            // The project's external id is cleared even when another unlink is already running.
            FTM.Shared.MyProject.Current.ExternalId = null;
            if (!captured)
            {
                try
                {
                    // Each project list is saved right after its removal, unlike RemoveSync(long),
                    // which does not call SaveChanges.
                    RemoveSync(syncState.SyncId, syncState.TreeId);
                    using (var localProjects = new SyncProjects())
                    {
                        localProjects.RemoveProject(syncState);
                        localProjects.SaveChanges();
                    }

                    using (var onlineProjects = new SyncProjects(false))
                    {
                        onlineProjects.RemoveProject(syncState);
                        onlineProjects.SaveChanges();
                    }

                    //delete file
                    DeleteDatabase(FileUtils.FtmTreeDataFilePath, syncState.FtmId, syncState, true);

                    // Resetting the modified time to 1970 UTC makes any online modified time
                    // compare as newer once the tree is linked again.
                    syncState.TreeModified = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    OnTreeChanged(syncState);
                    unlinked = true;
                }
                finally
                {
                    // Runs even when a step throws, so a failed unlink does not leave later
                    // unlinks blocked for good.
                    lock (staticLockObject)
                    {
                        unlinkingTree = false;
                    }
                }
            }

            return unlinked;
        }

        /// <summary>
        /// unlinks the tree, removes the cached sync state, deletes the local tree.
        /// </summary>
        /// <param name="treeAttributes">indicates the tree in which all information to be deleted.</param>
        /// <param name="deleteOnline">deleteOnline indicate whether the online tree also be deleted or not</param>
        /// <returns></returns>
        public bool UnlinkTree(MemberTreeAttributes treeAttributes, bool deleteOnline = false, bool forceMatchBlankMachine = false, bool forceMatchAnyMachine = false, bool skipUnlinkVerification = false)
        {
            IsCriticalPhase = false;
            // skipUnlinkVerification bypasses the online unlink call altogether and goes straight
            // to the local cleanup.
            if (skipUnlinkVerification || syncService.UnlinkTrees(null, treeAttributes.Name, deleteOnline)) // Unlink online state.
            {
                if (MyProject.Current != null)
                    MyProject.Current.ExternalId = null;
                
                // When the tree is deleted online, its sync record is not removed on its own; the
                // tree removal is the only service call made.
                if (deleteOnline)
                {
                    RemoveTree(treeAttributes.TreeId);
                }
                else
                {
                    // The sync record may be missing for this machine, in which case no sync
                    // removal is attempted.
                    var syncRec = GetSyncRecordForMachine(treeAttributes, forceMatchBlankMachine, forceMatchAnyMachine);
                    if (syncRec != null)
                        RemoveSync(syncRec.SyncId, treeAttributes.TreeId); // Unlink itself.
                }

                using (var localProjects = new SyncProjects())
                {
                    localProjects.RemoveProject(treeAttributes.TreeId);
                }

                using (var onlineProjects = new SyncProjects(false))
                {
                    onlineProjects.RemoveProject(treeAttributes.TreeId);
                }

                var state = GetCurrentState();
                if (state != null && state.TreeId == treeAttributes.TreeId)
                {
                    ClearMappings();
                }

                // Raised even when the state is null or belongs to another tree, so listeners
                // refresh after every successful unlink.
                OnTreeChanged(state);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Resets the sync history to the specified date.
        /// </summary>
        /// <param name="treeId">The ID of the tree.</param>
        /// <param name="lastSync">The date to set the last sync.</param>
        /// <returns>The sync ID.</returns>
        public Guid ResetSync(long treeId, DateTime lastSync)
        {
            return syncService.ResetSync(treeId, lastSync);
        }

        public void BeginExportIds(Guid syncId, string filename)
        {
            syncService.BeginExportIds(syncId, filename);
        }

        public void StartGetCommonTreeInfoForTreeList(int countElements)
        {
            syncService.StartGetCommonTreeInfoForTreeList(countElements);
        }

        public List<MemberTreeAttributes> GetCommonTreeInfoForTreeList()
        {
            return syncService.GetCommonTreeInfoForTreeList();
        }

        public List<MemberTreeAttributes> GetCommonTreeInfoForSharedTreeList()
        {
            return syncService.GetCommonTreeInfoForSharedTreeList();
        }

        public void UpdateTreeInfoForTreeListByTreeInfo(ref MemberTreeAttributes resultTree, Action<MemberTreeAttributes> updateTreeInfo)
        {
            syncService.UpdateTreeInfoForTreeListByTreeInfo(ref resultTree, updateTreeInfo);
        }

        public void UpdateTreeInfoWithInviteesAndRootGid(ref MemberTreeAttributes resultTree, Action<MemberTreeAttributes> updateTreeInfo)
        {
            syncService.UpdateTreeInfoWithInviteesAndRootGid(ref resultTree, updateTreeInfo);
        }

        #endregion

        /// <summary>
        /// return true if is the last get tree info operation for tree list.
        /// </summary>
        /// <returns></returns>
        public bool IsLastCommonTreeInfoForTreeList()
        {
            // With no service there is nothing to wait for, so the tree list is treated as
            // complete.
            if (syncService == null)
                return true;
            
            return syncService.IsLastCommonTreeInfoForTreeList();
        }

        public MemberTreeAttributes LastTreeAttributes { get; set; }


        /// <summary>
        /// Starts the timer that checks the online tree for changes.
        /// </summary>
        private void InitializeTimers()
        {
            // Creates the timer only once, and _firstTime makes the first tick notify listeners
            // and fetch the interval from the service.
            if (_changesTimer == null)
            {
                _firstTime = true;
                _changesTimer = new System.Timers.Timer();
                _changesTimer.AutoReset = true;
                _changesTimer.Interval = TimeSpan.FromSeconds(_timerDefault).TotalMilliseconds;
                _changesTimer.Elapsed += CheckOnlineChanged;
                _changesTimer.Start();
            }
        }

        /// <summary>
        /// Stops and disposes the timer that checks the online tree for changes.
        /// </summary>
        private void UninitializeTimers()
        {
            if (_changesTimer != null)
            {
                _changesTimer.Stop();
                _changesTimer.Dispose();
                _changesTimer = null;
            }
        }

        /// <summary>
        /// Checks to see if the title needed to be updated. This is used when the tree 
        /// information has changed while the program is running.
        /// </summary>
        /// <param name="sender">The calling object.</param>
        /// <param name="arguments">Event Arguments</param>
        private void CheckOnlineChanged(object sender, ElapsedEventArgs arguments)
        {
            // Skips the tick while a sync or validation runs, or after a validation failure that
            // recorded an error, so polling does not compete with them.
            if (SyncIsInProgress || 
                FTM.Shared.Settings.Default.SyncValidateSate == SyncValidateState.InProgress ||
                (FTM.Shared.Settings.Default.SyncValidateSate == SyncValidateState.Failed && FTM.Shared.Settings.Default.SyncValidateError != SyncValidateErrorType.NoError))
                return;

            // A tree that was never validated starts validation on this tick and does no change
            // check until the next one.
            if (FTM.Shared.Settings.Default.SyncValidateSate == SyncValidateState.NeverValidated)
            {
                InitiateValidateSyncState();
                return;
            }

            // The timer is stopped while the check runs and started again on every path that
            // continues, so ticks from AutoReset do not overlap.
            if (_changesTimer != null && GetCurrentState() != null && !SyncIsInProgress)
            {
                _changesTimer.Stop();    //Stop the timer until this state is resolved.
                    
                //Get out if not available...otherwise, keep checking. 
                //Check on every fifth tick to prevent tree change request load.
                //If something changes states in the timer above...then 
                //that needs to take precedence, hence the count check.
                if (!IsSyncAvailable || (_checkCount++ % 5 == 0))
                {
                    // While unavailable, availability is asked on every tick; while available,
                    // only when the counter is a multiple of 5, for example at counts 0, 5 and 10.
                    IsSyncAvailable = syncService.IsSyncAvailable;
                    if (!IsSyncAvailable)
                    {
                        // Once sync is unavailable, the tree is polled every 5 minutes until
                        // availability returns.
                        _changesTimer.Interval = TimeSpan.FromMinutes(5).TotalMilliseconds;
                        _changesTimer.Start();    //Restart the timer.
                        
                        // We aren't sync enabled, so any changes are unsyncable...the user has lost sync.
                        OnTreeChanged(GetCurrentState());
                        return;
                    }

                    // Make an extra sync state request if we just became available for the first time.
                    _firstTime = true;
                }

                // The validation state is captured before CheckOnlineState, which can change it,
                // so a switch to or from UploadSucceed can be detected.
                var currentSyncState = FTM.Shared.Settings.Default.SyncValidateSate;
                var hasChanges = CheckOnlineState();
                // Volatile write because the timer callback runs on a thread-pool thread while
                // OnlineVersionHasChanges is read elsewhere.
                Volatile.Write(ref _onlineVersionHasChanges, hasChanges);

                // Notify any listeners that there are changes (or might be) changes, when (1) this is the
                // first time we've run this code; (2) there are actual changes; or (3) there's a relevant
                // change of the sync validation state. We don't want to notify with every check.
                if (_firstTime || hasChanges || 
                   ((currentSyncState != SyncValidateState.UploadSucceed) && FTM.Shared.Settings.Default.SyncValidateSate == SyncValidateState.UploadSucceed) || 
                   ((currentSyncState == SyncValidateState.UploadSucceed) && FTM.Shared.Settings.Default.SyncValidateSate == SyncValidateState.Failed))
                {
                    OnTreeChanged(GetCurrentState());
                }

                // Update the interval only if this is the first time...user modifications to
                // the timer are made from settings.
                if (_firstTime)
                {
                    // If the service call for the interval throws, the default interval in seconds
                    // stays in use.
                    var newInterval = TimeSpan.FromSeconds(_timerDefault);
                    try
                    {
                        newInterval = TimeSpan.FromMilliseconds(syncService.GetUpdateInterval());
                    }
                    catch { }
                    // Set only on the first check after start or after availability returns, so
                    // later changes to the interval are not overwritten here.
                    _changesTimer.Interval = newInterval.TotalMilliseconds;
                    _firstTime = false;
                }
                _changesTimer.Start();    //Restart the timer.
            }
        }

        /// <summary>
        /// Checks the current state of the title of the online tree. This can then be used by the Family Tree
        /// Manager program to determine whether the tree has changed or not.
        /// </summary>
        /// <returns>A value indicating whether or not there are changes on the online version of the tree.</returns>
        private bool CheckOnlineState()
        {
            bool hasChanges = false;

            // Without a ready, initialized manager and a linked tree (TreeId above 0), this
            // reports no changes.
            if (IsReady && isInitialized)
            {
                FtmSyncState currentState = GetCurrentState();
                if ((currentState != null) && (currentState.TreeId > 0))
                {
                    try
                    {
                        MemberTreeAttributes onlineAttributes = null;
                        Exception caughtException = null;
                        try
                        {
                            // Forces a fresh read from the service rather than a cached value; a
                            // failure returns false and skips validation, so the caught exception
                            // is never passed on.
                            onlineAttributes = GetSyncAttributes(currentState.TreeId, true);
                        }
                        catch (Exception ex)
                        {
                            caughtException = ex;
                            return false;
                        }

                        LastTreeAttributes = onlineAttributes;
                        ValidateSyncState(onlineAttributes, currentState, caughtException);

                        // Compare the locally-stored name in the sync database with the name on the server.
                        // If they've changed, we need to update the local database.
                        if ((onlineAttributes != null) && (FTM.Shared.Settings.Default.SyncValidateSate == SyncValidateState.UploadSucceed) && (dataProvider != null))
                        {
                            var state = dataProvider.SyncStateProvider.GetState(false);
                            // The name is copied only when the online tree is newer than the
                            // stored state and both refer to the same tree; the newer date makes
                            // the later true trigger a name update.
                            if ((state != null) && (onlineAttributes.DateModified > state.TreeModified) && currentState.TreeId == state.TreeId)
                            {
                                state.TreeName = onlineAttributes.Name;
                                dataProvider.SyncStateProvider.UpdateState(state);

                                // Return true to trigger a name update event
                                hasChanges = true;                         
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return hasChanges;
        }

        public bool OnlineVersionHasChanges
        {
            get
            {
                return Volatile.Read(ref _onlineVersionHasChanges);
            }
        }

        /// <summary>
        /// Writes project data to a project data file.
        /// </summary>
        /// <param name="project">The project to write.</param>
        /// <param name="type">The schema type to use in writing the project.</param>
        /// <param name="filename">The name of the project file to write.</param>
        public void WriteProject(Project project, SchemaType type, string filename)
        {
            // The parameter name is given first here, matching ArgumentNullException(paramName,
            // message).
            if (project == null)
                throw new ArgumentNullException("project", "The project file cannot be null.");

            // The main file is written first; validation, when DoValidation is set, reads the
            // finished file back from disk.
            ITreesDataWriter dataWriter = DataWriterCreator.Create(type, false);

            //When writing a project, we write the main file. Don't provide external file paths that might be wrong here.
            IProvideData providerData = ProvideDataCreator.Create(project, filename);

            dataWriter.WriteData(providerData);

         
            // If validation is configured via settings, peform the validation
            if (DoValidation)
                //When initializing validation, pass the available file path to ProvideData
                dataWriter.Validate(new API2ProvideData(filename));
        }

        /// <summary>
        /// Reads project data from a project data file.
        /// </summary>
        /// <param name="type">The schema type to use in validating the project file</param>
        /// <param name="filename">The name of the project file to write</param>
        /// <returns>The deserialized project data, or null if parsing fails.</returns>
        public Project ReadProject(SchemaType type, string filename)
        {
            // Throws exceptions if the file is unavailable as a sanity check.
            //We want to fail before we attempt to deserialize an empty file
            ValidateFile(filename);

            // Empty or missing paths have already thrown before any reader is created.
            ITreesDataReader dataReader = DataReaderCreator.Create();
            IProvideData providerData = ProvideDataCreator.Create(filename);

            // If data validation is configured run it.
            // In order to perform validation, we need to provide the data path
            if (DoValidation)
                dataReader.Validate(providerData);

            // We must still send the IProvideData into the ReadProject, even though it will
            // return the underlying filename because we're not validating externally to the file
            return dataReader.ReadProject(providerData);
        }

        /// <summary>
        /// Reads project mappings from projects imported from Family Tree Maker
        /// </summary>
        /// <param name="filename">the name of the project file to read</param>
        /// <returns>a project containing entities and nothing more</returns>
        public Project ReadMappings(string filename)
        {
            ValidateFile(filename);
            
            MappingDataReader reader = new MappingDataReader();

            // If data validation instructed in resources, validate and if all still OK, import
            if (DoValidation)
                //Validate(filename) in MappingDataReader returns empty
                reader.Validate(filename);

            return reader.ReadMappings(filename);
        }

        private void ValidateFile(string filename)
        {
            // This overload takes the parameter name first, so here the message text is passed as
            // the name.
            if (string.IsNullOrEmpty(filename))
                throw new ArgumentNullException("Data file cannot be empty.", "dataFile");
            if (!File.Exists(filename))
                throw new FileNotFoundException("Data file not found.", filename);
        }


        /// <summary>
        /// Used as the type in the family tree when creating owners.
        /// </summary>
        public enum OwnerType
        {
            Tree,
            Person,
            Fact,
            Citation,
            Source,
            Relationship
        }

        /// <summary>
        /// Holds the ids of one person as seen locally and online, together with its create and
        /// modify times.
        /// </summary>
        private struct PersonEntity
        {
            public DateTime createDate;
            public DateTime modifyDate;
            public string amtId;
            public long ftmId;
            public string familySearchId;
        }
    }

    [Serializable()]
    public class ImportMappingsException : System.Exception
    {
        public ImportMappingsException() { }
        public ImportMappingsException(string message) : base(message) { }
        /// <summary>
        /// innerException must not be null, because its Message is read before the base constructor
        /// runs.
        /// </summary>
        public ImportMappingsException(Exception innerException) : base(innerException.Message, innerException) { }
        public ImportMappingsException(string message, Exception innerException) : base(message, innerException) { }
        protected ImportMappingsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt) : base(info, ctxt) { }
    }
}
