/*
 * Lets the user cap the change log's macro command count, reacts to the database connection going
 * offline or online, opens a tree file when asked through the event broker, and reports lost
 * connections during sync. Lowering the cap below the current command count asks the user first,
 * then trims the log under a progress controller before the new cap is saved. Connection changes
 * cancel a running sync or switch the uploader to offline handling, and they stop or restart the
 * event log upload. File-open failures are caught and shown in a message box owned by whichever
 * window is in front.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using FTM.Connectivity;
using FTM.Data;
using FTM.Data.DF;
using FTM.Shared;
using FTM.Shared.Helpers;
using FTM.Shared.Interfaces;
using FTM.Shared.Services;
using FTM.Sync;
using FTM.Sync.Composite;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.CustomMessageBoxes;
using FTM.UI.PlanModule.Views.PlanNewProjectPanel.CloudSyncUI.ViewModel;
using FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using static FTM.Sync.Shared.SyncLog;

namespace FTM
{
    public partial class FTMController : WorkItemController, IMsgLoopProcessor
    {
		/// <summary>
		/// Raises value to at least 1000; for example, 500 becomes 1000, and a current count of
		/// 1500 then means 500 commands are trimmed. Every exception is swallowed by the outer
		/// catch.
		/// </summary>
		void SetChangeMacroCommandMaxCount(int value)
		{
			try
			{
				var dbSettings = _dbManager.NextDB.DbSettingsManager;
				var changeLogManager = _dbManager.NextDB.DbChangeLogManager;
				// Returns before the inner try, so the menu is not refreshed on this path.
				if (dbSettings == null || changeLogManager == null)
					return;

				try
				{

					var oldValue = dbSettings.ChangeMacroCommandMaxCount;
					var newValue = Math.Max(value, 1000);
					if (newValue == oldValue)
						return;

					var currentCommandCount = changeLogManager.MacroCommandCount;
					// No trimming is needed when the log already fits, so the cap is stored
					// directly.
					if (newValue >= currentCommandCount)
					{
						dbSettings.ChangeMacroCommandMaxCount = newValue;
						return;
					}

					CancellationTokenSource cts = new CancellationTokenSource();
					var ct = cts.Token;

					var ok = MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.ReduceSize, null,
						MessageBoxService.ButtonInfo.HorizontalAlignment.Center);
					var cancel = MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.Cancel, null,
						MessageBoxService.ButtonInfo.HorizontalAlignment.Center);
					var result = WorkItem.Services.Get<IFTMMessageBoxService>().CreateStandardDialog(
						GlobalStrings.ProductName,
						GlobalStrings.ReduceChangeLogSizeTitle,
						string.Format(GlobalStrings.ReduceChangeLogSizeFormat,
							newValue.ToString(CultureInfo.InvariantCulture)),
						MessageBoxService.Image.Information,
						new[] { ok, cancel },
						cancel,
						Process.GetCurrentProcess().MainWindowHandle).ShowDialog();
					// Only a result of 0 goes on to trim the log; any other result leaves the
					// setting unchanged.
					if (result != 0)
						return;

					ct.ThrowIfCancellationRequested();

					var cmd = new UnrollWithProgressController(_dbManager, changeLogManager.NextDB,
								_dbManager, WorkItem.Services.Get<IFileSyncSmkCloudServiceController>(), ct);
					if (cmd.Run(context =>
							{
								// The context may be null, and then the trim runs with no progress
								// reporting and cannot be cancelled.
								var cancellationToken = context?.CancellationToken ?? CancellationToken.None;
								var progress = context?.Progress;
								// Removes exactly the excess over the new cap, which is the
								// current count minus the new cap.
								changeLogManager.ReduceChangeLogSize(currentCommandCount - newValue, progress,
									cancellationToken);
							}, GlobalStrings.ReducingChangeLogEllipsis))
						dbSettings.ChangeMacroCommandMaxCount = newValue;
				}
				catch (OperationCanceledException)
				{
				}
				finally
				{
					// Refreshes the menu whether the trim finished, was declined, was cancelled or
					// threw.
					SetChangeMacroCommandMaxCountMenu();
				}
			}
			catch
			{
			}
		}

		string _ftmFileName = "";
		bool _isFirstOpenedTree = true;


		private static readonly TraceSource MyTraceSource = new TraceSource("FTM");





		/// <summary>
		/// Default search options: case-insensitive, whole words only, no wildcards, and every
		/// category included.
		/// </summary>
		private FindAndReplaceViewModel _findAndReplaceViewModel = new FindAndReplaceViewModel()
		{
			MatchCase = false,
			FindWholeWordsOnly = true,
			UseWildcards = false,
			IncludeFacts = true,
			IncludeNotes = true,
			IncludeSources = true,
			IncludeMedia = true,
			IncludeTasks = true,
		};

		private List<KeyValuePair<PersonID, PersonID>> notDuplicates = new List<KeyValuePair<PersonID, PersonID>>();
		/// <summary>
		/// The connection to the online tree was lost while syncing: the no-network alert with its
		/// troubleshooting link; with showLastError, the sync's last error too.
		/// </summary>
		private void ShowFenberaConnectionErrorDialog(SyncManager syncManager, bool showLastError)
		{
			// The alert always appears; the last-error box follows only when showLastError is set
			// and the manager exists and has an error.
			FenberaCustomMessageBoxHelper.ShowNoNetworkAlert(WorkItem.Services.Get<IFTMMessageBoxService>());
			Exception lastError = showLastError ? syncManager?.GetLastError() : null;
			if (lastError != null)
				new SyncMessageBox(true).Show(FTMForm.Instance, lastError.Message, GlobalStrings.SyncError, MessageBoxIcon.Warning, syncManager);
		}

		private async void ShowConnectionErrorAndCancelSync()
		{
			// The as-cast yields null if the service is not a SyncManager; the dialog method
			// tolerates that through its null-conditional call.
			var sysyncManager = WorkItem.Services.Get<FTM.Shared.Services.ISyncService>() as SyncManager;
			ShowFenberaConnectionErrorDialog(sysyncManager, false);

			// Being async void, a failure in CancelSync never reaches the caller.
			await _workingSyncService.CancelSync();
		}



		private enum Operation : int
		{
			Created = 0,
			Deleted = 1,
			Edited = 2,
		}

		private Dictionary<int, string> _downloadedMedia = new Dictionary<int, string>();

		private async void FTMController_SqlDbStatusChanged(object sender, ConnectionStateChangedEventArgs e)
		{
			if (e.CurrentState == ConnectionState.Offline)
			{
				// Offline handling runs only when no incremental sync controller is active.
				if (incrementalSyncControllerCount < 1)
				{
					try
					{
						if (_workingSyncService?.IsSyncing ?? false)
						{
							AddLogEntry("Lost Internet connection.", null);
							ShowConnectionErrorAndCancelSync();
						}
						else
						{
							veldaniaUploader?.HandleOfflineState();
						}

					}
					catch (Data.DF.DataObjectProvider.DataIsNotAvailableException exception)
					{
						// A data-unavailable error goes to the database's exception notifyee, and
						// any sync service is told to cancel.
						_dbManager?.NextDB.GetExceptionNotifyee()?.HandleException(exception);
						if (_workingSyncService != null)
							_workingSyncService.CancelSync();
					}
				}

				// Runs even while incremental sync controllers exist, so a pending event log
				// upload is always flagged to stop.
				if (_eventStatTask?.IsCompleted == false)
					_eventStatProvider.IsCancel = true;
			}
			else
			{
				// Every state other than Offline lands here; a new log upload starts only when
				// none is still running.
				if (_eventStatTask == null || _eventStatTask.IsCompleted)
					_eventStatTask = _eventStatProvider?.SendLog(this.WorkItem.Services.Get<IConnectionManager>());
				if (FTMApplication.splashForm.IsFormClosed && _dbManager != null)
					_treeVaultController.InitTreeVaultForDocument(false, false);
			}

			// The tree vault command is enabled only in the Online state.
			SetCommandState("ManageTreeVault", e.CurrentState == ConnectionState.Online);
		}

		[Microsoft.Practices.CompositeUI.EventBroker.EventSubscription("OpenFtmFile", Microsoft.Practices.CompositeUI.EventBroker.ThreadOption.UserInterface)]
		public void OnOpenFtmFile(object sender, Shared.EventArgs<Tuple<string, bool>> e)
		{
			try
			{
				// The relink path is set only when the arguments are OpenFtmFileEventArgs;
				// otherwise it is null.
				var filePathToRelink = (e as OpenFtmFileEventArgs)?.FilePathToRelink;
				// The sender's type selects the restore, backup and Fenbera panel flags.
				OpenFtmDatabase(e.Data.Item1, sender is RestoreFtmDatabaseController, false, e.Data.Item2, false, filePathToRelink, sender is NewBackupVM, sender is IFenberaPanelService);
			}
			catch (Exception)
			{
				// While the splash form is visible it owns the error box, and the call is
				// marshalled with Invoke when made off its thread.
				if (FTMApplication.splashForm.Visible)
				{
					if (FTMApplication.splashForm.InvokeRequired)
					{
						FTMApplication.splashForm.Invoke(new Action(() =>
						{
							MessageBox.Show(FTMApplication.splashForm, FTM.Shared.GlobalStrings.OpenFileFailed, FTM.Shared.GlobalStrings.OpenFile, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}));
					}
					else
					{
						MessageBox.Show(FTMApplication.splashForm, FTM.Shared.GlobalStrings.OpenFileFailed, FTM.Shared.GlobalStrings.OpenFile, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}

				}
				else
					MessageBox.Show(FTMForm.Instance.ActiveControl, GlobalStrings.OpenFileFailed, GlobalStrings.OpenFile, MessageBoxButtons.OK, MessageBoxIcon.Error);

			}
		}
	}



	/// <summary>
	/// Groups sets of citations, master sources, media and tasks, each kept once by its HashSet;
	/// every property stays null until assigned.
	/// </summary>
	class PersonRelatedData
	{
		public HashSet<ICitation> Citations { get; set; }
		public HashSet<IMasterSource> MasterSources { get; set; }
		public HashSet<IMedia> Medias { get; set; }
		public HashSet<ITask> Tasks { get; set; }
	}
}
