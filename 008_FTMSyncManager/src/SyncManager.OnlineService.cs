using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;
using WebServiceProxies;
using WebServiceProxies.API3.ServiceProvider;
using WebServiceProxies.SyncService;

using FTM.Data.NextDB;
using FTM.Services;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Mapping;
using Settings = FTM.Shared.Settings;
using FTM.Sync.Shared;
using FTM.Sync.Shared.API3;

using Ionic.Zip;

using Sync.BRATAVO.JSON;

using Composition = Microsoft.Practices.CompositeUI;
using FileUtils = FTM.Shared.FileUtils;
using FTM.Shared.Logging;
using FTM.Data.DF.Sync;

namespace FTM.Sync.Manager
{
	/// <summary>
	/// Manages synchronization.
	/// </summary>
	public partial class SyncManager : IDisposable
	{
		#region Fields
		private static readonly object staticLockObject = new object();
		private static bool unlinkingTree = false;
		#endregion

        public bool MediaAPI3UploadRemoveTempMedia(Data.Project projectData, string tempMediaAMTId)
        {
            var mediaUploadJSON = new ProjectMediaUpload(projectData);

            return mediaUploadJSON.RemoveTempMediaByAmtID(tempMediaAMTId);
        }
		#region Public Methods
		/// <summary>
		/// Gets the online state.
		/// </summary>
		/// <returns></returns>
		public FtmSyncState GetOnlineState()
		{
			this.CheckOnlineState();
            return this.GetCurrentState();
		}

        /// <summary>
        /// Forces the online version has changes by eliminating the max timer period and forcing a new online state check
        /// </summary>
        public void UpdateOnlineVersionHasChanges()
        {
			var hasChanged = CheckOnlineState();
            // The value is written with Volatile so OnlineVersionHasChanges, read on other
            // threads, sees the result without running the slow check itself.
            Volatile.Write(ref _onlineVersionHasChanges, hasChanged);
        }

		/// <summary>
		/// Checks the status of a synchronization process.
		/// </summary>
		/// <param name="syncId"></param>
		/// <returns></returns>
		public SyncStatus CheckStatus(Guid syncId)
		{
			return syncService.CheckSyncStatus(syncId);
		}

		/// <summary>
		/// Aborts a synchronization process.
		/// </summary>
		public void AbortSync(Guid syncId)
		{
			// On an incremental sync, only the first abort or cancel reaches the server; later
			// calls are logged. A non-incremental sync always forwards the call. The syncing flag
			// is reset in both cases.
			if (!_isIncrementalSync || !_incrementalSyncHasBeenAbortedOrCancelled)
			{
				MakeSyncCancel();
				syncService.AbortSync(syncId);     
			}
			else
			{
				SyncLog.AddLogEntry("Redundant abort sync call");
			}
			dataProvider?.ResetIsSyncingState();
		}

		/// <summary>
		/// Aborts a synchronization process.
		/// </summary>
		public void AbortSync()
		{
			var state = this.GetCurrentState();
			AbortSync(state.SyncId);           
		}

		/// <summary>
		/// Cancels a synchronization process.
		/// </summary>
		public void CancelSync(Guid syncId)
		{
			// Same rule as AbortSync: a repeated cancel of an incremental sync is only logged.
			if ((_isIncrementalSync == false) || (_incrementalSyncHasBeenAbortedOrCancelled == false))
			{
				MakeSyncCancel();
				syncService.CancelSync(syncId);
			}
			else
			{
				SyncLog.AddLogEntry("Redundant cancel sync call");
			}
			dataProvider?.ResetIsSyncingState();
		}

		/// <summary>
		/// Cancels a synchronization process.
		/// </summary>
		public void CancelSync()
		{
			var state = this.GetCurrentState();
			CancelSync(state.SyncId);
		}

		/// <summary>
		/// If incremental has been aborted OR canceled.
		/// </summary>
		/// <value>
		///   <c>true</c> if incremental sync has been aborted or cancelled; otherwise, <c>false</c>.
		/// </value>
		public bool IncrementalSyncHasBeenAbortedOrCancelled { get { return _incrementalSyncHasBeenAbortedOrCancelled; } }

		/// <summary>
		/// Occurs when [sync canceled]. This will be called one time when you "Make Sync Cancel".
		/// </summary>
		public event EventHandler SyncCanceled;

		/// <summary>
		/// Defines the MakeSyncCancel function and fires off the SyncCanceled event.
		/// </summary>
		public void MakeSyncCancel()
		{
			// The flag is set before the event fires so handlers already see
			// IncrementalSyncHasBeenAbortedOrCancelled as true. Only the Begin...IncrementalSync
			// methods clear it.
			_incrementalSyncHasBeenAbortedOrCancelled = true;
			SyncCanceled?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// Gets the sync record pertinent to the current machine.
		/// </summary>
		/// <returns></returns>
		public SyncAttributes GetSyncRecordForMachine(MemberTreeAttributes tree,
			bool forceMatchBlankMachineName = false, bool forceMatchAnyMachineName = false)
		{
			if (tree == null || tree.Syncs == null || tree.Syncs.Length == 0)
			{
				return null;
			}

			this.GetCurrentState();

			SyncAttributes retVal = null;
			// A case-insensitive match on this machine's name wins at once. Otherwise the last
			// record with a blank name is returned if forceMatchBlankMachineName is set, or the
			// last record of any name if forceMatchAnyMachineName is set. With both flags false,
			// the result is null unless the name matches.
			foreach (var sync in tree.Syncs)
			{
				if (String.Equals(sync.MachineName, MyContext.Current.MachineName, StringComparison.InvariantCultureIgnoreCase))
				{
					return sync;
				}
				if (forceMatchBlankMachineName && String.IsNullOrEmpty(sync.MachineName))
				{
					retVal = sync;
				}
				else if (forceMatchAnyMachineName)
				{
					retVal = sync;
				}
			}

			return retVal;
		}

		/// <summary>
		/// List all of the member pedigree trees.
		/// </summary>
		public IEnumerable<MemberTreeAttributes> ListMemberTreesFullData(Action<List<MemberTreeAttributes>> addTreesPortion)
		{
			return syncService.ListMemberTreesFullData(addTreesPortion);
		}

		/// <summary>
		/// List all of the member pedigree trees.
		/// </summary>
		public IEnumerable<MemberTreeAttributes> ListMemberTrees()
		{
			return syncService.ListMemberTrees();
		}

		/// <summary>
		/// Gets the tree attributes.
		/// </summary>
		/// <param name="treeId">The unique ID of the tree for which to retrieve the attributes.</param>
		/// <param name="forceGet">If this value is false, the attributes will be
		/// retrieved from cache where possible.  If this value is true, the information
		/// will be obtained from the server regardless of whether or not there is a cache available.</param>
		/// <returns></returns>
		public MemberTreeAttributes GetTreeAttributes(long treeId, bool forceGet = false)
		{
			return this.syncService.GetTreeAttributes(treeId, forceGet);
		}

		public IDictionary<string, string> GetTreePeopleNames(long treeId, IEnumerable<string> amtIds)
		{
			return this.syncService.GetTreePeopleNames(treeId, amtIds);
		}

		public IDictionary<string, (string, string)> GetCitationsTitles(long treeId, IEnumerable<string> citationsList)
		{
			return this.syncService.GetCitationsTitles(treeId, citationsList);
		}

		public IDictionary<string, string> GetSourcesTitles(long treeId, IEnumerable<string> sourcesList)
		{
			return this.syncService.GetSourcesTitles(treeId, sourcesList);
		}

		public IDictionary<string, string> GetRepositoriesTitles(long treeId, IEnumerable<string> repositoriesList)
		{
			return this.syncService.GetRepositoriesTitles(treeId, repositoriesList);
		}

		public IDictionary<string, string> GetMediasTitles(long treeId, IEnumerable<string> artifactList)
		{
			return this.syncService.GetMediasTitles(treeId, artifactList);
		}

		/// <summary>
		/// Gets the tree attributes as stored in the local cache.
		/// </summary>
		/// <param name="treeId">The unique ID of the tree for which to retrieve the attributes.</param>
		public MemberTreeAttributes GetTreeAttributesCached(long treeId)
		{
			return this.syncService.GetTreeAttributesCached(treeId);
		}

		/// <summary>
		/// Gets the sync attributes.
		/// </summary>
		/// <param name="treeId">The unique ID of the tree for which to retrieve the attributes.</param>
		/// <param name="forceGet">If this value is false, the attributes will be
		/// retrieved from cache where possible.  If this value is true, the information
		/// will be obtained from the server regardless of whether or not there is a cache available.</param>
		/// <returns></returns>
		public MemberTreeAttributes GetSyncAttributes(long treeId, bool forceGet = false)
		{
			return this.syncService.GetSyncAttributes(treeId, forceGet);
		}

		/// <summary>
		/// This will remove the /file path's Database record of a given Tree + SyncState record.
		/// </summary>
		/// <param name="treeId"></param>
		public void RemoveSync(long treeId)
		{
			var state = this.GetCurrentState();
			RemoveSync(state.SyncId, treeId);

			// The tree is removed from both the cached store (true) and the local store (false).
			// Mappings are cleared only when the current state is this tree.
			using (var cachedProjects = new SyncProjects(true))
			{
				cachedProjects.RemoveProject(treeId);
			}

			using (var localProjects = new SyncProjects(false))
			{
				localProjects.RemoveProject(treeId);
			}

			var localState = GetCurrentState();
			if (localState != null && localState.TreeId == treeId)
			{
				ClearMappings();
			}
		}

		/// <summary>
		/// Removes the sync.
		/// </summary>
		public void RemoveSync(Guid syncId, long treeId)
		{
			syncService.RemoveSync(syncId, treeId);

			// ensure that the server is queried for a sync status next time around
			FTM.Shared.Settings.Default.SyncValidateState = SyncValidateState.NeedsValidating;
		}

		/// <summary>
		/// Removes the tree.
		/// </summary>
		/// <param name="treeId">The unique ID of the tree to remove.</param>
		public void RemoveTree(long treeId)
		{
			syncService.RemoveTree(treeId);
		}

		/// <summary>
		/// Ends the sync import.
		/// </summary>
		public SyncStatus EndSyncImport(Guid syncId)
		{
			return syncService.EndSyncImport(syncId);
		}

		/// <summary>
		/// Finalizes the sync import.
		/// </summary>
		public Guid FinalizeSyncImport(string fileId, string fileName, 
            string projectName, string treeName, int treeRights, bool excludeInSearch)
		{
            // Only the file name is sent; any directory part is stripped, e.g.
            // "C:\Trees\family.zip" becomes "family.zip".
            fileName = Path.GetFileName(fileName);
			return syncService.FinalizeSyncImport(
                fileId, fileName, projectName, treeName, treeRights, excludeInSearch);
		}

		/// <summary>
		/// Begin incremental sync for tree
		/// </summary>
		/// <param name="syncId"></param>
		/// <param name="projectName"></param>
		/// <returns></returns>
		public Guid BeginIncrementalSync(Guid syncId, string projectName)
		{
			IsCriticalPhase = false; // not in download step yet
            _isIncrementalSync = true;
			// The flag is reset so that an abort or cancel of this new sync is sent to the server.
			_incrementalSyncHasBeenAbortedOrCancelled = false;
			return syncService.BeginIncrementalSync(syncId, projectName);
		}

		/// <summary>
		/// Running the full vs. NextdB sync requests.
		/// Begin incremental sync for tree
		/// </summary>
		/// <param name="syncId"></param>
		/// <param name="projectName"></param>
		/// <returns></returns>
		public Guid BeginFullIncrementalSync(Guid syncId, string projectName)
		{
			IsCriticalPhase = false; // not in download step yet
            _isIncrementalSync = true;
            _incrementalSyncHasBeenAbortedOrCancelled = false;
			return syncService.BeginFullIncrementalSync(syncId, projectName);
		}

		/// <summary>
		/// Ends the incremental sync.
		/// </summary>
		public SyncStatus EndIncrementalSync(Guid syncId)
		{
			return syncService.EndIncrementalSync(syncId);
		}

		/// <summary>
		/// Finalizes the incremental validate.
		/// </summary>
		public void FinalizeIncrementalValidate(Guid syncId, string storeId)
		{
			syncService.FinalizeIncrementalValidate(storeId, syncId);
		}

		/// <summary>
		/// Finalizes the incremental sync.
		/// </summary>
		public void FinalizeIncrementalSync(Guid syncId, Guid fileId, string fileName, string storeId)
		{
            // Directory parts are stripped as in FinalizeSyncImport.
            fileName = Path.GetFileName(fileName);
			syncService.FinalizeIncrementalSync(storeId, fileName, syncId, fileId);
		}

		/// <summary>
		/// Begins the sync export.
		/// </summary>
		public Guid BeginSyncExport(long treeId, string treeName)
		{
			return syncService.BeginSyncExport(treeId, treeName);
		}

		/// <summary>
		/// Ends the sync export.
		/// </summary>
		public void EndSyncExport(Guid syncId)
		{
			syncService.EndSyncExport(syncId);
		}

		/// <summary>
		/// Finalizes the media sync.
		/// </summary>
		public Guid FinalizeMediaSync(string fileId, string fileName, long treeId)
		{
            // Directory parts are stripped as in FinalizeSyncImport.
            fileName = Path.GetFileName(fileName);
			return syncService.FinalizeMediaSync(fileId, fileName, treeId);
		}

		/// <summary>
		/// Ends the media sync.
		/// </summary>
		public void EndMediaSync(Guid syncId)
		{
			var state = this.GetCurrentState();
			// Only media syncs other than the current one are ended here, and none are ended when
			// there is no current state.
			if (state == null || state.SyncId == syncId)
			{
				// have to allow the download to complete, or it confuses the heck out of the server and causes file locks
				return;
			}
			syncService.EndMediaSync(syncId);
		}

		/// <summary>
		/// Performs a full unlink.
		/// </summary>
		/// <param name="syncState"></param>
		/// <param name="projectName"></param>
		/// <param name="deleteOnline"></param>
		/// <returns></returns>
		public bool UnlinkTrees(FtmSyncState syncState, string projectName = null, bool deleteOnline = false)
		{
			IsCriticalPhase = false; // We are not in the download phase
			var retVal = false;
			if (syncState != null && syncService != null)
			{
				// ExternalId is cleared and local data removed only after the server confirms the
				// unlink. A null state or service returns false without any call.
				if (syncService.UnlinkTrees(projectName, syncState.TreeName, deleteOnline))
				{
                    MyProject.Current.ExternalId = null;
					// This returns false if another unlink is already running, even though the
					// server unlink succeeded.
					retVal = UnlinkTrees(syncState);
				}
			}
			return retVal;
		}

		/// <summary>
		/// [Implements a full unlink]
		/// Unlinks the trees.
		/// </summary>
		/// <param name="syncState">State of the sync.</param>
		/// <returns>True if successful and false otherwise.</returns>
		private bool UnlinkTrees(FtmSyncState syncState)
		{
			var success = false;
			var secondTime = false;
			lock (staticLockObject)
			{
				// The static flag lets only one unlink run at a time across all instances. A call
				// that finds an unlink already running returns false without removing anything.
				// The finally block clears the flag even if the removal throws.
				secondTime = unlinkingTree;
				unlinkingTree = true;
			}

            // ExternalId is cleared even when this call is skipped as a second concurrent unlink.
            MyProject.Current.ExternalId = null;

			if (!secondTime)
			{
				try
				{
					RemoveSync(syncState.SyncId, syncState.TreeId);

						using (var cachedProjects = new SyncProjects())
						{
							cachedProjects.RemoveProject(syncState);
							cachedProjects.SaveChanges();
						}

						using (var localProjects = new SyncProjects(false))
						{
							localProjects.RemoveProject(syncState);
							localProjects.SaveChanges();
						}

						DeleteDatabase(FileUtils.FtmTreeDataFilePath, syncState, true);
				
					// reset the tree attributes to indicate that the tree has been removed
					syncState.TreeModified = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
					OnTreeChanged(syncState);
					
					success = true;
				}
				finally
				{
					lock (staticLockObject)
					{
						unlinkingTree = false;
					}
				}
			}
			return success;
		}


		/// <summary>
		/// Unlinks the tree.
		/// </summary>
		/// <param name="treeAttributes">The tree attributes.</param>
		/// <param name="deleteOnline">if set to <c>true</c> the online data will be deleted.  If
		/// set to <c>false</c> only the logically linked material will be removed.</param>
		/// <param name="forceMatchBlankMachine">Required by OnlineTrees for some reason.</param>
		/// <param name="forceMatchAnyMachine">Required if any RELINK click regardless of machine name should succeed.</param>
		/// <param name="skipUnlinkVerification">If set when unlinking a trees that does not have a sync record against the current
		/// device (it has been unlinked already) the server may not return that it is unlinked properly resulting in this method not working. </param>
		/// <returns></returns>
		public bool UnlinkTree(MemberTreeAttributes treeAttributes, bool deleteOnline = false,
			bool forceMatchBlankMachine = false, bool forceMatchAnyMachine = false, bool skipUnlinkVerification = false)
		{
			IsCriticalPhase = false; // not downloading, yet
			// With skipUnlinkVerification set, the server unlink call is skipped but all local
			// cleanup still runs.
			if (skipUnlinkVerification || syncService.UnlinkTrees(null, treeAttributes.Name, deleteOnline))
			{
				if (MyProject.Current != null) // close the current BEFORE the currently linked check so we don't mess sync status up
				{
                    MyProject.Current.ExternalId = null;
				}
				// NOTE: I'm concerned that this function is called even if the tree
				// is not linked.  If the tree doesn't have a sync PK then bad things will be deleted.
				if (deleteOnline)
				{
					// deleteOnline removes the whole online tree. Otherwise only this machine's
					// sync record is removed, and nothing is removed if no record matches.
					RemoveTree(treeAttributes.TreeId);
				}
				else
				{
					var sync = GetSyncRecordForMachine(treeAttributes,
						forceMatchBlankMachine, forceMatchAnyMachine);
					if (sync != null)
					{
						RemoveSync(sync.SyncId, treeAttributes.TreeId);
					}
				}

				// delete the `clean` copy of the tree
				using (var cachedProjects = new SyncProjects())
				{
					cachedProjects.RemoveProject(treeAttributes.TreeId);
				}

				using (var localProjects = new SyncProjects(false))
				{
					localProjects.RemoveProject(treeAttributes.TreeId);
				}
				// delete any mergeable evidence

				var state = this.GetCurrentState();
				if ((state != null) && (state.TreeId == treeAttributes.TreeId))
				{
					ClearMappings();
				}

				OnTreeChanged(state);

				return true;
			}
			return false;
		}

		/// <summary>
		/// Resets the sync.
		/// </summary>
		public Guid ResetSync(long treeId, DateTime lastSync)
		{
			return syncService.ResetSync(treeId, lastSync);
		}

		/// <summary>
		/// Begins the export ids.
		/// </summary>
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

		public bool IsLastCommonTreeInfoForTreeList()
		{
			// With no service, the tree list is treated as complete so paging callers stop.
			if (syncService == null)
				return true;
			return syncService.IsLastCommonTreeInfoForTreeList();
		}

		public MemberTreeAttributes LastTreeAttributes { get; set; }
		#endregion

        #region Private Methods
        #region TIMER

        private void InitializeTimers()
		{
			// The timer is created only once. It starts at _timerDefault seconds and AutoReset
			// keeps it firing until it is stopped.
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

		private void UninitializeTimers()
		{
			if (_changesTimer != null)
			{
				// The timer is stopped before disposal and the field nulled so a later
				// InitializeTimers creates a fresh one.
				_changesTimer.Stop();
				_changesTimer.Dispose();
				_changesTimer = null;
			}
		}

		private void CheckOnlineChanged(object sender, System.Timers.ElapsedEventArgs arguments)
		{
            // No check runs while a sync is in progress, while a status query is queued, or while
            // a forced status query still carries an error.
            if (SyncIsInProgress
            || Settings.Default.SyncValidateState == SyncValidateState.QueueGetStatus ||
                (
                    Settings.Default.SyncValidateState == SyncValidateState.ForceGetStatus &&
                     Settings.Default.SyncValidateError != SyncValidateErrorType.None
                )
            )
            {
                return;
            }

            // The first validation is only started here; the online comparison waits for a later
            // tick.
            if (Settings.Default.SyncValidateState == SyncValidateState.Uninitialized)
            {
                InitiateValidateSyncState();
                return;
            }

            if (_changesTimer != null && GetCurrentState() != null && !SyncIsInProgress)
			{
				// The timer is stopped while the slow service calls run so Elapsed cannot fire
				// again mid-check. Both continuing paths restart it.
				_changesTimer.Stop();

				// The || short-circuits, so the counter only advances while the service was last
				// known to be available. In that case availability is re-queried on every fifth
				// tick (counts 0, 5, 10, ...). While it is unavailable, it is re-queried on every
				// tick.
				if (!IsSyncAvailable || _checkCount++ % 5 == 0)
				{
					IsSyncAvailable = syncService.IsSyncAvailable;

					if (!IsSyncAvailable)
					{
						// reset the timer back to the default.  There's no point in checking to see if changes
						// have occurred only to find out nothing is available.
						_changesTimer.Interval = TimeSpan.FromMinutes(5.0).TotalMilliseconds;
						_changesTimer.Start();
						OnTreeChanged(GetCurrentState());

						return;
					}

					// When availability is confirmed, the timer interval is recomputed from the
					// server below and a tree-changed notification is forced on this pass.
					_firstTime = true;
				}


				// The state is captured before CheckOnlineState because ValidateSyncState inside
				// it can change SyncValidateState. The test below compares the two values to
				// detect transitions.
				var oldSyncValidateState = Settings.Default.SyncValidateState;
				var onlineStateHasChanged = CheckOnlineState();


                // We need to store this data so that our OnlineState property returns fast while the GetChanges service query is slow
                 
                Volatile.Write(ref _onlineVersionHasChanges, onlineStateHasChanged);

				// && binds tighter than ||, so the last two comparisons form one condition: the
				// state moved from ChangesAvailable to ForceGetStatus.
				if (_firstTime || onlineStateHasChanged ||
					// Something was detected as a change possibility
					(oldSyncValidateState != SyncValidateState.ChangesAvailable &&
					 Settings.Default.SyncValidateState == SyncValidateState.ChangesAvailable) ||
					// Or something was detected as possible change before and it was resolved to not being changeable
					oldSyncValidateState == SyncValidateState.ChangesAvailable &&
					Settings.Default.SyncValidateState == SyncValidateState.ForceGetStatus)
				{
					// something has changed since the last time, or we've never synced, so notify the world
					// that the tree has changed and needs an update
					OnTreeChanged(GetCurrentState());
				}

				if (_firstTime)
				{
					var updateTimeInterval = TimeSpan.FromSeconds(_timerDefault);
					try
					{
						// GetUpdateInterval returns milliseconds. If it throws, the interval stays
						// at _timerDefault seconds.
						updateTimeInterval = TimeSpan.FromMilliseconds(syncService.GetUpdateInterval());
					}
					catch (Exception e)
					{
						// the server for some reason is too old to know about the GetUpdateInterval
					}

					_changesTimer.Interval = updateTimeInterval.TotalMilliseconds;
					_firstTime = false;
				}

				_changesTimer.Start();
			}
		}

		/// <summary>
		/// Checks the online state.
		/// </summary>
		/// <returns></returns>
		private bool CheckOnlineState()
		{
			var shouldNotifyAnyway = false;
			// Before the manager is ready and initialized, the check always reports no changes.
			if (IsReady && isInitialized)
			{
				var syncState = this.GetCurrentState();
				// A TreeId of 0 or less means no linked tree, so there is nothing to compare
				// online.
				if (syncState != null && syncState.TreeId > 0)
				{
					try
					{
						// get the remote status as soon as possible
						MemberTreeAttributes syncAttributes = null;
						Exception syncAttributesEx = null;

						try
						{
							syncAttributes = this.GetSyncAttributes(syncState.TreeId, true);
						}
						catch (Exception ex)
						{
							syncAttributesEx = ex;
		                    // If the attributes cannot be fetched, the check reports no changes.
		                    // ValidateSyncState is not run and LastTreeAttributes keeps its
		                    // previous value.
		                    return false;
						}

                        LastTreeAttributes = syncAttributes;

						// see if we need to perform an "internal validation" of the local tree
						// to determine whether or not there are changes to be made
						ValidateSyncState(syncAttributes, syncState, syncAttributesEx);

						if ((syncAttributes != null) &&
							(FTM.Shared.Settings.Default.SyncValidateState == SyncValidateState.ChangesAvailable) &&
                            (dataProvider != null))
						{
                            // The stored local state is compared here, not the cached syncState. A
                            // change is reported only when the online modification date is newer
                            // and both refer to the same tree.
                            var actualLocalData = dataProvider.SyncStateProvider.GetState(false);
							if ((actualLocalData != null) &&
								(syncAttributes.DateModified > actualLocalData.TreeModified) &&
								(syncState.TreeId == actualLocalData.TreeId))
							{
								// An online rename is copied into the stored local state even
								// though no sync has run.
								if (actualLocalData.TreeName != syncAttributes.Name)
								{
									actualLocalData.TreeName = syncAttributes.Name;

									dataProvider.SyncStateProvider.UpdateState(actualLocalData);
								}

								shouldNotifyAnyway = true;
							}
						}
					}
					catch
					{
					}
				}
			}

			return (shouldNotifyAnyway);
		}
		/// <summary>
		/// Gets whether the online version has changes.  The value is refreshed by the online state checks.
		/// </summary>
		/// <value>
		/// <c>true</c> if [online version has changes]; otherwise, <c>false</c>.
		/// </value>
		public bool OnlineVersionHasChanges
		{
			get
			{
				return Volatile.Read(ref _onlineVersionHasChanges);
			}
		}
		#endregion
		#endregion

		#region API3

		public void WriteProject(Project project, SchemaType type, string filename)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project", "The project file cannot be null.");
			}
			var writer = DataWriterCreator.Create(type, addCleanup: false);
			var data = ProvideDataCreator.Create(project, filename);
			writer.WriteData(data);
			// Validation of the written file runs only when DoValidation is set.
			if (DoValidation)
			{
				writer.Validate(new API2ProvideData(filename));
			}
		}

		public Project ReadProject(SchemaType type, string filename)
		{
			ValidateFile(filename);
			var reader = DataReaderCreator.Create();
			var data = ProvideDataCreator.Create(filename);
			// When DoValidation is set, the data is validated before it is parsed into a project.
			if (DoValidation)
			{
				reader.Validate(data);
			}
			return reader.ReadProject(data);
		}

		public Project ReadMappings(string filename)
		{
			ValidateFile(filename);
			var reader = new MappingDataReader();
			if (DoValidation)
			{
				reader.Validate(filename);
			}

			return reader.ReadMappings(filename);
		}

		private void ValidateFile(string filename)
		{
			// Null and empty paths are both rejected before the file existence check.
			if (String.IsNullOrEmpty(filename))
			{
				throw new ArgumentNullException("Data file cannot be empty.", "dataFile");
			}
			if (File.Exists(filename) == false)
			{
				throw new FileNotFoundException("Data file not found.", filename);
			}
		}
		#endregion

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
