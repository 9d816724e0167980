/*
 * Handles the main controller's commands and events for syncing with the online tree, uploading
 * and unlinking trees, the cloud tree vault, person matching, the weather window, locking the UI
 * and the change-log size. Most handlers get a service from the WorkItem when they are called.
 * They then either run a child ControlledWorkItem (Run, read its controller or State, then
 * Terminate) or pass the call to the _treeVaultController field. Every sync and upload run ends in
 * OnSyncCompleted. Its outcome is reported through the SendSMKEvent helpers, which all end in one
 * SendInfoAboutSync call. The unlink commands are published again through a UIBridge event so that
 * their work runs on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using FTM.Connectivity;
using FTM.Copilot;
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Shared;
using Settings = FTM.Shared.Settings;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.Commands;
using FTM.Shared.Helpers;
using FTM.Shared.Services;
using FTM.Sync.Composite;
using FTM.Sync.Shared;
using FTM.TreeVault;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.Common.HistoricalWeatherDialog;
using FTM.UI.Extra.Helpers;
using FTM.UI.PlanModule;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared.Interfaces;
using WebServiceProxies;
using FamilySearch = WebServiceProxies.FamilySearch;
using FTMSMKEventStat = WebServiceProxies.FTMSMKEventStat;

#pragma warning disable 67

namespace FTM
{
	public partial class FTMController : WorkItemController, IMsgLoopProcessor
	{
		/// <summary>
		/// Makes the sync id in the sync service's current state and in the project record match
		/// the id that the tree attributes report for this machine. It returns true only when it
		/// wrote a new id. It returns false when there is no state, the state's SyncId is empty,
		/// there is no data manager, the project id is not a Guid, the state belongs to another
		/// project, the record disagrees with the state, or the ids already match.
		/// </summary>
		private bool FixSyncIdMisMatch()
		{
			var syncSvc = WorkItem.Services.Get<ISyncService>();
			var currentState = syncSvc.GetCurrentState();
			if (currentState != null && currentState.SyncId != Guid.Empty)
			{
				var dm = WorkItem.Services.Get<IDataService>() as DataManager;
				// A missing data manager (no service, or a service that is not a DataManager) is
				// handled the same as a disposed one.
				if (dm?.IsDisposed ?? true)
				{
					return false;
				}
				Guid projIdG;
				// The project id is kept as a string in the database settings. A value that does
				// not parse as a Guid ends the check.
				if (!Guid.TryParse(((IDbManagersProvider)dm.NextDB).DbSettingsManager.ProjectId, out projIdG))
				{
					return false;
				}
				// Only the open project's state is corrected. A state that was left over from
				// another project is not changed.
				if (currentState.FtmId != projIdG)
				{
					return false;
				}
				using (var syncProj = new SyncProjects(true, false))
				{
					var dbState = syncProj.FindProject(projIdG);
					// The record must match the in-memory state on both the tree id and the sync
					// id, so the two are known to be in step before both get the new id.
					if (dbState != null && dbState.TreeId == currentState.TreeId && dbState.SyncId == currentState.SyncId)
					{
						var mTA = syncSvc.GetTreeAttributes(dbState.TreeId, forceGet: true);
						var sync = syncSvc.GetSyncRecordForMachine(mTA, false, false);
						if (mTA != null && sync.SyncId != currentState.SyncId)
						{
							// The same id is written to the in-memory state and to the project
							// record. This is no bulk operation, so the hint state stays as it is.
							currentState.SyncId = sync.SyncId;
							dbState.SyncId = sync.SyncId;
							((SyncManager)syncSvc).SetSyncState(currentState, afterBulkOperation: false);
							// The record is written inside the using block, before SyncProjects is
							// disposed.
							syncProj.UpdateProject(dbState);
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Sets the finished run's type on the sync service's current state object, then raises
		/// SyncUIComplete with that state. Nothing is raised when there is no subscriber or no
		/// current state.
		/// </summary>
		private void OnSyncCompleted(SyncType taskType)
		{
			if (SyncUIComplete != null)
			{
				var endState = WorkItem.Services.Get<ISyncService>().GetCurrentState();
				if (endState != null)
				{
					endState.TaskType = taskType;
					SyncUIComplete(null, new EventArgs<FtmSyncState>(endState));
				}
			}
		}

		[CommandHandler("ExitApplication")]
		public void ExitApplication(object sender, EventArgs e)
		{
			Application.Exit();
		}

		[EventSubscription("RestartFtm", ThreadOption.UserInterface)]
		public void RestartApplication(object sender, EventArgs<string> e)
		{
			// When the event carries no text (Data is null), a built-in restart message is shown
			// instead.
			MessageBox.Show(e.Data ?? "An unknown error occurred. Family Tree Maker will now restart.", GlobalStrings.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			Application.Restart();
		}

		[EventPublication("UnlinkTrees_UIBridge")]
		public event EventHandler<EventArgs> UnlinkTreesUIBridgeSender;

		/// <summary>
		/// The command does no work here. It publishes UnlinkTrees_UIBridge again, and the
		/// subscriber below handles it on the UI thread.
		/// </summary>
		[CommandHandler("UnlinkTrees")]
		public void UnlinkTreesCommand(object sender, EventArgs e)
		{
			UnlinkTreesUIBridgeSender?.Raise(sender, e);
		}

		[EventSubscription("UnlinkTrees_UIBridge", ThreadOption.UserInterface)]
		public void UnlinkTrees(object sender, EventArgs e)
		{
			try
			{
				var ws = WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService;
				// The unlink work item is created under the currently active work item, not under
				// this controller's WorkItem.
				var wi = ws.ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<UnlinkTreesController>>();
				wi.Run();
			}
			catch (Exception)
			{
				// Any failure while creating or running the unlink work item is shown as a sync
				// error box, owned by the first open form.
				var message = GlobalStrings.AnErrorOccurreWwhileTryingToUnlinkYourTrees;
				var syncSvc = WorkItem.Services.Get<ISyncService>();
				var syncMsg = new SyncMessageBox(false);
				syncMsg.Show(Application.OpenForms[0], message, GlobalStrings.SyncError, MessageBoxIcon.Exclamation, syncSvc);
			}
		}

		/// <summary>
		/// The tree's link to its online tree is not valid (the Plan workspace's linked-tree widget,
		/// Sync options): says so over the main window.
		/// </summary>
		[CommandHandler("ShowSyncIsInvalidDialog")]
		public void ShowSyncIsInvalidDialog(object sender, EventArgs e)
		{
			new SyncMessageBox(true).Show(FTMForm.Instance, GlobalStrings.SyncValidateErrorUnknownReason, GlobalStrings.SyncValidateErrorCaption, MessageBoxIcon.Warning, WorkItem.Services.Get<ISyncService>());
		}

		[CommandHandler("SyncOptions")]
		public void SyncOptions(object sender, EventArgs e)
		{
			// There are three outcomes: no sync manager, or sync not available, shows the message
			// from the settings; a link marked invalid shows the invalid-link dialog; otherwise
			// the sync options work item runs under the active work item.
			var sync = WorkItem.Services.Get<ISyncService>() as SyncManager;
			if (sync == null || !sync.IsSyncAvailable)
			{
				MessageBox.Show(Settings.Default.SyncNotAvailableMessage, GlobalStrings.TreeSyncNotAvailable, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (!Settings.Default.SyncIsValid)
			{
				// The handler ignores its arguments, so nulls are passed.
				ShowSyncIsInvalidDialog(null, null);
			}
			else
			{
				var ws = WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService;
				var wi = ws.ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<SyncOptionsController>>();
                wi.Run();
			}
		}

		/// <summary>
		/// Sync now (the main window's Sync now and the linked-tree widget; the automatic sync at
		/// exit runs IncrementalSyncDownOnShutdown): the incremental sync with the online tree.
		/// </summary>
		[CommandHandler("IncrementalSyncDown")]
		[CommandHandler("IncrementalSyncDownOnShutdown")]
		public void IncrementalSyncDown(object sender, EventArgs e)
		{
			var syncSvc = WorkItem.Services.Get<ISyncService>();
			// The state is read before the run, and its tree and project ids label the event sent
			// afterwards. With no sync service or no state, the sync still runs but no event is
			// sent.
			var state = syncSvc?.GetCurrentState();
			var wi = WorkItem.WorkItems.AddNew<ControlledWorkItem<global::FTM.Sync.IncrementalSyncController>>();
			// incrementalSyncControllerCount counts the incremental syncs in progress. The finally
			// block keeps the count balanced even when Run throws.
			incrementalSyncControllerCount++;
			try
			{
				wi.Run();
			}
			finally
			{
				incrementalSyncControllerCount--;
			}
			if (state != null)
			{
				// Success is read from the controller before Terminate. A failure sends the
				// service's last error with the event.
				if (wi.Controller.Success)
					SendSMKEventSyncOK(state.TreeId.ToString(), state.FtmId.ToString());
				else
					SendSMKEventSyncOtherFailed(state.TreeId.ToString(), state.FtmId.ToString(), syncSvc.GetLastError());
			}
			wi.Terminate();
			OnSyncCompleted(SyncType.Incremental);
		}

		/// <summary>
		/// Upload and link the open tree (the sync icon, the linked-tree widget, the People, Media,
		/// Places and Publish button panels): the upload dialog exports the tree into the upload,
		/// which then runs with its progress under the toolbar. A cancelled dialog uploads nothing.
		/// </summary>
		[CommandHandler("UploadToFenbera")]
		[CommandHandler("InitialSyncToFenbera")]
		public void UploadToFenbera(object sender, EventArgs e)
		{
			var db = WorkItem.Services.Get<IDataService>();
			// Without an open data service there is no tree to upload, so the command does
			// nothing.
			if (db == null)
				return;
			FTM.UI.PlanModule.SpecificSyncEntities.IUploadSyncEntity upload;
			using (var dialog = new FTM.UI.UploadToVeldaniaDialog(db, WorkItem))
			{
				dialog.ShowDialog(FTMForm.Instance);
				// The entity is kept only when the dialog reports Completed. The dialog is
				// disposed before the upload starts.
				upload = dialog.Completed ? dialog.SyncEntity : null;
			}
			if (upload != null)
				RunUpload(upload, Path.GetFileNameWithoutExtension(db.FileName));
		}

		/// <summary>
		/// Sends the exported tree and links it; the progress's cancel (and the main window's cancel
		/// sync) stops it at any moment, also before the upload's task has started. A failed upload
		/// is told as the upload's progress dialog tells it.
		/// </summary>
		private async void RunUpload(FTM.UI.PlanModule.SpecificSyncEntities.IUploadSyncEntity upload, string ftmTree)
		{
			var cancel = new System.Threading.CancellationTokenSource();
			var progress = new FTM.Sync.UploadProgressViewModel(GlobalStrings.UploadProgress,
				string.Format(GlobalStrings.UploadingToFenberaFromFTM, ftmTree, upload.VeldaniaTreeName), ftmTree, Environment.MachineName, upload);
			// Both cancel sources share this single handler, so either one cancels the same token,
			// even before ExecuteAsync has started its work.
			EventHandler stop = (s, a) => cancel.Cancel();
			progress.CancelationRequested += stop;
			FTMForm.Instance.SyncCancelBtnClicked += stop;
			FTMForm.Instance.ShowSyncProgressStatus(progress);
			bool success;
			try { success = await upload.ExecuteAsync(cancel.Token); }
			catch (OperationCanceledException) { success = false; }
			FTMForm.Instance.HideSyncProgressStatus();
			FTMForm.Instance.SyncCancelBtnClicked -= stop;
			var syncSvc = WorkItem.Services.Get<ISyncService>();
			var state = syncSvc.GetCurrentState();
			// The upload event is sent only for a success that has a current state. Any other
			// outcome shows the error box unless cancellation was requested.
			if (success && state != null)
				SendSMKEventUploadOK(state.TreeId.ToString(), state.FtmId.ToString());
			else if (!cancel.IsCancellationRequested)
				new SyncMessageBox(false).Show(FTMForm.Instance, GlobalStrings.AnErrorOccurredDuringTheDataUploadToFenbera, GlobalStrings.SyncError, MessageBoxIcon.Warning, syncSvc);
			// This runs for every outcome, including a cancelled upload, so subscribers always
			// learn that the bulk upload ended.
			OnSyncCompleted(SyncType.BulkUpload);
		}

		[CommandHandler("Logout")]
		public void Logout(object sender, EventArgs e)
		{
			// After signing out, the login dialog is also disabled.
			FTMSecurity.Logout();
			FTMSecurity.DisableLoginDialog();
		}

		[CommandHandler("FsLogout")]
		public void FsLogout(object sender, EventArgs e)
		{
			FamilySearch.FamilySearchSecurity.Logout();
		}

		[SuppressMessage(
			"Reliability",
			"CA2000:Dispose objects before losing scope",
			Justification = "Object is guaranteed to be disposed later by the W2 handlers.")]
		private void SendSMKEventSyncOK(string ancTreeID, string ftmTreeID)
		{
			SendSMKEventOK(ancTreeID, ftmTreeID, FTMSMKEventStat.SMKEventStateSendInfo.SyncOperation.Sync);
		}

		[SuppressMessage(
			"Reliability",
			"CA2000:Dispose objects before losing scope",
			Justification = "Object is guaranteed to be disposed later by the W2 handlers.")]
		private void SendSMKEventUploadOK(string ancTreeID, string ftmTreeID)
		{
			SendSMKEventOK(ancTreeID, ftmTreeID, FTMSMKEventStat.SMKEventStateSendInfo.SyncOperation.Upload);
		}

		/// <summary>
		/// The parameters come in the order anc id, ftm id, but SendInfoAboutSync receives the ftm
		/// tree id before the anc tree id.
		/// </summary>
		private void SendSMKEventOK(string ancTreeID, string ftmTreeID, FTMSMKEventStat.SMKEventStateSendInfo.SyncOperation operation)
		{
			FTMSMKEventStat.SMKEventStateSendInfo.SendInfoAboutSync(
				AssemblyVersion,
				GetLocalization(),
				FTMSMKEventStat.SMKEventStateSendInfo.ErrorType.OK,
				string.Empty,
				operation,
				ftmTreeID,
				ancTreeID);
		}

		[SuppressMessage(
			"Reliability",
			"CA2000:Dispose objects before losing scope",
			Justification = "Object is guaranteed to be disposed later by the W2 handlers.")]
		private void SendSMKEventSyncNetworkFailed(string ancTreeID, string ftmTreeID, bool isCriticalPhase, Exception syncException)
		{
			SendSMKEventNetworkFailed(ancTreeID, ftmTreeID, isCriticalPhase, syncException, FTMSMKEventStat.SMKEventStateSendInfo.SyncOperation.Sync);
		}

		[SuppressMessage(
			"Reliability",
			"CA2000:Dispose objects before losing scope",
			Justification = "Object is guaranteed to be disposed later by the W2 handlers.")]
		private void SendSMKEventUploadNetworkFailed(string ancTreeID, string ftmTreeID, bool isCriticalPhase, Exception syncException)
		{
			SendSMKEventNetworkFailed(ancTreeID, ftmTreeID, isCriticalPhase, syncException, FTMSMKEventStat.SMKEventStateSendInfo.SyncOperation.Upload);
		}

		/// <summary>
		/// isCriticalPhase chooses between the critical and non-critical network error types. The
		/// operation phase is sent as an empty string.
		/// </summary>
		private void SendSMKEventNetworkFailed(string ancTreeID, string ftmTreeID, bool isCriticalPhase, Exception syncException, FTMSMKEventStat.SMKEventStateSendInfo.SyncOperation operation)
		{
			var operationPhase = string.Empty;
			FTMSMKEventStat.SMKEventStateSendInfo.SendInfoAboutSync(
				AssemblyVersion,
				GetLocalization(),
				isCriticalPhase ? FTMSMKEventStat.SMKEventStateSendInfo.ErrorType.NetworkFailedCritical : FTMSMKEventStat.SMKEventStateSendInfo.ErrorType.NetworkFailedNonCritical,
				operationPhase,
				operation,
				ftmTreeID,
				ancTreeID);
		}

		[SuppressMessage(
			"Reliability",
			"CA2000:Dispose objects before losing scope",
			Justification = "Object is guaranteed to be disposed later by the W2 handlers.")]
		private void SendSMKEventSyncOtherFailed(string ancTreeID, string ftmTreeID, Exception syncException)
		{
			SendSMKEventOtherFailed(ancTreeID, ftmTreeID, syncException, FTMSMKEventStat.SMKEventStateSendInfo.SyncOperation.Sync);
		}

		[SuppressMessage(
			"Reliability",
			"CA2000:Dispose objects before losing scope",
			Justification = "Object is guaranteed to be disposed later by the W2 handlers.")]
		private void SendSMKEventUploadOtherFailed(string ancTreeID, string ftmTreeID, Exception syncException)
		{
			SendSMKEventOtherFailed(ancTreeID, ftmTreeID, syncException, FTMSMKEventStat.SMKEventStateSendInfo.SyncOperation.Upload);
		}

		/// <summary>
		/// Every failure that is not a network failure is reported with the single
		/// OtherFailedCritical error type.
		/// </summary>
		private void SendSMKEventOtherFailed(string ancTreeID, string ftmTreeID, Exception syncException, FTMSMKEventStat.SMKEventStateSendInfo.SyncOperation operation)
		{
			var operationPhase = string.Empty;
			FTMSMKEventStat.SMKEventStateSendInfo.SendInfoAboutSync(
				AssemblyVersion,
				GetLocalization(),
				FTMSMKEventStat.SMKEventStateSendInfo.ErrorType.OtherFailedCritical,
				operationPhase,
				operation,
				ftmTreeID,
				ancTreeID);
		}

		private string GetLocalization()
		{
			return string.Empty;
		}

		private string AssemblyVersion
		{
			get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
		}

		/// <summary>
		/// This is worked out again on each access. It is null when the cloud sync service is
		/// missing, is not a SydeNorSyncService, or has a LoginUiService of another type, and
		/// callers then do nothing.
		/// </summary>
		private SydeNorSyncLoginUiService CloudLoginUiService =>
			(WorkItem.Services.Get<global::Sync.SMK.ICloudSyncService>() as global::Sync.SMK.SydeNorSyncService)?.LoginUiService as SydeNorSyncLoginUiService;

		/// <summary>
		/// The Plan page's cloud widget and the registration's web page: the cloud account's
		/// sign-in window.
		/// </summary>
		[CommandHandler("LoginWindowTreeVault")]
		public void LoginWindowTreeVault(object sender, EventArgs e)
		{
			CloudLoginUiService?.LoginWindowTreeVault();
		}

		/// <summary>
		/// The Plan page's cloud widget: signs the cloud account out (not while a tree is
		/// uploading or downloading: the user is told).
		/// </summary>
		[CommandHandler("LogoutTreeVault")]
		public async void LogoutTreeVault(object sender, EventArgs e)
		{
			// The property is read once, so the null check and the await use the same instance.
			var loginUi = CloudLoginUiService;
			if (loginUi != null)
				await loginUi.LogoutTreeVault();
		}

		/// <summary>
		/// The cloud account's subscription (an expired or guest account's cloud commands, the
		/// tree-vault controller); with the service under maintenance, the maintenance notice.
		/// </summary>
		[CommandHandler("ManageTreeVaultSubscription")]
		public void ManageTreeVaultSubscription(object sender, EventArgs e)
		{
			var cloud = WorkItem.Services.Get<global::Sync.SMK.ICloudSyncService>();
			// The `as bool? == true` test treats a missing or non-bool IsServerMaintenance entry
			// as false. In maintenance, the window gets a finished task holding the maintenance
			// URL, which is null when that entry is missing. Otherwise it opens on the
			// subscription view, with the user's email only when the cloud account is logged in.
			var window = WorkItem.State["IsServerMaintenance"] as bool? == true
				? new FTM.UI.Common.TreeVaultAccountManagerDialog.TreeVaultAccountManager(System.Threading.Tasks.Task.FromResult(WorkItem.State["ServerMaintenanceURL"]?.ToString()), WorkItem.Services.Get<IConnectionManager>())
				: new FTM.UI.Common.TreeVaultAccountManagerDialog.TreeVaultAccountManager(WorkItem,
					FTM.UI.Common.TreeVaultAccountManagerDialog.TreeVaultAccountManager.TreeVaultManagerView.Subscription,
					cloud != null && cloud.IsLoggedIn ? cloud.UserEmail : null);
			// The main WinForms form is made the owner of this WPF window, so the dialog stays in
			// front of it.
			new System.Windows.Interop.WindowInteropHelper(window).Owner = FTMForm.Instance.Handle;
			window.ShowDialog();
		}

		/// <summary>
		/// The main window's FamilySearch menu for a person not matched yet: the ordinance compare
		/// window of the current person, whose button matches the person.
		/// </summary>
		[CommandHandler("ViewFamilySearchPersonHint")]
		public void ViewFamilySearchPersonHint(object sender, EventArgs e)
		{
			// With no database manager, the person is null and the command does nothing.
			var person = _dbManager?.People.Get(_dbManager.CurrentPerson);
			if (person == null)
				return;
			new LDSOrdinanceComparePopup(person, WorkItem).Show(FTMForm.Instance);
		}

		/// <summary>
		/// The main window's FamilySearch menu for a matched person: the match is removed (the
		/// People module's FamilySearchDisconnectPerson).
		/// </summary>
		[CommandHandler("UnMatchPerson")]
		public void UnMatchPerson(object sender, EventArgs e)
		{
			// The command acts only when the current person is an IFamilySearchPerson. That person
			// is passed to the disconnect command inside the event arguments.
			if (_dbManager?.People.Get(_dbManager.CurrentPerson) is IFamilySearchPerson person)
				((MyCommand)WorkItem.Commands["FamilySearchDisconnectPerson"]).Execute(new EventArgs<IFamilySearchPerson>(person));
		}

		[CommandHandler("SmkCloudCreateBackup")]
		public void CreateBackup(object sender, EventArgs e)
		{
			_treeVaultController.CreateBackup(false);
		}

		[CommandHandler("LaunchTreeVault")]
		public void LaunchTreeVault(object sender, EventArgs e)
		{
			_treeVaultController.LaunchTreeVault();
		}

		[CommandHandler("LaunchTreeVaultSettings")]
		public void LaunchTreeVaultSettings(object sender, EventArgs e)
		{
			_treeVaultController.LaunchTreeVaultSettings();
		}

		[CommandHandler("REUploadToTreeVault")]
		public async void ReuploadToTreeVault(object sender, EventArgs e)
		{
			try
			{
				// Any exception from the re-upload is caught here, so none leaves this async void
				// handler.
				await _treeVaultController.ReuploadTree();
			}
			catch (Exception)
			{
			}
		}

		[EventSubscription("UpdateTreeVaultSync", ThreadOption.UserInterface)]
		public async void UpdateTreeVaultSync(object sender, global::Sync.SMK.TreeVaultEventArgs e)
		{
			// A null argument throws before anything is passed to the controller.
			if (e == null)
				throw new ArgumentNullException("e");

			// The event's DocumentNotFound and HasToBeUploaded flags are passed on, with the two
			// flags between them set to false.
			await _treeVaultController.CheckForTreeVault(e.DocumentNotFound, false, false, e.HasToBeUploaded);
		}

		[CommandHandler("EnableTreeVault")]
		public void HandleEnableTreeVaultCommand(object sender, EventArgs e)
		{
			_treeVaultController.EnableTreeVault();
		}

		[EventPublication("UnlinkTree_UIBridge")]
		public event EventHandler<EventArgs> UnlinkTreeUIBridgeSender;

		[CommandHandler("UnlinkTree")]
		public void UnlinkTreeCommandHandler(object sender, EventArgs e)
		{
			// This uses the same bridge as UnlinkTrees: the command publishes again, and the
			// subscription runs the single-tree unlink on the UI thread.
			UnlinkTreeUIBridgeSender?.Raise(sender, e);
		}

		[EventSubscription("UnlinkTree_UIBridge", ThreadOption.UserInterface)]
		public void HandleUnlinkTreeCommand(object sender, EventArgs e)
		{
			_treeVaultController.UnlinkTree();
		}

		[CommandHandler("FindOriginalTree")]
		public void FindAntennaTree(object sender, EventArgs e)
		{
			_treeVaultController.FindOriginalTree();
		}

		[CommandHandler("HistoricalWeather")]
		public void HandleHistoricalWeatherCommand(object sender, EventArgs e)
		{
			// One weather window is reused. The Lazy is created on first use, and again after the
			// window has been closed.
			if (_historicalWeatherView == null)
			{
				_historicalWeatherView = new Lazy<HistoricalWeatherView>(CreateHistoricalWeatherView);
			}

			var view = _historicalWeatherView.Value;
			// The fact comes from WorkItem.State and is null when the entry is missing or is not
			// an IFact.
			var fact = WorkItem.State["HistoricalWeatherFact"] as IFact;

			view.SetFact(fact);

			// A window that is already visible is activated and shown again rather than created a
			// second time.
			if (view.IsVisible)
			{
				view.Activate();
			}

			view.Show(FTMForm.Instance);
		}

		private HistoricalWeatherView CreateHistoricalWeatherView()
		{
			var view = new HistoricalWeatherView(WorkItem.Services.Get<IConnectionManager>());
			view.Closed += HistoricalWeatherViewClosed;
			// This lets a modeless WPF window receive keyboard input while the WinForms message
			// loop runs.
			ElementHost.EnableModelessKeyboardInterop(view);
			return view;
		}

		/// <summary>
		/// A closed WPF window cannot be shown again, so the Lazy is cleared and the next command
		/// builds a new window.
		/// </summary>
		private void HistoricalWeatherViewClosed(object sender, EventArgs e)
		{
			if (sender is HistoricalWeatherView view)
			{
				view.Closed -= HistoricalWeatherViewClosed;
				_historicalWeatherView = null;
			}
		}

		/// <summary>
		/// Ties the DNA match service to the open data service. With no data service, any DNA
		/// service is removed and null is returned. Otherwise the existing service is returned, or
		/// a new one is added on first use.
		/// </summary>
		private IDnaMatchService GetDnaMatchService()
		{
			if (WorkItem.Services.Get<IDataService>() == null)
			{
				if (WorkItem.Services.Get<IDnaMatchService>() != null)
				{
					WorkItem.Services.Remove<IDnaMatchService>();
				}
				return null;
			}
			IDnaMatchService dnaSvc = WorkItem.Services.Get<IDnaMatchService>();
			if (dnaSvc == null)
			{
				dnaSvc = WorkItem.Services.AddNew<DnaMatchService, IDnaMatchService>();
			}
			return dnaSvc;
		}


		#region Implementation of IMsgLoopProcessor

        [CommandHandler("DnaGetMatches")]
		public void DnaGetMatches(object sender, EventArgs e)
		{
		}

        [CommandHandler("DnaGetCc7")]
		public async void DnaGetCc7(object sender, EventArgs e)
		{
		}            

		[CommandHandler("DnaGetKit")]
		public void DnaGetKit(object sender, EventArgs e)
		{
		}

		public void ProcessWndProc(Message m)
		{
			try
			{
				// Save any changes which need to be persisted, but which haven't 
				// happened due to event delays, etc.
				if (_dbManager?.IsSuspendAutoSaveAllChanges == false)
				{
					_dbManager?.NextDB?.SaveAllChanges();
				}
			}
			catch
			{
				// Do nothing.  If something goes wrong, 
				// we don't want this message loop to fail.
			}

			// This runs after every call, even when the save above failed.
			CommandBoundary.CloseDefault();
		}

		/// <summary>
		/// True only for a manager that exists and is not disposed.
		/// </summary>
		private bool IsDbManagerAvailable => _dbManager?.IsDisposed == false;

		#endregion


		[CommandHandler("UserDecisionRequired")]
		public void OnUserDecisionRequired(object sender, EventArgs e)
		{
			// Both flags are captured once. The dialog's handlers and the Stop action use these
			// values, not the live state of the services.
			var cloudUploadSrv = WorkItem.Services.Get<global::Sync.SMK.ISmkCloudTreeUploadService>();
			var cloudIsUploading = cloudUploadSrv.IsUploading;
			var fileSyncSmkCloudService = WorkItem.Services.Get<global::Sync.SMK.IFileSyncSmkCloudService>();
			var treeVaultIsSyncing = fileSyncSmkCloudService?.IsSyncing ?? false;

			// The question is asked only while a cloud upload or a tree vault sync is running.
			// Otherwise ContinueUploading is left unchanged.
			if (!(cloudIsUploading || treeVaultIsSyncing))
			{
				return;
			}

			CustomMessageBoxClosers messageBoxCloser = null;
			try
			{
				var cancel = MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.CancelOperation, null);
				// Stop disposes the closer first, then cancels the operation that was running when
				// the dialog opened. When both were running, the upload is the one cancelled.
				var stopUpload = MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.StopUpload, async () =>
				{
					messageBoxCloser?.Dispose();
					if (cloudIsUploading)
					{
						await cloudUploadSrv.Cancel();
					}
					else if (treeVaultIsSyncing)
					{
						if (fileSyncSmkCloudService != null)
							await fileSyncSmkCloudService.CancelSyncing();
					}
				});

				var buttons = new[] {stopUpload, cancel};
				// With Stop at index 0 and Cancel at 1, uploadFinished is 3. No button returns 3,
				// so it marks a dialog that was closed because the operation finished.
				var uploadFinished = buttons.Length + 1;
				// because of our protocol for MessageBox closing - inverted STOP!
				var stopButtonIndex = buttons.FindIndex(x => x == stopUpload);
				var messageBox = WorkItem.Services.Get<IFTMMessageBoxService>()
					.CreateStandardDialog(
						GlobalStrings.ProductName,
						GlobalStrings.CancelTreeInitialUploadingMessage,
						string.Format(GlobalStrings.CancelSpecificUploadingCommonMessage, Path.GetFileNameWithoutExtension(Settings.Default.CurrentProject), GlobalStrings.TreeVaultAntennaTree),
						MessageBoxService.Image.Warning,
						buttons,
						cancel, 
						Process.GetCurrentProcess().MainWindowHandle);

				// closingAction is set by the closer's first callback. The finish and failure
				// handlers call it with uploadFinished to close the dialog.
				Action<int?> closingAction = null;
				Action<global::Sync.SMK.UploadFinishedArgs> action = e1 => closingAction?.Invoke(uploadFinished);
				Action<Guid> actionG = res => closingAction?.Invoke(uploadFinished);
				Action<Exception> actionE = res => {
					fileSyncSmkCloudService.SyncFinished -= actionG;
					closingAction?.Invoke(uploadFinished);
				};

				// The first callback subscribes the handlers for whichever operation is running
				// and keeps the close action. The second callback removes those same handlers.
				messageBoxCloser = new CustomMessageBoxClosers(
					messageBox,
					act =>
					{
						if (cloudIsUploading)
						{
							closingAction = act;
							cloudUploadSrv.UploadFinished += action;
						}
						else if (treeVaultIsSyncing)
						{
							closingAction = act;
							if (fileSyncSmkCloudService == null) return;
							fileSyncSmkCloudService.SyncFailed += actionE;
							fileSyncSmkCloudService.SyncFinished += actionG;
						}
					},
					act =>
					{
						if (cloudIsUploading)
						{
							cloudUploadSrv.UploadFinished -= action;
						}
						else if (treeVaultIsSyncing)
						{
							if (fileSyncSmkCloudService == null) return;
							fileSyncSmkCloudService.SyncFinished -= actionG;
							fileSyncSmkCloudService.SyncFailed -= actionE;
						}
					});

				
				var result = messageBox.ShowDialog();

				// A result other than Stop (0) or finished (3), such as Cancel (1), sets
				// ContinueUploading on UserDecisionRequiredEventArgs, where the code that raised
				// the event reads it.
				if (result != stopButtonIndex && result != uploadFinished)
				{
					if (e is UserDecisionRequiredEventArgs userRequest)
					{
						userRequest.ContinueUploading = true;
					}
				}
			}
			finally
			{
				// The closer is disposed on every path, which removes the handlers from the upload
				// or sync service.
				messageBoxCloser.Dispose();
			}
		}

		[EventSubscription("AppWindowStateChanged", ThreadOption.UserInterface)]
		public void OnAppWindowStateChanged(object sender, EventArgs<FormWindowState> args)
		{
			_treeVaultController?.OnAppWindowStateChanged(args.Data);
		}

		/// <summary>
		/// Runs the integrity check on the file, owned by the main form. It returns false only when
		/// the work item's "Cancelled" state is true; a missing entry counts as not cancelled. The
		/// state is read before Terminate.
		/// </summary>
		private bool FixFile(string fileName)
		{
			var wi = WorkItem.WorkItems.AddNew<ControlledWorkItem<CheckAndFixIntegrityFileController>>();
			wi.Controller.FileName = fileName;
			wi.Controller.Owner = FTMForm.Instance;
			wi.Run();

			var isCancelled = (bool?)wi.State["Cancelled"] == true;
			wi.Terminate();

			return !isCancelled;
		}

		[CommandHandler("RelationshipEditNature")]
		public void ShowEditRelationshipNatureDialog(object sender, EventArgs e)
		{
			// A backup is offered first. When the user accepts, the backup command runs before the
			// dialog opens.
			if (FTMMessageBoxServiceExtensions.ShowBackupWarningDialog(WorkItem.Services.Get<IFTMMessageBoxService>()))
				WorkItem.Commands["BackupFtmDatabase"].Execute();

			var cloudService = WorkItem.Services.Get<global::Sync.SMK.IFileSyncSmkCloudService>();

			try
			{
				// Cloud file sync is paused for the whole dialog. The outer finally resumes it
				// even when the dialog throws.
				if (cloudService != null)
					((TaldaTor.Shared.IFileSyncSmkCloudServiceController) cloudService).SuspendSync();

				var relNatureEditWnd = new RelationshipEditNatureWindow();

				using (var viewModel = new RelationshipEditNatureViewModel(_dbManager))
				{
					// Setting DialogResult on the modal WPF window closes it with the view model's
					// result.
					viewModel.ClosingRequest += (sender1, e1) => {relNatureEditWnd.DialogResult = e1;};
					relNatureEditWnd.DataContext = viewModel;
					try
					{
						// Each change of relationships raises GlobalRefresh. The handler is
						// removed in the finally block, before the view model is disposed.
						viewModel.RelationsChanged += EditRelationshipNatureDialog_RealtionsChanged;
						relNatureEditWnd.ShowDialog(FTMForm.Instance);
					}
					finally
					{
						viewModel.RelationsChanged -= EditRelationshipNatureDialog_RealtionsChanged;
					}
				}
			}
			finally
			{
				if (cloudService != null)
					((TaldaTor.Shared.IFileSyncSmkCloudServiceController) cloudService).ResumeSync();
			}
		}

		private void EditRelationshipNatureDialog_RealtionsChanged()
		{
			GlobalRefresh?.Raise(this, System.EventArgs.Empty);
		}

		[CommandHandler("OpenCoPilot2024")]
		public void OpenCoPilot2024(object sender, EventArgs e)
		{
			_coPilotController?.StartDiagnosticTest();
		}

		[EventPublication("ClickOnDisabledUI")]
		public event EventHandler<EventArgs> ClickOnDisabledUI;

		[CommandHandler("EnableUI")]
		public void EnableUI(object sender, EventArgs e)
		{
			// Removes the application-wide filter and clears the field, so that the next DisableUI
			// installs a new one.
			if (_inputMessageFilter != null)
			{
				_inputMessageFilter.MessageFiltered -= _inputMessageFilter_MessageFiltered;
				Application.RemoveMessageFilter(_inputMessageFilter);
				_inputMessageFilter = null;
			}
		}

		[CommandHandler("DisableUI")]
		public void DisableUI(object sender, EventArgs e)
		{
			// Only one filter is installed at a time. A repeated DisableUI does nothing while a
			// filter is active.
			if (_inputMessageFilter != null)
			{
				return;
			}
			_inputMessageFilter = new UserInputMessageFilter();
			_inputMessageFilter.MessageFiltered += _inputMessageFilter_MessageFiltered;
			Application.AddMessageFilter(_inputMessageFilter);
		}

		/// <summary>
		/// Each input message that the filter blocks raises ClickOnDisabledUI.
		/// </summary>
		private void _inputMessageFilter_MessageFiltered(int message)
		{
			ClickOnDisabledUI?.Invoke(this, System.EventArgs.Empty);
		}

		private void WorkItemServices_Added(object sender, DataEventArgs<object> e)
		{
			// Each added service overwrites the flag, so it ends false when any other service is
			// added after the pool.
			_albumWalkTapFilePoolCreated = e.Data is IAlbumWalkTapFilePool;
		}

		private void SetChangeMacroCommandMaxCountMenu()
		{
		}

		[CommandHandler("ChangeLogSize1000")]
		[CommandHandler("ChangeLogSize2000")]
		[CommandHandler("ChangeLogSize3000")]
		[CommandHandler("ChangeLogSize4000")]
		[CommandHandler("ChangeLogSize5000")]
		public void OnSetChangeMacroCommandMaxCount(object sender, EventArgs e)
		{
			// The size comes from the name of the command that was sent. A sender that is not a
			// MyCommand changes nothing.
			var command = sender as MyCommand;
			if (command == null)
			{
				return;
			}
            var size = 5000;
			switch (command.Name)
			{
				case "ChangeLogSize1000":
					size = 1000;
					break;

				case "ChangeLogSize2000":
					size = 2000;
					break;

				case "ChangeLogSize3000":
					size = 3000;
					break;

				case "ChangeLogSize4000":
					size = 4000;
					break;

				// ChangeLogSize5000, and any name not listed above, gives 5000. ChangeLogSize3000,
				// for example, gives 3000.
				default:
					size = 5000;
					break;
			}
            SetChangeMacroCommandMaxCount(size);
		}
	}
}
