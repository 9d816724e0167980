/*
 * Handles the edit-tool and help menu commands: merging places, sorting relationships and
 * children, restoring the database, opening support, tutorial and subscription links, checking for
 * program updates, navigation and undo/redo, privatizing the file, converting name case, and
 * showing preferences, user info and file statistics. Most handlers take services from
 * base.WorkItem and open a dialog or a controlled work item. When that succeeds, they raise
 * controller events such as PersonSelected, PlaceNameChanged or ProgramSettingsChanged so other
 * views can react. Handlers share controller state: the "SelectedPerson" and "SelectedPlace"
 * work-item state entries, _dbManager, _dbStorage, _dbInterface and _privatized. Bulk edits sit
 * between SuspendUpdateOperations and ResumeUpdateOperations, with the resume in a finally block
 * so it runs even when the work throws.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Web;
using System.Windows.Forms;
using System.Xml.Serialization;
using FTM.Connectivity;
using FTM.Data;
using FTM.Data.Commands;
using FTM.Data.Commands.Places;
using FTM.Data.Commands.Places.CommandCreators;
using FTM.Data.DB;
using FTM.Data.DB.SQLite;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Migration;
using FTM.Import;
using PlaceID = TaldaTor.Shared.Interfaces.PlaceID;
using FTM.Shared;
using Settings = FTM.Shared.Settings;
using FTM.Shared.Commands;
using FTM.Shared.Controls;
using FTM.Shared.Services;
using FTM.UI;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTMUpdater;
using InstallerLib;
using InstallerLib.Registration;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.LocationConfiguration;
using Sync.SMK;

namespace FTM;

/// <summary>
/// This is the base ftm controller.
/// </summary>
public partial class FTMController : WorkItemController, IMsgLoopProcessor
{
	/// <summary>
	/// Lets the user pick a place to merge into the selected one. The picker's Controller.Place is
	/// both the input (seeded with the selected place) and the output (the place chosen). With no
	/// selected place the handler does nothing.
	/// </summary>
	[CommandHandler("MergePlaces")]
	public void CommandMergePlaces(object sender, EventArgs e)
	{
		IDataService serviceManager = base.WorkItem.Services.Get<IDataService>();
		ControlledWorkItem<FindPlaceDialogController> controlledWorkItem = ((WorkItemActivationService)base.WorkItem.Services.Get<IWorkItemActivationService>(true)).ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<FindPlaceDialogController>>();
		IPlace iPlace = (IPlace)base.WorkItem.RootWorkItem.State["SelectedPlace"];
		if (iPlace != null)
		{
			Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, 2, "Places.ReplaceWithOtherPlaceName", null);
			controlledWorkItem.Controller.Place = iPlace;
			controlledWorkItem.Run();
			// Merges only when a place came back, its ID differs from the selected place's ID (so
			// a place is never merged with itself), and the user answers Yes.
			if (controlledWorkItem.Controller.Place != null && ((IIdentifiable<PlaceID>)iPlace).ID != ((IIdentifiable<PlaceID>)controlledWorkItem.Controller.Place).ID && DialogResult.Yes == MessageBox.Show(string.Format(GlobalStrings.MergePlaceQuestion, ((IFormattableEx)iPlace.Name).ToString(), ((IFormattableEx)controlledWorkItem.Controller.Place).ToString()), GlobalStrings.MergePlaceTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
			{
				IPlace target = iPlace;
				IPlace source = controlledWorkItem.Controller.Place;
				// The ReplaceWith call and the PlaceDeleted notification run while the
				// CommandCombinePlaces object is alive. It is disposed at the end of the block,
				// before PlaceNameChanged is raised for the source place.
				using (PlacesCommandCreator.Create<CommandCombinePlaces>(source, target))
				{
					target.ReplaceWith(source, serviceManager.Places);
					// PlaceDeleted carries a null place rather than a specific one.
					this.PlaceDeleted.Raise(this, new EventArgs<IPlace>(null));
				}
				this.PlaceNameChanged.Raise(this, new EventArgs<IPlace>(source));
			}
		}
	}

	/// <summary>
	/// Shows the spouse-order dialog for the selected person. On OK it re-raises PersonSelected
	/// with true as the tuple's flag; the file-statistics navigation below passes false.
	/// </summary>
	[CommandHandler("SortRelationships")]
	public void CommandSortRelationships(object sender, EventArgs e)
	{
		IPerson individual = (IPerson)base.WorkItem.RootWorkItem.State["SelectedPerson"];
		using SortRelationshipDialog sortRelationshipDialog = new SortRelationshipDialog();
		sortRelationshipDialog.SelectedPerson = individual;
		if (sortRelationshipDialog.ShowDialog() == DialogResult.OK)
		{
			Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, 1, "People.SetSpouseOrder", null);
			this.PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(individual, true)));
		}
	}

	/// <summary>
	/// Gives the UserDecisionRequired command a chance to veto the restore first. If the command
	/// sets ContinueUploading, the restore is abandoned.
	/// </summary>
	[CommandHandler("RestoreFtmDatabase")]
	public void RestoreFtmDatabase(object sender, EventArgs e)
	{
		UserDecisionRequiredEventArgs userDecisionRequiredEventArgs = new UserDecisionRequiredEventArgs();
		((MyCommand)base.WorkItem.Commands["UserDecisionRequired"]).Execute(userDecisionRequiredEventArgs);
		if (userDecisionRequiredEventArgs.ContinueUploading)
		{
			return;
		}
		ISyncService syncService = base.WorkItem.Services.Get<ISyncService>(true);
		// A restore is refused while a sync is in progress. If no sync service or state is
		// available, the restore is allowed.
		if (syncService != null)
		{
			FtmSyncState currentState = syncService.GetCurrentState();
			if (currentState != null && currentState.IsSyncing)
			{
				MessageBox.Show("File cannot be restored while syncing.\nWait for syncing completion or cancel it.", GlobalStrings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
		}
		// The splash form is reached through SplashWindow's Target. The Plan view is switched to
		// only when no splash form is showing, including when the reference is null or the target
		// is gone.
		SplashForm splashForm = FTMApplicationContext.Instance.SplashWindow?.Target as SplashForm;
		if (!(splashForm?.Visible ?? false))
		{
			base.WorkItem.RootWorkItem.Commands["Plan_View"].Execute();
		}
		ControlledWorkItem<RestoreFtmDatabaseController> controlledWorkItem = ((WorkItemActivationService)base.WorkItem.Services.Get<IWorkItemActivationService>(true)).ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<RestoreFtmDatabaseController>>();
		controlledWorkItem.Run();
	}

	[CommandHandler("LaunchTechSupport")]
	public void LaunchTechSupport(object sender, EventArgs e)
	{
		// Build, product ID and version are URL-encoded before being handed to the location
		// provider. The browser opens only if the provider returns a URI.
		string build = HttpUtility.UrlEncode(RegistrationTools.FTMBuild);
		string productId = HttpUtility.UrlEncode(RegistrationTools.FTMProductID);
		string productVersion = HttpUtility.UrlEncode(RegistrationTools.FTMProductVersion);
		Uri onlineTechSupportURL = LocationProvider.Current.GetOnlineTechSupportURL(build, productId, productVersion);
		if (onlineTechSupportURL != null)
		{
			Utils.OpenUrlInBrowser(onlineTechSupportURL.AbsoluteUri);
		}
	}

	[CommandHandler("LaunchGettingStartedTutorial")]
	public void LaunchGettingStartedTutorial(object sender, EventArgs e)
	{
		Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "General.TrainingTutorials", null);
		// Offline, the user sees the no-connection message. Online, the bundled Tutorial_PC.exe in
		// the startup folder is tried first.
		if (base.WorkItem.Services.Get<IConnectionManager>().ConnectionState == ConnectionState.Connected)
		{
			try
			{
				Process.Start(Path.Combine(System.Windows.Forms.Application.StartupPath, "Tutorial_PC.exe"));
				return;
			}
			catch
			{
				// If starting the local tutorial throws for any reason, the training tutorials URI
				// opens in the browser instead, when one is available.
				Uri trainingTutorialsUri = Utils.GetTrainingTutorialsUri();
				if (trainingTutorialsUri != null)
				{
					Utils.OpenUrlInBrowser(trainingTutorialsUri.AbsoluteUri);
				}
				return;
			}
		}
		MessageBox.Show(FTMForm.Instance.ActiveControl, GlobalStrings.NoInternetConnection, GlobalStrings.NoInternetConnection);
	}

	[CommandHandler("ActivateSubscription")]
	public void ActivateSubscription(object sender, EventArgs e)
	{
		Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "General.ActivateSub", null);
		// Opens whatever link TrialUtils supplies in the browser, with no connectivity check.
		string trialLink = TrialUtils.GetTrialLink();
		Utils.OpenUrlInBrowser(trialLink);
	}

	private bool IsAdministrator()
	{
		// Checks whether the current Windows identity belongs to the built-in Administrators role.
		return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
	}

	/// <summary>
	/// Settings-driven update check. It returns early while UpdateNextDateCheck is still in the
	/// future, then reads UpdateAvailable and UpdateVersion right after AutoPatch.CheckWebForPatch
	/// runs.
	/// </summary>
	public void CheckForWebUpdateOld(object sender = null, EventArgs e = null)
	{
		string productVersion = System.Windows.Forms.Application.ProductVersion;
		try
		{
			_ = Settings.Default.UpdateNextDateCheck;
			if (Settings.Default.UpdateNextDateCheck >= DateTime.Now)
			{
				return;
			}
			Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "General.CheckForUpdate", null);
			if (base.WorkItem.Services.Get<IConnectionManager>().ConnectionState != ConnectionState.Connected)
			{
				MessageBox.Show(FTMForm.Instance.ActiveControl, GlobalStrings.NoInternetConnection, GlobalStrings.NoInternetConnection);
				return;
			}
			AutoPatch.CheckWebForPatch();
			if (!Settings.Default.UpdateAvailable)
			{
				MessageBox.Show(GlobalStrings.YourCopyOfFamilyTreeMakerIsUpToDate, GlobalStrings.ProgramUpdates);
				return;
			}
			// Only a non-empty UpdateVersion equal to the running ProductVersion reaches the
			// dialog. Every other case reports the copy as up to date.
			if (string.IsNullOrEmpty(Settings.Default.UpdateVersion) || !productVersion.Equals(Settings.Default.UpdateVersion))
			{
				MessageBox.Show(GlobalStrings.YourCopyOfFamilyTreeMakerIsUpToDate, GlobalStrings.ProgramUpdates);
				return;
			}
			using UpdateAvailableDialog updateAvailableDialog = new UpdateAvailableDialog();
			DialogResult dialogResult = updateAvailableDialog.ShowDialog(FTMForm.Instance);
			// OK clears UpdateAvailable and launches artpschd.exe with "-n:{GUID} -a", elevated
			// through the runas verb on Vista or newer. It then ends this process with exit code
			// 1, so no code after it runs.
			if (dialogResult == DialogResult.OK)
			{
				Settings.Default.UpdateAvailable = false;
				string text = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "artpschd.exe");
				string text2 = "-n:{" + RegistryManager.ApplicationGUID + "} ";
				Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
				string text3 = " -a ";
				string arguments = text2 + text3;
				ProcessStartInfo startInfo = new ProcessStartInfo(text, arguments)
				{
					UseShellExecute = true
				};
				if (Utils.IsOSVistaOrNewer())
				{
					startInfo.Verb = "runas";
				}
				Process.Start(startInfo);
				Environment.Exit(1);
			}
			else if (dialogResult == DialogResult.No)
			{
				// Declining stores UpdateToVersion as the version to skip.
				Settings.Default.SkipVersion = Settings.Default.UpdateToVersion;
			}
			else if (dialogResult == DialogResult.Abort)
			{
				// Abort postpones the next check by 1 day for Tomorrow or 14 days for TwoWeeks.
				// Any other delay value leaves the date unchanged.
				if (updateAvailableDialog.UpdateDelayTimeValue == UpdateAvailableDialog.UpdateDelayTime.Tomorrow)
				{
					Settings.Default.UpdateNextDateCheck = DateTime.Now.AddDays(1.0);
				}
				else if (updateAvailableDialog.UpdateDelayTimeValue == UpdateAvailableDialog.UpdateDelayTime.TwoWeeks)
				{
					Settings.Default.UpdateNextDateCheck = DateTime.Now.AddDays(14.0);
				}
			}
			else if (dialogResult == DialogResult.Cancel && Settings.Default.UpdateRequired)
			{
				MessageBox.Show(GlobalStrings.RequiredUpdateMessage, GlobalStrings.RequiredUpdate);
			}
		}
		catch (Exception)
		{
		}
	}

	[CommandHandler("CheckForWebUpdate")]
	public void CheckForWebUpdate(object sender, EventArgs e)
	{
		// A manual check passes the live connection state with isAutoCheck false, so every outcome
		// shows the user a message.
		CheckForWebUpdate(base.WorkItem.Services.Get<IConnectionManager>().ConnectionState == ConnectionState.Connected, isAutoCheck: false);
	}

	/// <summary>
	/// With forceUpdateDialogToShow set, all checks are skipped and the updater is launched
	/// directly. Otherwise messages appear only for manual checks, and automatic checks stay
	/// silent.
	/// </summary>
	public static void CheckForWebUpdate(bool isOnline, bool isAutoCheck, bool forceUpdateDialogToShow = false)
	{
		if (forceUpdateDialogToShow)
		{
			StartFtmUpdaterExe(isAutoCheck);
			return;
		}
		FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(System.Windows.Forms.Application.ExecutablePath);
		try
		{
			Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "General.CheckForUpdate", null);
			if (!isOnline)
			{
				if (!isAutoCheck)
				{
					MessageBox.Show(FTMForm.Instance.ActiveControl, GlobalStrings.NoInternetConnection, GlobalStrings.NoInternetConnection);
				}
				return;
			}
			if (isAutoCheck)
			{
				// Automatic checks move the next check date forward one day before contacting the
				// web. A check that then fails is still not retried before that date.
				Settings.Default.UpdateNextDateCheck = DateTime.Now.AddDays(1.0);
			}
			FTMUpdater.UpdateInfo updateInfo = FTMUpdater.UpdaterUtils.CheckWebForPatch(isAutoCheck);
			if (updateInfo != null)
			{
				// The comparison target gets 1000 added when the running build's private part is
				// 1000 or more. Example: private part 1234 and BuildNumber 250 give 1250, and 1234
				// < 1250 launches the updater. Private part 240 gives 250, and 240 < 250 launches
				// it too.
				int num = ((versionInfo.ProductPrivatePart < 1000) ? updateInfo.BuildNumber : (updateInfo.BuildNumber + 1000));
				// An update the user skipped is ignored only for automatic checks. A manual check
				// still offers it.
				if (FTMUpdater.UpdaterUtils.UpdateSkippedByUser(updateInfo) && isAutoCheck)
				{
					return;
				}
				// A zero BuildNumber or a zero private part never starts the updater; those cases
				// fall through to the up-to-date message on manual checks.
				if (updateInfo.BuildNumber > 0 && versionInfo.ProductPrivatePart > 0 && versionInfo.ProductPrivatePart < num)
				{
					StartFtmUpdaterExe(isAutoCheck);
				}
				else if (!isAutoCheck)
				{
					MessageBox.Show(GlobalStrings.YourCopyOfFamilyTreeMakerIsUpToDate, GlobalStrings.ProgramUpdates);
				}
			}
			else if (!isAutoCheck)
			{
				MessageBox.Show(GlobalStrings.YourCopyOfFamilyTreeMakerIsUpToDate, GlobalStrings.ProgramUpdates);
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Starts ftmupdater.exe from the executable's folder without waiting for it. Automatic checks
	/// add "/auto"; manual ones leave a trailing space after "/run-check".
	/// </summary>
	public static void StartFtmUpdaterExe(bool isAutoCheck)
	{
		Process.Start(new ProcessStartInfo(Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "ftmupdater.exe"))
		{
			Arguments = "/run-check " + (isAutoCheck ? "/auto" : "")
		});
	}

	[CommandHandler("Back")]
	public void NavigateBack(object sender, EventArgs e)
	{
		// Back and Forward use the NavigationManager's Undo and Redo, which are separate from the
		// data undo handled by CommandManager below.
		base.WorkItem.Services.Get<NavigationManager>().Undo();
	}

	[CommandHandler("Forward")]
	public void NavigateForward(object sender, EventArgs e)
	{
		base.WorkItem.Services.Get<NavigationManager>().Redo();
	}

	/// <summary>
	/// Stops the control from repainting by sending WM_SETREDRAW with false. Each call should be
	/// paired with ResumeDrawing. A null control is ignored.
	/// </summary>
	public static void SuspendDrawing(Control parent)
	{
		if (parent != null)
		{
			SendMessage(parent.Handle, WM_SETREDRAW, wParam: false, 0);
		}
	}

	public static void ResumeDrawing(Control parent)
	{
		if (parent != null)
		{
			// Re-enabling redraw does not repaint what was skipped, so Refresh forces a full
			// redraw.
			SendMessage(parent.Handle, WM_SETREDRAW, wParam: true, 0);
			parent.Refresh();
		}
	}

	/// <summary>
	/// Undoes the last data command with NextDB update operations suspended; the finally block
	/// resumes them even if the undo throws. The null-conditional calls skip suspend and resume
	/// when no database manager or NextDB exists.
	/// </summary>
	[CommandHandler("Undo")]
	public void OnUndo(object sender, EventArgs e)
	{
		_ = FTMForm.Instance;
		try
		{
			_dbManager?.NextDB?.SuspendUpdateOperations();
			try
			{
				base.WorkItem.Services.Get<CommandManager>().Undo();
				try
				{
					// An exception from an UndoChanges subscriber is swallowed here, so it does
					// not count as a failed undo and does not trigger the recovery below.
					this.UndoChanges?.Invoke(this, EventArgs.Empty);
				}
				catch
				{
				}
			}
			finally
			{
				_dbManager?.NextDB?.ResumeUpdateOperations();
			}
		}
		catch
		{
			// If the undo itself fails, the current person is reselected with force and a global
			// refresh runs, so the views reload from the data as it now stands.
			IDataService dataService = base.WorkItem.Services.Get<IDataService>();
			if (dataService != null)
			{
				OnPersonSelected(dataService.CurrentPerson, force: true);
			}
			OnGlobalRefresh(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Mirrors OnUndo for redo: the same suspend and resume bracket, the same swallowing of
	/// subscriber exceptions, and the same forced reselect and global refresh on failure.
	/// </summary>
	[CommandHandler("Redo")]
	public void OnRedo(object sender, EventArgs e)
	{
		_ = FTMForm.Instance;
		try
		{
			_dbManager?.NextDB?.SuspendUpdateOperations();
			try
			{
				base.WorkItem.Services.Get<CommandManager>().Redo();
				try
				{
					this.RedoChanges?.Invoke(this, EventArgs.Empty);
				}
				catch
				{
				}
			}
			finally
			{
				_dbManager?.NextDB?.ResumeUpdateOperations();
			}
		}
		catch
		{
			IDataService dataService = base.WorkItem.Services.Get<IDataService>();
			if (dataService != null)
			{
				OnPersonSelected(dataService.CurrentPerson, force: true);
			}
			OnGlobalRefresh(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Toggles privacy on the open file. The in-memory flag, the title-bar suffix and the stored
	/// FilePrivitized setting change together.
	/// </summary>
	[CommandHandler("PrivatizeFile")]
	public void PrivatizeFile(object sender, EventArgs e)
	{
		if (IsDbManagerAvailable)
		{
			if (!_privatized)
			{
				// PrePrivatizing is raised only when switching privacy on, before the flag
				// changes, so listeners still see the unprivatized state.
				this.PrePrivatizing.Raise(this, EventArgs.Empty);
				_privatized = true;
				FTMForm.Instance.Text = string.Format(FTMForm.Instance.TitleBarText, Utils.FileNameWithoutExtension(_dbStorage.FileName)) + GlobalStrings.FilePrivatizedTitle;
				_dbManager.Settings.FilePrivitized = true;
			}
			else
			{
				_privatized = false;
				FTMForm.Instance.Text = string.Format(FTMForm.Instance.TitleBarText, Utils.FileNameWithoutExtension(_dbStorage.FileName));
				_dbManager.Settings.FilePrivitized = false;
			}
			// These steps run in both directions. Command states are recomputed, the cache is
			// flushed with the Privatize option, and NextDB re-initializes privatization before
			// listeners are told.
			SetCommandState(fileOpen: true, _dbManager.IsReadOnly);
			// The flags start at zero and only Privatized is OR-ed in, so listeners see exactly
			// that one change.
			ProgramSettingsInfoChanged.SettingsChanged settingsChanged = (ProgramSettingsInfoChanged.SettingsChanged)0;
			settingsChanged |= ProgramSettingsInfoChanged.SettingsChanged.Privatized;
			_dbManager.FlushCache(FlushOption.Privatize);
			_dbManager.NextDB.InitializePrivitization();
			this.ProgramSettingsChanged.Raise(this, new EventArgs<ProgramSettingsInfoChanged.SettingsChanged>(settingsChanged));
		}
		// The selected person is re-raised even when no database manager is available, so the
		// person view redraws under the new privacy state.
		IPerson iPerson = (IPerson)base.WorkItem.State["SelectedPerson"];
		if (iPerson != null)
		{
			this.PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(iPerson, true)));
		}
	}

	[CommandHandler("ConvertNames")]
	public void ConvertNames(object sender, EventArgs e)
	{
		// When backup warnings are enabled, the user may run a backup before names are converted.
		if (Settings.Default.ShowBackupWarningDialog)
		{
			Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "General.ConvertNames", null);
			if (base.WorkItem.Services.Get<IFTMMessageBoxService>().ShowBackupWarningDialog())
			{
				base.WorkItem.Commands["BackupFtmDatabase"].Execute();
			}
		}
		IFileSyncSmkCloudService syncService = base.WorkItem.Services.Get<IFileSyncSmkCloudService>();
		try
		{
			// Cloud sync, if the service exists, and database updates stay suspended while the
			// conversion dialog runs. The finally block resumes them in reverse order, even if the
			// dialog throws.
			syncService?.SuspendSync();
			_dbInterface.SuspendUpdateOperations();
			ControlledWorkItem<ConvertNameCaseDialogController> controlledWorkItem = ((WorkItemActivationService)base.WorkItem.Services.Get<IWorkItemActivationService>(true)).ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<ConvertNameCaseDialogController>>();
			controlledWorkItem.Run();
		}
		finally
		{
			_dbInterface.ResumeUpdateOperations();
			syncService?.ResumeSync();
		}
	}

	[CommandHandler("SortChildrenByBirth")]
	public void SortChildrenByBirth(object sender, EventArgs e)
	{
		if (!IsDbManagerAvailable)
		{
			return;
		}
		// Nothing changes unless the user confirms with OK. The optional backup runs before any
		// child ordering is touched.
		People.Collection.SortAllChildrenByBirthDialog sortAllChildrenByBirthDialog = new People.Collection.SortAllChildrenByBirthDialog();
		if (sortAllChildrenByBirthDialog.ShowDialog() != DialogResult.OK)
		{
			return;
		}
		if (sortAllChildrenByBirthDialog.BackupBeforeSort)
		{
			base.WorkItem.Commands["BackupFtmDatabase"].Execute();
		}
		// Sorting is carried out by clearing the stored child ordering. Afterwards the completion
		// message shows and SortChildrenByBirthChanged notifies listeners.
		_dbManager.ClearChildOrdering();
		MessageBox.Show(GlobalStrings.ChildSortComplete, GlobalStrings.SortComplete);
		this.SortChildrenByBirthChanged.Raise(this, new EventArgs());
	}

	[CommandHandler("Preferences")]
	public void ShowProgramPreferences(object sender, EventArgs e)
	{
		try
		{
			WorkItemActivationService workItemActivationService = (WorkItemActivationService)base.WorkItem.Services.Get<IWorkItemActivationService>(true);
			// A settings work item already present among the children of the active work item's
			// parent is reactivated instead of being opened a second time.
			ControlledWorkItem<ProgramSettingsController> controlledWorkItem = workItemActivationService.ActiveWorkItem.Parent.WorkItems.OfType<KeyValuePair<string, WorkItem>>().Select((KeyValuePair<string, WorkItem> kvp) => kvp.Value)
				.OfType<ControlledWorkItem<ProgramSettingsController>>()
				.FirstOrDefault();
			if (controlledWorkItem != null)
			{
				controlledWorkItem.Controller.ActivateView();
				return;
			}
			ControlledWorkItem<ProgramSettingsController> item = workItemActivationService.ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<ProgramSettingsController>>();
			OpenPreferencesEventArgs openPreferencesEventArgs = e as OpenPreferencesEventArgs;
			// Preferences opened with OpenPreferencesEventArgs requesting the TreeVault tab start
			// on that tab. Other event args leave the default.
			if (openPreferencesEventArgs != null && openPreferencesEventArgs.ShowTreeVaultTab)
			{
				item.Controller.ActivateTreeVault = true;
			}
			// The dialog runs only from the callback handed to CheckForTreeVaultIfNeeded, after
			// that check has done its work.
			_treeVaultController.CheckForTreeVaultIfNeeded(delegate
			{
				item.Run();
			});
		}
		catch (Exception ex)
		{
			// Only the two masked error codes 112 and 39 produce the disk-space message. Every
			// other exception is swallowed without feedback.
			int num = FileUtils.ErrorCodes.MaskErrorCode(ex.HResult);
			if (num == 112 || num == 39)
			{
				MessageBox.Show(GlobalStrings.NoEnoughDiskSpaceOnBootDisk, GlobalStrings.CannotChangePreferences, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}

	[CommandHandler("LaunchUserInfoDialog")]
	public void ShowUserInfoDialog(object sender, EventArgs e)
	{
		if (!IsDbManagerAvailable)
		{
			return;
		}
		// The submitter dialog is kept in _submitterInfoDlg and reused across calls. A new one is
		// created only when none exists or the previous one was disposed.
		if (_submitterInfoDlg == null || _submitterInfoDlg.IsDisposed)
		{
			_submitterInfoDlg = new UserSubmitterInfo();
		}
		SubmitterInfo info = _dbManager.Settings.SubmitterInfo;
		base.WorkItem.Items.Add(_submitterInfoDlg);
		// The dialog is filled from the file's stored SubmitterInfo. Only OK saves it back and
		// raises UserInfoChanged; cancelling leaves the settings untouched.
		_submitterInfoDlg.UserInfoInit(info);
		DialogResult dialogResult = _submitterInfoDlg.ShowDialog();
		if (dialogResult == DialogResult.OK)
		{
			_submitterInfoDlg.UserInfoSave();
			_dbManager.Settings.SubmitterInfo = _submitterInfoDlg.Info;
			this.UserInfoChanged.Raise(this, EventArgs.Empty);
		}
	}

	[CommandHandler("LaunchFileStatisticsDialog")]
	public void ShowFileStatisticsDialog(object sender, EventArgs e)
	{
		// Needs an open file with a name, because the statistics are built from that file name.
		if (_dbStorage == null || string.IsNullOrEmpty(_dbStorage.FileName))
		{
			return;
		}
		using FileStatisticsDialog fileStatisticsDialog = new FileStatisticsDialog();
		base.WorkItem.Items.Add(fileStatisticsDialog);
		fileStatisticsDialog.FileStatInit(_dbStorage.FileName);
		DialogResult dialogResult = fileStatisticsDialog.ShowDialog();
		// When the user asks to go to a person, the People view is switched to first. Then
		// PersonSelected is raised with false as the tuple's flag.
		if (dialogResult == DialogResult.OK && fileStatisticsDialog.NavToPerson && fileStatisticsDialog.NavPerson != null)
		{
			base.WorkItem.RootWorkItem.Commands["People_View"].Execute();
			this.PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(fileStatisticsDialog.NavPerson, false)));
		}
	}
}
