/*
 * Keeps the main window's sync status icon, media-transfer progress bar, program color palette and
 * Edit menu labels in step with the sync, connectivity, login and settings events it subscribes
 * to. Most event handlers store the latest sync or connection state in form fields and then call
 * SetPicSync. SetPicSync reads those fields together with the saved sync settings and the services
 * on WorkItem to pick one icon and tooltip. Media progress events go through UpdateMediaStatus,
 * which moves to the UI thread before touching controls. Color changes rebuild the palette in
 * Settings.Default, then save it and apply it to the form.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using FTM.Connectivity;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Services;
using FTM.Shared;
using Settings = FTM.Shared.Settings;
using FTM.Shared.Commands;
using FTM.Shared.Services;
using FTM.Sync.Manager;
using FTM.Sync.Shared;
using FTM.UI;
using FTM.UI.CustomMessageBoxes;
using FTM.UI.Extra;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.WPFControls;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Mvp;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.Utility;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using WebServiceProxies;
using Application = System.Windows.Forms.Application;
using Control = System.Windows.Forms.Control;
using EventArgs = System.EventArgs;
using File = System.IO.File;
using Font = System.Drawing.Font;
using ListBox = System.Windows.Controls.ListBox;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using Path = System.IO.Path;
using Point = System.Drawing.Point;
using ProgressBar = System.Windows.Forms.ProgressBar;
using MessageBox = FTM.Shared.Services.IMessageBox;
using IMessageBoxService = FTM.Shared.Services.IMessageBoxService;
using ITreeVaultSharingService = FTM.UI.Common.Services.ITreeVaultSharingService;

namespace FTM
{
	public partial class FTMForm : Form
	{
		#region Properties

	    /// <summary>
		/// Gets or initializes the Title Bar Text
		/// </summary>
		public string TitleBarText
		{
			get
			{
				// The title is built once and cached in _titleBarText, so a change to the
				// starter-edition flag after the first read has no effect.
				if (_titleBarText == null)
				{
					_titleBarText = GlobalStrings.WindowTitle;

					if (_isStarterEdition)
					{
						// For the starter edition, the base window title is inserted into the
						// product-name format string.
						_titleBarText = string.Format(GlobalStrings.ProductNameWorldExpress, _titleBarText);
					}

				    object[] attributes = Assembly.GetEntryAssembly().GetCustomAttributes(true);
					foreach (object obj in attributes)
					{
						if (obj.GetType() == typeof(AssemblyFileVersionAttribute))
						{
							break;
						}
					}
				}
				return _titleBarText;
			}
		}

		/// <summary>
		/// Controls access to the form
		/// </summary>
// ReSharper disable once InconsistentNaming
		public static FTMForm Instance
		{
			// Returns the form stored in _ThisForm, so this is null until that field is set.
			get { return _ThisForm; }
		}

		/// <summary>
		/// Gets the Main Toolbar Strip
		/// </summary>
		// ReSharper disable once InconsistentNaming
		internal ToolStripItem MainToolbarStrip
		{
			// These menu properties return a separator or menu item from the designer-built menus,
			// not a whole strip or menu, so callers get an item inside that menu or strip.
			get { return toolStripSeparator2; }
		}

	    /// <summary>
		/// Gets the right toolbar strip
		/// </summary>
		internal Control RightToolbarStrip
		{
			get { return _rightToolStrip; }
		}

		/// <summary>
		/// Gets the File Menu
		/// </summary>
		// ReSharper disable once InconsistentNaming
		internal ToolStripItem FileMenu
		{
			get
			{
				return toolStripSeparator3;
			}
		}

		/// <summary>
		/// Gets the Tools Menu
		/// </summary>
		// ReSharper disable once InconsistentNaming
		internal ToolStripItem ToolsMenu
		{
			get { return toolStripSeparator4; }
		}

		/// <summary>
		/// Gets the View Menu
		/// </summary>
// ReSharper disable once InconsistentNaming
		internal ToolStripItem ViewMenu
		{
			get { return toolStripSeparator5; }
		}

		// ReSharper disable InconsistentNaming
		internal LinkLabel MoreLink
		{
			// Always returns null.
			get { return null; }
		}

		internal ToolStripItem EndMenu
		{
            // Returns the View menu item.
            get { return viewToolStripMenuItem; }
		}

		public Action OpenDbAfterSplashCloseAction { get; set; }

	    #endregion

		#region Initialization / Cleanup
		/// <summary>
		/// Handles services added to the WorkItem and wires the tree-sharing completion event
		/// whenever the added service implements both sharing interfaces.
		/// </summary>
		private void Services_Added(object sender, DataEventArgs<object> e)
		{
			// Bind the Tree Vault Sharing background service to the main form.
			ITreeVaultSharingBaseService sharingBaseService = e.Data as ITreeVaultSharingBaseService;
			if (sharingBaseService != null)
			{
				ITreeVaultSharingService sharingService = sharingBaseService as ITreeVaultSharingService;
				if (sharingService != null)
				{
					// The handler is removed before it is added, so a service that is added again
					// still gets only one subscription.
					sharingService.SharingOperationCompleted -= TreeSharingManager_SharingOperationCompleted;
					sharingService.SharingOperationCompleted += TreeSharingManager_SharingOperationCompleted;
				}
			}
		}

	    /// <summary>
	    /// Only the AddNewSharedUser operation is handled, on both success and failure; other
	    /// operations produce no message.
	    /// </summary>
	    private void TreeSharingManager_SharingOperationCompleted(object sender, global::Sync.SMK.TreeSharingOperationCompletedEventArgs e)
	    {
	        string message = string.Empty;
	        if (e.Success)
	        {
	            switch (e.Operation)
	            {
	                case global::Sync.SMK.TreeSharingOperations.AddNewSharedUser:
	                    string treeName = e.TreeName;
	                    message = GlobalStrings.TreeVault_InvitationSentFormat;
	                    // Example: tree "Smith" with invitees a@x and b@y gives the invitation
	                    // format filled with "Smith" and "a@x, b@y".
	                    message = string.Format(message, treeName, string.Join(", ", e.Emails));
	                    ShowStatusMessage(new FtmStatusMessage(FtmStatusType.TreeVaultShareInviteSent, string.Empty, message, null));
	                    break;
	            }
	        }
	        else
	        {
	            switch (e.Operation)
	            {
	                case global::Sync.SMK.TreeSharingOperations.AddNewSharedUser:
	                    // Too many invites gets a modal warning dialog. Every other failure cause
	                    // is reported in the status area as a missing email.
	                    if (e.FailureCause == global::Sync.SMK.TreeSharingOperationFailureCauses.TooManyInvites)
	                    {
	                        MessageBox dialog = CustomMessageBoxHelper.CreateStandardDialog(WorkItem.Services.Get<IFTMMessageBoxService>(), GlobalStrings.ProductName, GlobalStrings.CannotSendInvitationTitle, GlobalStrings.CannotSendInvitationDescription, MessageBoxService.Image.Warning);
	                        dialog.ShowDialog();
	                    }
	                    else
	                    {
	                        message = GlobalStrings.TreeVault_InvitationEmailDoesnotExist;
	                        ShowStatusMessage(new FtmStatusMessage(FtmStatusType.TreeVaultShareInviteDoesNotExist, string.Empty, message, null));
	                    }

	                    break;
	            }
	        }
	    }

	    /// <summary>
	    /// Both media progress handlers pass (remaining, total) in that order from the event tuple
	    /// to UpdateMediaStatus.
	    /// </summary>
	    private void HandleSyncMediaDownloadProgress(object sender, EventArgs<Tuple<int, int>> e)
		{
			UpdateMediaStatus(e.Data.Item1, e.Data.Item2);
		}

		private void HandleSyncMediaUploadProgress(object sender, EventArgs<Tuple<int, int>> e)
		{
			UpdateMediaStatus(e.Data.Item1, e.Data.Item2);
		}
		#endregion

		#region Sync Methods
		/// <summary>
		/// Sets the Sync Status Indicator
		/// </summary>
		private void SetPicSync()
		{
			// Picks a single icon and tooltip for the sync indicator from a fixed order of checks;
			// the first check that matches wins. The checks are: sync unavailable, logged out
			// while linked, failed restore, validation running, no linked tree, then the
			// linked-tree states.
			IDataService dataService = WorkItem.Services.Get<IDataService>();
			SyncManager syncManager = WorkItem.Services.Get<ISyncService>() as SyncManager;

			// When the sync manager is missing or reports sync unavailable, and a data service
			// exists, the error icon is shown and no other check runs.
			if (!(syncManager != null && syncManager.IsSyncAvailable) && dataService != null)
			{
				_syncIconControl.SetImage(GlobalResources.link_error);
				toolTip1.SetToolTip(picSync, Settings.Default.SyncNotAvailableMessage);
                _syncIconControl.SetToolTip(Settings.Default.SyncNotAvailableMessage);
				return;
			}

		    bool invalidCrossover = false;
		    // The form has no stored state while the sync service already reports one. When logged
		    // out, this mismatch is shown the same way as a linked tree whose user is logged out.
		    if (!FTMSecurity.IsLoggedIn && _currentSyncState == null && WorkItem.Services.Get<ISyncService>().GetCurrentState() != null)
		    {
		        invalidCrossover = true;
		    }

			// Because && binds tighter than ||, this reads as (not logged in and state present) or
			// the mismatch above.
			if (!FTMSecurity.IsLoggedIn && _currentSyncState != null || invalidCrossover)
			{
				_syncIconControl.SetImage(GlobalResources.link_noconnection);
				toolTip1.SetToolTip(picSync, GlobalStrings.FenberaLinkedTreeNotCurrentlyLoggedIn);
                _syncIconControl.SetToolTip(GlobalStrings.FenberaLinkedTreeNotCurrentlyLoggedIn);
			}

			else if (Settings.Default.SyncNeedstoBeRestored && Settings.Default.SyncValidateState == SyncValidateState.Canceled)
			{
				_syncIconControl.SetImage(GlobalResources.link_error);
				toolTip1.SetToolTip(picSync, GlobalStrings.RestoreErrorSyncFiles);
                _syncIconControl.SetToolTip(GlobalStrings.RestoreErrorSyncFiles);
			}

			else if (Settings.Default.SyncValidateState == SyncValidateState.Validating)
			{
				_syncIconControl.SetImage(GlobalResources.link_validating);
				// Only the validating case writes a Tag on picSync. Other branches leave the old
				// Tag in place.
				picSync.Tag = SyncValidateState.Validating;
				toolTip1.SetToolTip(picSync, GlobalStrings.ValidatingSync);
                _syncIconControl.SetToolTip(GlobalStrings.ValidatingSync);
			}
			else
			{
				// No sync state means the tree is not linked. When a tree database is open, the
				// icon invites an upload; otherwise the media panel is hidden and the tooltip
				// shows the login state.
				if (_currentSyncState == null)
				{
					IDataService dataSvc = WorkItem.Services.Get<IDataService>();
					DataManager dm = dataSvc as DataManager;
					if (dm != null
						&& dm.NextDB != null
						&& dm.NextDB.IsOpen)
					{
						// Set the status of the FTM tree to indicate FTM tree upload to Fenbera is needed.
						_syncIconControl.SetImage(GlobalResources.fenbera);
						toolTip1.SetToolTip(picSync, GlobalStrings.NotUploadedLinkedOnFenberaClickToUploadToFenbera);
						_syncIconControl.SetToolTip(GlobalStrings.NotUploadedLinkedOnFenberaClickToUploadToFenbera);
					}
					else
					{
						_syncIconControl.SetImage(GlobalResources.fenbera);
						ChangeMediaProcessingPanelVisibility(false);
						SetFenberaLogInStateTooltip();
					}
				}
				else
				{
					ISyncService syncService = WorkItem.Services.Get<ISyncService>();
					// SyncIsValid splits linked trees into those that passed validation, handled
					// here, and those that are still validating or failed, handled in the else
					// branch.
					if (Settings.Default.SyncIsValid)
					{
						if (syncService.SyncIsInProgress)
						{
							// While a sync runs, only the image changes; the tooltip keeps
							// whatever text it had before.
							_syncIconControl.SetImage(GlobalResources.link_syncing);
						}
						else if (dataService != null)
						{
							IConnectionManager connectionMgr = WorkItem.Services.Get<IConnectionManager>();
							// In offline mode, the tooltip tells apart a machine with no network
							// at all from one that has a network while the app is offline.
							if (connectionMgr.ConnectionState == ConnectionState.Offline)
							{
								_syncIconControl.SetImage(GlobalResources.link_noconnection);

								if (NetworkInterface.GetIsNetworkAvailable())
								{
									_syncIconControl.SetToolTip(GlobalStrings.FenberaLinkedTreeFTMIsOffline);
									toolTip1.SetToolTip(picSync, GlobalStrings.FenberaLinkedTreeFTMIsOffline);
								}
								else
								{
									_syncIconControl.SetToolTip(GlobalStrings.FenberaLinkedTreeNoInternetConnection);
									toolTip1.SetToolTip(picSync, GlobalStrings.FenberaLinkedTreeNoInternetConnection);
								}
							}
							else if (_currentSyncState.TaskType == SyncType.Observing)
							{
								//ignore in this case
							}
							else if (syncService.GetLastError() != null)
							{
								_syncIconControl.SetImage(GlobalResources.link_error);
								toolTip1.SetToolTip(picSync, GlobalStrings.FenberaLinkedTreeSyncError);
								_syncIconControl.SetToolTip(GlobalStrings.FenberaLinkedTreeSyncError);
							}
							else
							{
								// The local check compares database versions, and the online check
								// uses cached tree attributes. Example: local changed and online
								// not changed gives the upload-available icon.
								bool localTreeChanged = HasLocalTreeChanged();
								bool onlineTreeChanged = HasOnlineTreeChangedCached(_currentSyncState);
								if (localTreeChanged && onlineTreeChanged)
								{
									_syncIconControl.SetImage(GlobalResources.link_updownavail);
									toolTip1.SetToolTip(picSync, GlobalStrings.FenberaLinkedTreeTherAreChangesInFamilyTreeMakerAndOnFenberaToSync);
                                    _syncIconControl.SetToolTip(GlobalStrings.FenberaLinkedTreeTherAreChangesInFamilyTreeMakerAndOnFenberaToSync);
								}
								else if (!localTreeChanged && !onlineTreeChanged)
								{
									_syncIconControl.SetImage(GlobalResources.link_syncd);
									toolTip1.SetToolTip(picSync, GlobalStrings.FenberaLinkedTreeTreesAreInSync);
                                    _syncIconControl.SetToolTip(GlobalStrings.FenberaLinkedTreeTreesAreInSync);
								}
								else if (onlineTreeChanged)
								{
									_syncIconControl.SetImage(GlobalResources.link_downavail);
									toolTip1.SetToolTip(picSync, GlobalStrings.FenberaLinkedTreeFenberaHasChangesToSync);
                                    _syncIconControl.SetToolTip(GlobalStrings.FenberaLinkedTreeFenberaHasChangesToSync);
								}
								else
								{
									_syncIconControl.SetImage(GlobalResources.link_upavail);
									toolTip1.SetToolTip(picSync, GlobalStrings.FenberaLinkeTtreeFamilyTreeMakerHasChangesToSync);
                                    _syncIconControl.SetToolTip(GlobalStrings.FenberaLinkeTtreeFamilyTreeMakerHasChangesToSync);
								}

								// A privatized file replaces whatever change icon was chosen
								// above. Both calls are still made first, so the online attributes
								// are read into the cache regardless.
								if (filePrivatize.Checked)
								{
									_syncIconControl.SetImage(GlobalResources.link_noconnection_disabled);
									toolTip1.SetToolTip(picSync, GlobalStrings.FenberaLinkedTreePrivatizeFileSelected);
                                    _syncIconControl.SetToolTip(GlobalStrings.FenberaLinkedTreePrivatizeFileSelected);
								}
							}
						}

					}
					else
					{
						// Uninitialized and Validating both show the validating icon.
						if (Settings.Default.SyncValidateState == SyncValidateState.Uninitialized
							|| Settings.Default.SyncValidateState == SyncValidateState.Validating)
						{
							_syncIconControl.SetImage(GlobalResources.link_validating);
							toolTip1.SetToolTip(picSync, GlobalStrings.FenberaLinkedTreeValidating);
                            _syncIconControl.SetToolTip(GlobalStrings.FenberaLinkedTreeValidating);
						}
						else if (Settings.Default.SyncValidateState != SyncValidateState.NotLoggedIn)
						{
							_syncIconControl.SetImage(GlobalResources.link_error);
							toolTip1.SetToolTip(picSync, GlobalStrings.FenberaLinkedTreeValidateFail);
                            _syncIconControl.SetToolTip(GlobalStrings.FenberaLinkedTreeValidateFail);
						}
						else if (Settings.Default.SyncNeedstoBeRestored)
						{
							// The sync data has been corrupted, and sync is currently running to attempt to restore the sync data.
							if (syncService != null && syncService.SyncIsInProgress)
							{
								_syncIconControl.SetImage(GlobalResources.link_syncing);
							}
							else
							{
								_syncIconControl.SetImage(GlobalResources.link_error);
								toolTip1.SetToolTip(picSync, GlobalStrings.RestoreErrorSyncFiles);
                                _syncIconControl.SetToolTip(GlobalStrings.RestoreErrorSyncFiles);
							}

						}
						else if (_currentSyncState != null &&
								 _currentSyncState.IsSyncing &&
								 Settings.Default.SyncValidateState == SyncValidateState.NotLoggedIn)
						{
							// When an error occurs after FTM tree has been successfully linked to Fenbera, sync will be offline. So let the user know that a sync still needs to be performed.
							_syncIconControl.SetImage(GlobalResources.link_syncing);
							toolTip1.SetToolTip(picSync, GlobalStrings.UploadingDataToFenbera);
                            _syncIconControl.SetToolTip(GlobalStrings.UploadingDataToFenbera);
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows or hides the media transfer panel and sets its progress bar from the count of
		/// items left and the total count, then records in GlobalVars whether a transfer is in
		/// progress.
		/// </summary>
		public void UpdateMediaStatus(int remainingItems, int totalMediaItems)
		{
			Action syncUpdateMediaStatus = delegate
			{
				linkLabelMediaStatus.Visible = true;
				this.progressBar1.Visible = true;

                // A logged-out validation error counts as an error state. It hides the panel and,
                // only when a debugger is attached, breaks into it.
                bool syncInErrorState = (Settings.Default.SyncValidateState == SyncValidateState.Error &&
                                         Settings.Default.SyncValidateError == SyncValidateErrorType.NotLoggedIn);

			    if (syncInErrorState && Debugger.IsAttached)
			    {
			        Debugger.Break();
			    }

				// Zero remaining, remaining above total, no sync state, offline, or the error
				// state all hide the panel. Because of this, a total of zero never reaches the
				// division below: with zero remaining it is caught by the first test, and with any
				// positive count by the second.
				if (remainingItems == 0 || remainingItems > totalMediaItems
					|| _currentSyncState == null || _connectionState == ConnectionState.Offline || syncInErrorState)
				{
					ChangeMediaProcessingPanelVisibility(false);
					SetMediaTransferStatus(false);
				}
				else
				{
					ChangeMediaProcessingPanelVisibility(true);

					// With one item of one, the percentage would be 0, so a marquee shows activity
					// instead of an empty bar.
					if (totalMediaItems == 1 && remainingItems == 1)
					{
						this.progressBar1.Style = ProgressBarStyle.Marquee;
					}
					else
					{
						this.progressBar1.Style = ProgressBarStyle.Blocks;
					}

					// Percent done is rounded down. Example: total 10, remaining 3 gives
					// floor(7/10*100) = 70; total 3, remaining 2 gives floor(33.3) = 33.
					double itemValue = Math.Floor((Convert.ToDouble(totalMediaItems - remainingItems) / totalMediaItems) * 100);
					progressBar1.Value = Convert.ToInt32(itemValue);

					SetMediaTransferStatus(true);
				}
			};

			// Progress events can arrive off the UI thread. Invoke runs the update on the UI
			// thread and waits for it to finish.
			if (InvokeRequired)
			{
				this.Invoke(syncUpdateMediaStatus);
			}
			else
			{
				syncUpdateMediaStatus();
			}
		}

		private void SetMediaTransferStatus(bool status)
		{
			// Stores the transfer flag in a global, where code outside this form can read it.
			GlobalVars.MediaTransferInProgress = status;
		}

		private bool HasOnlineTreeChanged(FtmSyncState syncState)
		{
			// Only trees with a positive id and a recorded modification time on or after 1970 are
			// checked; all others count as unchanged.
			DateTime min = new DateTime(1970, 1, 1);
			if (_syncManager != null
				&& syncState != null
				&& syncState.TreeId > 0
				&& syncState.TreeModified >= min)
			{
                MemberTreeAttributes treeAttributes = null;

                try
                {
                    // Fetches the tree attributes with the extra true argument. Any exception
                    // while fetching counts as no online change.
                    treeAttributes = _syncManager.GetTreeAttributes(syncState.TreeId, true);
                }
                catch
                {
                    return false;
                }

			    if (treeAttributes != null)
				{
					// The online tree has changed only when its modification time is strictly
					// later than the one stored in the sync state; equal times mean no change.
					return treeAttributes.DateModified > syncState.TreeModified;
				}
			}
			return false;
		}

		private bool HasOnlineTreeChangedCached(FtmSyncState syncState)
		{
			DateTime min = new DateTime(1970, 1, 1);
			if (_syncManager != null
				&& syncState != null
				&& syncState.TreeId > 0
				&& syncState.TreeModified >= min)
			{
				// Uses the same guards and comparison as HasOnlineTreeChanged but reads the cached
				// attributes, and has no exception handling around the call.
				MemberTreeAttributes treeAttributes = _syncManager.GetTreeAttributesCached(syncState.TreeId);
				if (treeAttributes != null)
				{
					return treeAttributes.DateModified > syncState.TreeModified;
				}
			}
			return false;
		}

		private bool HasLocalTreeChanged()
		{
			// The tree has local changes when the sync version, minus one, is below the database's
			// latest version. Example: sync version 11 gives 10; latest 12 means changed, latest
			// 10 means not.
			long latestVersion = ((DataManager)WorkItem.Services.Get<IDataService>(true)).NextDB.GetLatestVersion();
			// If the data service is not a DataManager, this is null, and a comparison against
			// null is false, so no local change is reported.
			long? currentVersion = (WorkItem.Services.Get<IDataService>() as DataManager)?.NextDB.SyncVersionManager.Version - 1;
			return currentVersion < latestVersion;
		}

		private FtmSyncState GetSyncStateFromXml()
		{
			// Finds the sync project whose id equals the open database's project id. It returns
			// null if there is no DataManager or the id is not a valid Guid.
			IDataService dataService = WorkItem.Services.Get<IDataService>();
			DataManager dataManager = dataService as DataManager;
			if (dataManager == null)
			{
				return null;
			}
			string moniker = dataManager.NextDB.DbSettingsManager.ProjectId;

			Guid monikerGuid;
			if (!Guid.TryParse(moniker, out monikerGuid))
			{
				return null;
			}
			return new SyncProjects(true, false).FindProject(monikerGuid);
		}

		/// <summary>
		/// Fires after the Sync is complete
		/// </summary>
		[EventSubscription("SyncUIComplete", Thread = ThreadOption.UserInterface)]
		public async void HandleSyncComplete(object sender, EventArgs<FtmSyncState> args)
		{
			// WorldExpress sync types mark the icon as synced and show a balloon tip 47 pixels
			// below the form's top, aligned to its right edge.
			bool worldExpressUpload = false;
			if (args.Data.TaskType == SyncType.WorldExpressSyncData
				|| args.Data.TaskType == SyncType.WorldExpress)
			{
				worldExpressUpload = true;
				_syncIconControl.SetImage(GlobalResources.link_syncd);

				_balloonTip = new BalloonTip();
				_balloonTip.Top = Top + 47;
				_balloonTip.Left = Left + Width - _balloonTip.Width;
				_balloonTip.Show(this);
				_balloonTip.Refresh();
			}

			// Observing and WorldExpress completions stop here without storing the state.
			// WorldExpressSyncData goes on and stores it.
			if (args.Data.TaskType == SyncType.Observing || args.Data.TaskType == SyncType.WorldExpress)
			{
				return;
			}

			_currentSyncState = args.Data;

			if (!worldExpressUpload)
			{
				// The online state is fetched on a worker thread. The await then continues on the
				// UI thread, which SetPicSync needs, and the refresh is skipped for WorldExpress
				// uploads.
				await Task.Run(() => _syncManager.GetOnlineState());
			}
			SetPicSync();
		}

		[EventSubscription("SyncOnlineChanged", Thread = ThreadOption.UserInterface)]
		public void HandleSyncOnlineChanged(object sender, EventArgs<FtmSyncState> arguments)
		{
			// Reloads the state from the sync service rather than using the event argument, so the
			// form matches the service.
			ISyncService syncSvc = WorkItem.Services.Get<ISyncService>();
			_currentSyncState = syncSvc.GetCurrentState();
			SetPicSync();

			// Media status processing panel should have been hidden by now because we should have received synced item complete notification.
			// But let us double check. Otherwise, disable this panel.
			if (_currentSyncState == null)
			{
				// A null state means the tree is no longer linked, so the media panel is hidden
				// after the icon refresh.
				ChangeMediaProcessingPanelVisibility(false);
			}
		}

		[EventSubscription("DatabaseHasChanged", Thread = ThreadOption.UserInterface)]
		public void HandleDatabaseHasChanged(object sender, EventArgs<DateTime> e)
		{
			SetPicSync();
		}

		#endregion

		#region Handle Connectivity Changed
		/// <summary>
		/// Handles the case when connectivity state changes.
		/// </summary>
		[EventSubscription("ConnectivityChanged", Thread = ThreadOption.UserInterface)]
		public void HandleConnectivityChanged(object sender, ConnectionStateChangedEventArgs e)
		{
			// Stores the new connection state, which UpdateMediaStatus reads, before the icon is
			// refreshed.
			_connectionState = e.CurrentState;
			SetPicSync();
		}
		#endregion

		#region Login
		/// <summary>
		/// Handles the user login event
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event args</param>
		[EventSubscription("UserLoggedIn", Thread = ThreadOption.UserInterface)]
		public void HandleUserLoggedIn(object sender, EventArgs<bool> e)
		{
			// After login, the sync icon and the DNA match icons are both refreshed.
			SetPicSync();
			UpdateDnaMatchIcons();
		}

		#endregion

		#region OnProgramSettingsChanged

		/// <summary>
		/// Handles programs settings being updated
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">The settingsChanged member is set</param>
		[EventSubscription("ProgramSettingsChanged", Thread = ThreadOption.UserInterface)]
		public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
		{
			// The settings value is a flag set; each flag is tested on its own, so one event can
			// rebuild colors and update the hints item together.
			if ((e.Data & ProgramSettingsInfoChanged.SettingsChanged.Colors) == ProgramSettingsInfoChanged.SettingsChanged.Colors)
			{
				SetupProgramColors();
			}
			if ((e.Data & ProgramSettingsInfoChanged.SettingsChanged.DisplayOptions) == ProgramSettingsInfoChanged.SettingsChanged.DisplayOptions)
			{
				showHintsToolStripMenuItem.Checked = Settings.Default.AutoSearch;
			}
            // The sync icon control refreshes its settings on every settings event, whichever
            // flags are set, whenever the control exists.
            _syncIconControl?.UpdateSettingsValues();
		}


		/// <summary>
		/// Sets up the main program colors
		/// </summary>
		private void SetupProgramColors()
		{
			// A window color brighter than 0.1 selects a light palette, either fixed for scheme 0
			// or derived from the system highlight color. Anything darker selects the fixed dark
			// palette.
			Color color = SystemColors.Window;
			if (color.GetBrightness() > 0.1)
			{
				Settings.Default.ControlTextAlert = Color.FromArgb(118, 66, 0);
				if (Settings.Default.ColorScheme == 0)
				{
					Settings.Default.WalkthroughHintColor = Color.FromArgb(151, 169, 31);
					Settings.Default.ControlDarkDarkColor = Color.FromArgb(136, 142, 80);
					Settings.Default.ControlTextColor = Color.FromArgb(62, 70, 43);
					Settings.Default.GrayTextColor = Color.FromArgb(144, 160, 112);
					Settings.Default.GrayTextColorDark = Color.FromArgb(72, 80, 56);
					Settings.Default.ControlDarkColor = Color.FromArgb(204, 206, 166);
					Settings.Default.HighlightColor = Color.FromArgb(96, 112, 64);
					Settings.Default.ButtonShadowColor = Color.FromArgb(180, 172, 150);
					Settings.Default.ControlTextSoft = Color.FromArgb(96, 86, 72);
					Settings.Default.ControlColor = Color.FromArgb(224, 221, 196);
					Settings.Default.ButtonFaceColor = Color.FromArgb(232, 227, 198);
					Settings.Default.ControlLightColor = Color.FromArgb(238, 238, 224);
					Settings.Default.ControlLightLightColor = Color.FromArgb(252, 252, 244);
					Settings.Default.BackgroundPanel = Color.FromArgb(252, 250, 240);
				}
				else
				{
					Settings.Default.WalkthroughHintColor = Color.FromArgb(151, 169, 31);
					Color windowText = SystemColors.Highlight;
					// The base color is the highlight color divided by 1.3 per channel. Example:
					// highlight (0,120,215) gives (0,92,165).
					Settings.Default.ControlDarkDarkColor =
					Settings.Default.ControlTextSoft =
						color = Color.FromArgb(Convert.ToInt16((double)windowText.R / 1.3), Convert.ToInt16((double)windowText.G / 1.3), Convert.ToInt16((double)windowText.B / 1.3));
					Color windowText_Text = color;
					Settings.Default.HighlightColor = SystemColors.Highlight;
					windowText = windowText_Text;
					// The text color divides the base color by 1.6 again. With the base
					// (0,92,165), this gives (0,58,103); Convert.ToInt16 rounds 57.5 to the even
					// number 58.
					Settings.Default.ControlTextColor = Color.FromArgb(Convert.ToInt16((double)windowText.R / 1.6), Convert.ToInt16((double)windowText.G / 1.6), Convert.ToInt16((double)windowText.B / 1.6));
					// Each step moves a channel part of the way toward 255. With base (0,92,165),
					// dividing by 1.55 gives (165,197,223).
					Int16 R = Convert.ToInt16((255 - windowText.R) / 1.55 + windowText.R);
					Int16 G = Convert.ToInt16((255 - windowText.G) / 1.55 + windowText.G);
					Int16 B = Convert.ToInt16((255 - windowText.B) / 1.55 + windowText.B);
					// The gray text tint follows the largest of R, G and B: reddish if R leads,
					// greenish if G beats B, else bluish. For (165,197,223), B leads, so the
					// blue-gray pair is chosen.
					Settings.Default.GrayTextColor =
						R > G && R > B ? Color.FromArgb(160, 144, 112) : (G > B ? Color.FromArgb(144, 160, 112) : Color.FromArgb(112, 144, 160));
					Settings.Default.GrayTextColorDark =
						R > G && R > B ? Color.FromArgb(80, 72, 56) : (G > B ? Color.FromArgb(72, 80, 56) : Color.FromArgb(56, 72, 80));
					// This fixed gray replaces the ControlTextSoft value assigned from the base
					// color above.
					Settings.Default.ControlTextSoft = Color.FromArgb(96, 96, 96);
					Settings.Default.ControlDarkColor = color = Color.FromArgb(R, G, B);
					Color c1 = color;
					Settings.Default.ButtonShadowColor = c1;
					// A second lightening step divides by 2.3. (165,197,223) becomes (204,222,237)
					// for the control and button face colors.
					R = Convert.ToInt16((255 - R) / 2.3 + R);
					G = Convert.ToInt16((255 - G) / 2.3 + G);
					B = Convert.ToInt16((255 - B) / 2.3 + B);
					Settings.Default.ControlColor = color = Color.FromArgb(R, G, B);
					Color controlLightColor = color;
					Settings.Default.ButtonFaceColor = controlLightColor;
					// A third step divides by 1.5: (204,222,237) becomes (238,244,249).
					R = Convert.ToInt16((255 - R) / 1.5 + R);
					G = Convert.ToInt16((255 - G) / 1.5 + G);
					B = Convert.ToInt16((255 - B) / 1.5 + B);
					Settings.Default.ControlLightColor = Color.FromArgb(R, G, B);
					// 255 - R is an int, so dividing by 2 is integer division. Example: (17/2)+238
					// = 246, giving (246,249,252) for the lightest color and the panel background.
					R = Convert.ToInt16((255 - R) / 2 + R);
					G = Convert.ToInt16((255 - G) / 2 + G);
					B = Convert.ToInt16((255 - B) / 2 + B);
					Settings.Default.ControlLightLightColor = Settings.Default.BackgroundPanel = color = Color.FromArgb(R, G, B);
				}
			}
			else
			{
				Settings.Default.WalkthroughHintColor = Color.FromArgb(151, 169, 31);
				Settings.Default.ControlTextAlert = Color.FromArgb(255, 192, 160);
				Settings.Default.ControlDarkDarkColor = Color.FromArgb(128, 128, 128);
				Settings.Default.ControlTextColor = Color.White;
				Settings.Default.GrayTextColor = Color.LightGray;
				Settings.Default.GrayTextColorDark = Color.LightGray;
				Settings.Default.ControlDarkColor = Color.FromArgb(96, 96, 96);
				Settings.Default.ButtonShadowColor = Color.Black;
				Settings.Default.ControlColor = Color.Black;
				Settings.Default.ControlTextSoft = Color.FromArgb(192, 192, 192);
				Settings.Default.ButtonFaceColor = Color.Black;
				Settings.Default.ControlLightColor = Settings.Default.ControlLightLightColor = Color.Black;
				Settings.Default.BackgroundPanel = Color.FromArgb(64, 64, 64);
				Settings.Default.HighlightColor = SystemColors.Highlight;
			}
			// The form and the report button take their colors from the palette just built. The
			// palette is saved last, so it is stored only after every color is set.
			BackColor = Settings.Default.BackgroundPanel;
			FlatButtonAppearance appearance = this.reportABugButton.FlatAppearance;
			this.reportABugButton.FlatAppearance.MouseDownBackColor =
				color = this.reportABugButton.BackColor = Settings.Default.ControlColor;
			appearance.MouseOverBackColor = color;
			Settings.Default.Save();
		}
		#endregion


		#region OnEditDroppingDown
		private void OnEditDroppingDown(object sender, EventArgs e)
		{
			// The Undo and Redo item texts are rebuilt each time the Edit menu opens. With no
			// command manager or no pending command, the formatted part is null and the item shows
			// only the Undo or Redo text.
			CommandManager cmdManager = WorkItem.Services.Get<CommandManager>();
			string undoCommandStr = string.Empty;
			string redoCommandStr = string.Empty;
			if (cmdManager != null)
			{
				undoCommandStr = FormatCommandNode(cmdManager.UndoContext);
				redoCommandStr = FormatCommandNode(cmdManager.RedoContext);
			}
			editUndo.Text = GlobalStrings.Undo + undoCommandStr;
			editRedo.Text = GlobalStrings.Redo + redoCommandStr;

            // The exact-duplicates item is hidden every time the menu opens.
            findExactDuplicatePeople.Visible = false;
        }

		// ReSharper disable once InconsistentNaming
		private static string FormatCommandNode(string str)
		{
			// A null command description stays null instead of being formatted.
			if (str == null)
			{
				return null;
			}
			return ((TaldaTor.Shared.FormatInfo)FTM.Data.CommandDescription.FormatInfo.CommandNodeFormatInfo.Default).Format(null, str, null);
		}
		#endregion

		#region Event Handlers


		/// <summary>
		/// Performs the exit action from the file menu
		/// </summary>
		/// <param name="sender">The event sender</param>
		/// <param name="e">The event arguments</param>
		private void OnFileExit(object sender, EventArgs e)
		{
			// Closing the form runs the normal close sequence, including any closing handlers.
			Close();
		}
	    #endregion
    }
}
