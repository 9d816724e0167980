/*
 * Runs the new-tree panel. It turns menu commands and event-broker topics into view calls, and it
 * creates, imports, opens, deletes and restores tree files by publishing broker topics or by
 * running root work-item commands. Creating or importing first runs the CloseFtmDatabase command
 * and reads that command's refusal back from the shared root State key "CommandExecutionResult".
 * _newProjectFileName holds a file the presenter has asked to open and is cleared when that file's
 * opened event comes back. A separate region signs in to a family-search service through
 * IFamilySearchService, reads the user's tree name and starts tree downloads.
 */
using System;
using Microsoft.Practices.SmartClient.Library;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI.WinForms;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI.Commands;
using FTM.Shared;
using FTM.Data.DF.Utils;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using TaldaTor.Shared;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.Sync.Shared;
using Microsoft.Practices.CompositeUI.UIElements;
using FTM.Services;
using FTM.Shared.Services;
using static FTM.Shared.Utils;
using FTM.UI.Extra;
using Sync.SMK;
using DateParseError = TaldaTor.Shared.DateParseError;
using Date = TaldaTor.Shared.Date;
using FTM.UI.PlanModule.Views.PlanNewProjectPanel;
using DbProviderFactory = FTM.Data.NextDB.DbProviderFactory;
using FTM.UI.PlanModule.Constants;
using FTM.UI.PlanModule.Views.PlanNewProjectPanel.NewTreeVault;
using FTM.UI.PlanModule.Views.PlanNewProjectPanel.NewTreeVault.Behaviours;
using FTM.Shared.Instrumentation;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FTM.Services.FamilySearch;

namespace FTM.UI.PlanModule
{
	public class PlanNewProjectPanelPresenter : Presenter<IPlanNewProjectPanel>, IInternalPlanNewProjectPanel
	{

		/// <summary>
		/// Path of the file this presenter last asked to open. OnFtmDatabaseOpened clears it once
		/// that same path's opened event arrives.
		/// </summary>
		string _newProjectFileName;

		/// <summary>
		/// Sync state of the current import, kept so that a cancelled or failed import can remove
		/// its sync-project entry and its downloaded file.
		/// </summary>
		FtmSyncState _lastSyncState;

		/// <summary>
		/// Last search service handed over on the ControlLogin_SearchService topic.
		/// </summary>
		SearchService _controlLogin_SearchService;

		[EventPublication(EventTopicNames.StatusUpdate)]
		public event EventHandler<EventArgs<FtmStatusMessage>> StatusUpdate;

		/// <summary>
		/// The payload pairs a path with a flag, and DoDeleteFtmFile sends true for the flag.
		/// </summary>
		[EventPublication(EventTopicNames.DeleteFtmFile)]
		public event EventHandler<EventArgs<ValueTuple<string, bool>>> DeleteFtmFile;

		/// <summary>
		/// The payload pairs a path with the dontCheckExclusiveAccess flag that OpenNewFile passes
		/// through. DoOpenFtmFile sends false.
		/// </summary>
		[EventPublication(EventTopicNames.OpenFtmFile)]
		public event EventHandler<EventArgs<Tuple<string, bool>>> OpenFtmFile;

		[EventPublication(EventTopicNames.MergeFileFromTreeDownload)]
		public event EventHandler<EventArgs<string>> MergeFileFromTreeDownload;

		[EventPublication(EventTopicNames.SyncUIComplete)]
		public event EventHandler<EventArgs<FtmSyncState>> SyncUIComplete;

		[EventPublication(EventTopicNames.FileMruChanged)]
		public event EventHandler<System.EventArgs> FileMruChanged;

		/// <summary>
		/// Receives the topic that OnSyncComplete publishes, on the UI thread, and hands the state
		/// to the view.
		/// </summary>
		[EventSubscription(EventTopicNames.SyncUIComplete, ThreadOption.UserInterface)]
		public void HandleSyncComplete(object sender, EventArgs<FtmSyncState> args) => View.HandleSyncComplete(args);

		/// <summary>
		/// The true argument asks the composite UI service collection to insist that the service
		/// exists, unlike the DataService lookup below.
		/// </summary>
		internal ILocatorService Locator => WorkItem.RootWorkItem.Services.Get<ILocatorService>(true);

		internal IDataService DataService => WorkItem.RootWorkItem.Services.Get<IDataService>();

		public void OnStatusUpdate(FtmStatusMessage msg)
		{
			StatusUpdate?.Invoke(null, new EventArgs<FtmStatusMessage>(msg));
		}

		public void OnSyncComplete(FtmSyncState state)
		{
			SyncUIComplete?.Invoke(null, new EventArgs<FtmSyncState>(state));
		}

		/// <summary>
		/// Only the first problem found is shown on the control and published as a Name status
		/// message. A null name, or a check that returns nothing, publishes nothing.
		/// </summary>
		public void CheckForImprobableName(PersonNameWithIconControl ctl)
		{
			if (ctl.PersonName != null)
			{
				var impErrors = DataChecker.Default.CheckPersonForErrors(null, ctl.PersonName, ctl.ParseError);
				if (impErrors != null && impErrors.Count > 0)
				{
					var message = StatusFormatter.Default.PersonNameImprobableError(null, ctl.PersonName, impErrors[0]);
					ctl.SetImprobableNameError(impErrors[0], message);
					var msg = new FtmStatusMessage(FtmStatusType.Name, "Name", message, ctl, false, true);
					OnStatusUpdate(msg);
				}
			}
		}

		public void BirthDateParseError(IPersonName name, DateParseError err, Control control)
		{
			// The name may be null, in which case the message is formatted with a null name
			// string.
			var message = StatusFormatter.Default.PersonFactDateError(name?.ToString(), GlobalStrings.Birth, err);
			var msg = new FtmStatusMessage(FtmStatusType.DateAnomaly, "Date", message, control, false, true);
			OnStatusUpdate(msg);
		}

		[EventSubscription(EventTopicNames.ConnectivityChanged, ThreadOption.UserInterface)]
		public void HandleConnectivityChanged(object sender, FTM.Connectivity.ConnectionStateChangedEventArgs e)
		{
			View.ConnectionStateChanged(e.CurrentState);
		}

		[EventSubscription(EventTopicNames.ControlLogin_SearchService, ThreadOption.UserInterface)]
		public void HandleControlLogin_SearchService(object sender, EventArgs<SearchService> e)
		{
			_controlLogin_SearchService = e.Data;
		}

		[EventSubscription(EventTopicNames.ProgramSettingsChanged, ThreadOption.UserInterface)]
		public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
		{
			View.PreferencesChanged(e.Data);
		}

		[EventSubscription(EventTopicNames.FtmDatabaseOpened, Thread=ThreadOption.UserInterface)]
		public void OnFtmDatabaseOpened(object sender, EventArgs<string> e)
		{
			// The pending name is cleared only when the opened file matches it, so opening an
			// unrelated file leaves the request in place. The view is told in either case.
			if (_newProjectFileName != null && e.Data == _newProjectFileName)
			{
				_newProjectFileName = null;
			}

			View.FtmDatabaseOpened();
		}

		internal void MergeFile(string fileToImport)
		{
			MergeFileFromTreeDownload?.Invoke(this, new EventArgs<string>(fileToImport));
		}

		[CommandHandler(CommandNames.CreateNewDatabase)]
		public void OnOpenNewTreeView(object sender, System.EventArgs e)
		{
			// Each open-view handler first runs the Plan_View command so that the plan view is up
			// before the panel switches page.
			WorkItem.RootWorkItem.Commands["Plan_View"].Execute();
			View.OpenNewTreeView();
		}

		[CommandHandler(CommandNames.ImportNewDatabase)]
		public void OnOpenImportView(object sender, System.EventArgs e)
		{
			WorkItem.RootWorkItem.Commands["Plan_View"].Execute();

			// The command argument may carry a bool or a string, which goes to the matching
			// OpenImportView overload. Any other argument falls back to OpenImportView(true).
			var ev = e as EventArgs<bool>;
			var ev2 = e as EventArgs<string>;
			if (ev != null)
			{
				View.OpenImportView(ev.Data);
			}
			else if (ev2 != null)
			{
				View.OpenImportView(ev2.Data);
			}
			else
			{
				View.OpenImportView(true);
			}
		}

		[CommandHandler(CommandNames.DownloadNewDatabase)]
		public void OnOpenDownloadView(object sender, System.EventArgs e)
		{
			WorkItem.RootWorkItem.Commands["Plan_View"].Execute();
			View.OpenDownloadView();
		}

		[CommandHandler("DownloadFamilySearch")]
		public void OnOpenFamilySearchView(object sender, System.EventArgs e)
		{
			WorkItem.RootWorkItem.Commands["Plan_View"].Execute();
			View.OpenFamilySearchView();
		}

		[CommandHandler(CommandNames.CloudSync)]
		public void OnOpenCloudSyncView(object sender, System.EventArgs e)
		{
			WorkItem.RootWorkItem.Commands["Plan_View"].Execute();
			View.OpenCloudSyncView();
		}

		[CommandHandler(CommandNames.CloseFtmDatabase)]
		public void OnCloseFtmDatabase(object sender, System.EventArgs e)
		{
			View.FtmDatabaseClosed();
		}

		public void OpenGedzView()
		{
			View.OpenGedzView();
		}

		/// <summary>
		/// Returns false only when closing the current database is refused. Otherwise the import
		/// runs, true is returned, and the outcome reaches OnImportCompleted, form_ImportCancelled
		/// or form_ImportFailed through the importer's events.
		/// </summary>
		internal bool ImportFile(string fileToImport, string fileToSave, bool useMemoryDatabase = false, LinkedUnlinkedAction linkAction = LinkedUnlinkedAction.Unlinked, FtmSyncState syncState = null)
		{
			var success = false;
			InstrumentationTracer.TraceEvent(
					TraceEventType.Information,
					0,
					"App.ImportFile",
					null);

			try
			{
				// Preset to true so that only an explicit false written by the close command
				// counts as a refusal. A null left there still lets the import go on, because
				// (bool?)null == false is false.
				WorkItem.RootWorkItem.State["CommandExecutionResult"] = true;
				WorkItem.RootWorkItem.Commands[CommandNames.CloseFtmDatabase].Execute();
				if ((bool?)WorkItem.RootWorkItem.State["CommandExecutionResult"] == false)
				{
					return false;
				}

				_lastSyncState = syncState;
				// ".xml" files go to SyncImportController with the sync state's tree id, and any
				// other extension goes to ImportDialog. The extension is lower-cased, so ".XML"
				// also takes the sync path.
				if (Path.GetExtension(fileToImport).ToLower() == ".xml")
				{
					// a download file (from the server) CAN also be NEW.
					var dialog = new SyncImportController(syncState.TreeId, fileToImport, fileToSave, WorkItem.Services.Get<ISyncService>(true) as FTM.Sync.Manager.SyncManager, WorkItem.Services.Get<ILocatorService>(true),
													  WorkItem.Services.Get<IFTMMessageBoxService>(), linkAction, syncState);
					dialog.ImportCancelled += form_ImportCancelled;
					dialog.ImportCompleted += OnImportCompleted;
					dialog.ImportFailed += form_ImportFailed;
					dialog.UseMemoryDbIfNotIncrementalSync = useMemoryDatabase;
					dialog.RunImport();
					success = true;
				}
				else
				{
					// The behaviour object is disposed when this block exits, after RunImport has
					// returned or thrown.
					using (new TreeVaultInitializeAtEndBehaviour(WorkItem))
					{
						ImportDialog dialog = new ImportDialog(fileToImport, fileToSave, useMemoryDatabase)
						{
							StartPosition = FormStartPosition.CenterParent,
							Owner = ((Control)View).FindForm()
						};
						dialog.ImportCancelled += form_ImportCancelled;
						dialog.ImportCompleted += OnImportCompleted;
						dialog.ImportFailed += form_ImportFailed;
						dialog.RunImport();
						success = true;
					}
				}
				return true;
			}
			finally
			{
				// A refused close and any exception both arrive here with success still false, and
				// so both log an App.FileSourceFailed error trace naming the file.
				if (!success)
				{
					InstrumentationTracer.TraceEvent(
						TraceEventType.Error,
						13,
						"App.FileSourceFailed",
						new Dictionary<string, object>()
						{
							{ "source", AppFileSourceFailedSource.Import},
							{ "name", fileToImport},
						});
				}
			}
		}

		internal void DeleteGlobalSyncStateEntry(FtmSyncState syncState, bool deleteFile=true)
		{
			DeleteGlobalSyncStateEntryStatic(syncState, deleteFile);
		}

		/// <summary>
		/// Loads the sync project list, removes the entry for this tree id if there is one and
		/// saves the list. When deleteFile is set, it also deletes the downloaded file if that file
		/// exists. A null state does nothing, and every exception inside is swallowed, so a failed
		/// removal or delete goes unreported.
		/// </summary>
		internal static void DeleteGlobalSyncStateEntryStatic(FtmSyncState syncState, bool deleteFile = true)
		{
			if (syncState != null)
			{
				try
				{
					// Read before the project entry is removed.
					var downloadFile = syncState.DownloadFile;
					var projects = new SyncProjects(true, false);
					var cur = projects.FindProject(syncState.TreeId);
					if (cur != null)
					{
						projects.RemoveProject(cur);
						projects.SaveChanges();
					}

					if (deleteFile && !string.IsNullOrEmpty(downloadFile) && File.Exists(downloadFile))
					{
						File.Delete(downloadFile);
					}
				}
				catch (Exception)
				{
					// Capture to protect background thread on messed-up message queues
				}
			}
		}

		private void form_ImportFailed(object sender, EventArgs<string> e)
		{
			// After the same cleanup as a cancel, the failure text is raised as an exception to
			// whatever raised ImportFailed.
			ImportFailedCancelled(sender);
			throw new Exception(e.Data);
		}

		private void form_ImportCancelled(object sender, System.EventArgs e)
		{
			ImportFailedCancelled(sender);
		}

		private void ImportFailedCancelled(object sender)
		{
			// Drops the import's sync entry and downloaded file using the state saved by
			// ImportFile, then clears the panel forms.
			DeleteGlobalSyncStateEntry(_lastSyncState);
			GC.Collect();
			View.ClearForms();
		}

		private void OnImportCompleted(object sender, System.EventArgs e)
		{
			GC.Collect();
			// OpenImportedTree is true in root State only while the imported file is being opened,
			// and the finally block resets it to null even if the open throws.
			WorkItem.RootWorkItem.State["OpenImportedTree"] = true;
			try
			{
				var d = sender as ImportDialog;

				// Both importer types get the same steps: open the saved file, start thumbnail
				// generation for the new database, and clear the forms. ImportDialog is also
				// hidden first. Any other sender does nothing.
				if (d != null)
				{
					var dlg = sender as ImportDialog;
					dlg.Hide();
					OpenNewFile(dlg.FileName);
					((FTM.Data.DataManager)WorkItem.Services.Get<TaldaTor.Shared.Interfaces.IDataService>()).NextDB.GenerateAllMediaThumbnailsThreaded();
					View.ClearForms();
				}
				else
				{
					
					var c = sender as SyncImportController;
					if (c != null)
					{
						OpenNewFile(c.FileName);
						((FTM.Data.DataManager)WorkItem.Services.Get<TaldaTor.Shared.Interfaces.IDataService>()).NextDB.GenerateAllMediaThumbnailsThreaded();
						View.ClearForms();
					}
				}
			}
			finally
			{
				WorkItem.RootWorkItem.State["OpenImportedTree"] = null;
			}
		}

		/// <summary>
		/// Close the database -- if that's OK
		/// </summary>
		internal void CloseFtmDatabase()
		{
			// The result key is preset, but it is not read here, so after a refusal the key stays
			// false in root State for the caller to check.
			WorkItem.RootWorkItem.State["CommandExecutionResult"] = true;
			WorkItem.RootWorkItem.Commands[CommandNames.CloseFtmDatabase].Execute();
		}

		/// <summary>
		/// Indicate to the program that a new file was coming.  This has to be done so that
		/// FTMEventHandler.ExclusiveAccess() doesn't wrongly see a new file request for 
		/// an existing file when the old database file is closing.  It doesn't wait until
		/// the new database event comes in, which could be too late if data we need to manipulate
		/// occurs in between.
		/// </summary>
		/// <param name="fileName"></param>
		internal void OnNewFileOpening(string fileName)
		{
			_newProjectFileName = fileName;
		}

		/// <summary>
		/// Need to open the tree, but must let the client know that a new file is coming.  See OnNewFileOpening.
		/// </summary>
		/// <param name="fileName"></param>
		internal void OpenNewFile(string fileName, bool dontCheckExclusiveAccess=false)
		{
			// Nothing is recorded or sent when no one subscribes to OpenFtmFile.
			if (OpenFtmFile != null)
			{
				// Recorded before publishing, so that the database-opened event for this file
				// finds the pending name already set.
				_newProjectFileName = fileName;
				OpenFtmFile(this, new EventArgs<Tuple<string, bool>>(new Tuple<string, bool>(_newProjectFileName, dontCheckExclusiveAccess)));
			}
		}

		/// <summary>
		/// Creates a new tree using the data passed in.  This method is also
		/// used for the StartTree function: it detects which model is
		/// intended by the arguments and creates the appropriate model.
		/// </summary>
		internal bool CreateNewProject(string filePath, bool forceCreate, IPersonName name, Sex sex, IDate birthDate, string birthPlace, IPlaceName placeName,
			IPersonName fatherName, IPersonName motherName, Dictionary<FactTypeID, string> yFixes,
			Dictionary<FactTypeID, string> fFixes, Dictionary<FactTypeID, string> mFixes)
		{
			var success = false;
			InstrumentationTracer.TraceEvent(
					TraceEventType.Information,
					7,
					"App.NewFile",
					null);
			try
			{
				// An existing file makes the method fail unless forceCreate is set. With
				// forceCreate, the open database is closed first, a refusal returns false, and
				// then the old file is deleted.
				if (File.Exists(filePath))
				{
					if (forceCreate)
					{
						WorkItem.RootWorkItem.State["CommandExecutionResult"] = true;
						WorkItem.RootWorkItem.Commands[CommandNames.CloseFtmDatabase].Execute();
						if ((bool?)WorkItem.RootWorkItem.State["CommandExecutionResult"] == false)
						{
							return false;
						}
						File.Delete(filePath);
					}
					else
					{
						return false;
					}
				}

				// Runs the close again, so a refusal here also stops creation before any file is
				// made.
				WorkItem.RootWorkItem.State["CommandExecutionResult"] = true;
				WorkItem.RootWorkItem.Commands[CommandNames.CloseFtmDatabase].Execute();
				if ((bool?)WorkItem.RootWorkItem.State["CommandExecutionResult"] == false)
				{
					return false;
				}

				var dbProvider = DbProviderFactory.Default.CreateStorageProvider(filePath);
				// When Create reports false, the method returns false without writing anything.
				if (dbProvider.Create())
				{
					IFtmDatabaseNext ftmDb = DbProviderFactory.Default.CreateDataProvider(dbProvider, true);
					var dbwrapper = new FTM.Import.ImportDbWrapper(ftmDb);
					IDbFact fact;

					// All people, facts and relationships go into one transaction that is
					// committed only after the last of them is saved. An exception skips the
					// Commit call.
					using (IDQTransaction tran = ftmDb.BeginTransaction())
					{
						// The person 
						IDbPerson personFocus = ftmDb.DbPersonManager.CreatePerson();
						fact = dbwrapper.CreatePreferredFact(personFocus, FactTypeID.Name, name.Text);
						personFocus.SetFactPreferred(fact);
						// Sex is stored as the enum's numeric value in text form (format "D"), not
						// as its name. The parents below get fixed Male and Female values the same
						// way.
						fact = dbwrapper.CreatePreferredFact(personFocus, FactTypeID.Sex, (sex).ToString("D"));
						personFocus.SetFactPreferred(fact);
						// A Birth fact is made when either a date or a place is given, and it
						// carries only the parts that are present.
						if (birthDate != null || !string.IsNullOrEmpty(birthPlace))
						{
							fact = dbwrapper.CreatePreferredFact(personFocus, FactTypeID.Birth);
							if (birthDate != null)
							{
								// birthDate must be the TaldaTor Date type for this cast to
								// succeed.
								fact.Date = ((Date)birthDate).EncodeDate();
							}
							if (!string.IsNullOrEmpty(birthPlace))
							{
								dbwrapper.CreateOrGetPlace(fact, birthPlace, placeName);
							}
							dbwrapper.Save(fact);
							personFocus.SetFactPreferred(fact);
						}

						// Each fixes dictionary adds extra preferred facts for its person and is
						// skipped when null.
						if (yFixes != null)
						{
							CreateAutoFixes(dbwrapper, personFocus, yFixes);
						}

						IDbPerson fatherFocus = null;
						if (fatherName != null)
						{
							fatherFocus = ftmDb.DbPersonManager.CreatePerson();
							fact = dbwrapper.CreatePreferredFact(fatherFocus, FactTypeID.Name, fatherName.Text);
							fatherFocus.SetFactPreferred(fact);
							fact = dbwrapper.CreatePreferredFact(fatherFocus, FactTypeID.Sex, (Sex.Male).ToString("D"));
							fatherFocus.SetFactPreferred(fact);
							if (fFixes != null)
							{
								CreateAutoFixes(dbwrapper, fatherFocus, fFixes);
							}
						}
						IDbPerson motherFocus = null;
						if (motherName != null)
						{
							motherFocus = ftmDb.DbPersonManager.CreatePerson();
							fact = dbwrapper.CreatePreferredFact(motherFocus, FactTypeID.Name, motherName.Text);
							motherFocus.SetFactPreferred(fact);
							fact = dbwrapper.CreatePreferredFact(motherFocus, FactTypeID.Sex, (Sex.Female).ToString("D"));
							motherFocus.SetFactPreferred(fact);
							if (mFixes != null)
							{
								CreateAutoFixes(dbwrapper, motherFocus, mFixes);
							}
						}

						// need to now create the preferred relationship for the focus person
						// model A: known father and optionally known mother
						// model B: known mother only
						// model C: neither parent known - don't bother setting a relationship

						IDbRelationship r = null;
						// With both parents given, they become a spouse couple with ongoing
						// status. With one parent, that parent gets a relationship with an empty
						// other side. Each parent saves the relationship as its preferred one.
						if ((fatherFocus != null) && (motherFocus != null))
						{
							r = ftmDb.DbRelationshipManager.CreateRelationship(fatherFocus, motherFocus);
							r.Status = (int)RelationshipStatus.Ongoing;
							r.Nature = (int)RelationshipNature.Spouse;
							ftmDb.DbRelationshipManager.SaveObject(r);
							fatherFocus.PreferredRelationship = r;
							ftmDb.DbPersonManager.SaveObject(fatherFocus);
							motherFocus.PreferredRelationship = r;
							ftmDb.DbPersonManager.SaveObject(motherFocus);
						}
						else if (fatherFocus != null)
						{
							r = ftmDb.DbRelationshipManager.CreateRelationship(fatherFocus, null);
							fatherFocus.PreferredRelationship = r;
							ftmDb.DbPersonManager.SaveObject(fatherFocus);
						}
						else if (motherFocus != null)
						{
							r = ftmDb.DbRelationshipManager.CreateRelationship(null, motherFocus);
							motherFocus.PreferredRelationship = r;
							ftmDb.DbPersonManager.SaveObject(motherFocus);
						}
						// The focus person becomes a child of whichever relationship was made and
						// takes it as its preferred child relationship. With no parents, no
						// relationship is made at all.
						if (r != null)
						{
							var pr = r.CreateChildRelationship(personFocus);
							personFocus.PreferredChildRelationship = pr;
							personFocus.Save();
							ftmDb.DbChildRelationshipManager.SaveObject(pr);
						}

						tran.Commit();
					}

					// The writer connection is closed before the same path is opened through
					// OpenNewFile.
					ftmDb.Close();
					dbwrapper = null;
					ftmDb = null;
					dbProvider = null;
					// OpenNewTree holds the new path in root State only while the open runs, and
					// it is reset to null even if the open throws.
					WorkItem.RootWorkItem.State["OpenNewTree"] = filePath;
					try
					{
						OpenNewFile(filePath);
					}
					finally
					{
						WorkItem.RootWorkItem.State["OpenNewTree"] = null;
					}

					View.ClearForms();
					success = true;
					return true;
				}
				else
				{
					return false;
				}
			}
			finally
			{
			}
		}

		/// <summary>
		/// Each key becomes one preferred fact carrying its text value, added in the order the
		/// dictionary enumerates its keys.
		/// </summary>
		private void CreateAutoFixes(FTM.Import.ImportDbWrapper wrapper, IDbPerson person, Dictionary<FactTypeID, string> fixes)
		{
			IDbFact fact;
			foreach (var key in fixes.Keys)
			{
				fact = wrapper.CreatePreferredFact(person, key, fixes[key]);
				person.SetFactPreferred(fact);
			}
		}

		internal void DoOpenFtmFile(string filePath)
		{
			OpenFtmFile?.Invoke(this, new EventArgs<Tuple<string, bool>>(new Tuple<string, bool>(filePath, false)));
		}

		internal void DoDeleteFtmFile(string filePath)
		{
			DeleteFtmFile?.Invoke(this, new EventArgs<ValueTuple<string, bool>>((filePath, true)));
		}

		internal void DoRestoreFtmBackupFile(string filePath)
		{
			// The restore command reads the file name from root State, so it has to be stored
			// before Execute.
			WorkItem.RootWorkItem.State["RestoreFileName"] = filePath;
			WorkItem.RootWorkItem.Commands[CommandNames.RestoreFtmDatabase].Execute();
		}

		[EventSubscription(EventTopicNames.DownloadFromFenbera, ThreadOption.UserInterface)]
		public void HandleDownloadFromFenbera(object sender, System.EventArgs e)
		{
			View.DownloadFromFenbera();
		}

		internal bool CanNewProjectBeCreatedNow()
		{
			var cleanupSvc = WorkItem.Services.Get<IWorkingSyncService>();
			ISmkCloudTreeUploadService uploadSvc = WorkItem.Services.Get<ISmkCloudTreeUploadService>();
			// Returns whatever CheckSyncAndAskUserToCancel decides, given the working-sync and
			// cloud-upload services and the tree-creating prompt strings.
			return CheckFileSyncState.CheckSyncAndAskUserToCancel(WorkItem, cleanupSvc, GlobalStrings.CreatingFTMTree, GlobalStrings.CancelUploading_Message, GlobalStrings.StopAndOpen, uploadSvc);
		}

		#region OnMruChanged
		/// <summary>
		/// The broker delivers this topic back to OnFileMruChanged on the UI thread, where the view
		/// refreshes its MRU list.
		/// </summary>
		public void OnMruChanged()
		{
			FileMruChanged?.Invoke(this, System.EventArgs.Empty);
		}

		[EventSubscription(EventTopicNames.FileMruChanged, Thread = ThreadOption.UserInterface)]
		public void OnFileMruChanged(object sender, System.EventArgs e)
		{
			View.MRUChanged();
		}
		#endregion

		/// <summary>
		/// The explicit interface members forward to the internal methods of the same name.
		/// </summary>
		void IInternalPlanNewProjectPanel.DoOpenFtmFile(string filePath)
		{
			DoOpenFtmFile(filePath);
		}

		void IInternalPlanNewProjectPanel.DoRestoreFtmBackupFile(string filePath)
		{
			DoRestoreFtmBackupFile(filePath);
		}

		void IInternalPlanNewProjectPanel.DoDeleteFtmFile(string filePath)
		{
			DoDeleteFtmFile(filePath);
		}

		bool IInternalPlanNewProjectPanel.ImportFile(string fileToImport, string fileToSave, bool useMemoryDatabase, LinkedUnlinkedAction linkAction, FtmSyncState syncState)
		{
			return ImportFile(fileToImport, fileToSave, useMemoryDatabase, linkAction, syncState);
		}

		#region FamilySearch
		/// <summary>
		/// Person id of the signed-in user, filled in by GetFamilySearchTreeName.
		/// StartFamilySearchDownload falls back to it when no root id is given, and it stays empty
		/// until then.
		/// </summary>
		private string _fsUserPersonId = string.Empty;

		internal void GetFamilySearchTreeName()
		{
			var fsService = WorkItem.Services.Get<IFamilySearchService>();
			// A default token can never be cancelled, so the continuation always runs when the
			// user lookup finishes.
			CancellationToken token = new CancellationToken();

			fsService.GetCurrentUserAsync(token).ContinueWith((t) =>
			{
			    // A faulted task is checked before Result is read. A fault or a null result leaves
			    // the tree name blank.
			    if (t.IsFaulted || t.Result == null)
			    {
			        View.TreeName = "";
			        return;
			    }
			    GetCurrentUserResponse currentUserResponse = t.Result;

			    _fsUserPersonId = currentUserResponse.User.PersonId;
			    // The tree name is the last space-separated word of the full name, so "first
			    // middle last" gives "last". An empty or null full name gives an empty string.
			    View.TreeName = !string.IsNullOrEmpty(currentUserResponse.User.FullName) ?
			        (currentUserResponse.User.FullName.Split(' ')).LastOrDefault() : string.Empty;
			}, token);
		}

		internal Task<ExportPersonResponse> StartFamilySearchDownload(string rootId, int numGens, bool includeFam, DownloadProgress progress,
			CancellationToken token)
		{
			// A null or empty root id means the signed-in user's own person, but only after
			// GetFamilySearchTreeName has stored that id.
			if (string.IsNullOrEmpty(rootId))
			{
			    rootId = _fsUserPersonId;
			}
			// The progress object, generation count and include-family flag are passed straight to
			// ExportTreeAsync, and its task is returned unchanged.
			return WorkItem.Services.Get<FTM.Shared.Services.IFamilySearchService>().ExportTreeAsync(rootId, token,
			    progress, numGens, includeFam);
		}

		internal bool LoginToFamilySearch()
		{
			IFamilySearchService _fs = WorkItem.Services.Get<IFamilySearchService>();
			// Returns true at once when already signed in, without showing any prompt.
			if (_fs != null && _fs.IsLoggedIn)
			    return true;

			// The client asks for a name and password through the sign-in prompt, again with the retry
			// text after a refusal; a cancel ends the sign-in.
			EventHandler<EventArgs<LoginViewModel>> ask = (s, e) =>
			{
			    e.Data.Title = GlobalStrings.LogInToFamilySearch;
			    // The form edits the event's view model and is shown modally over the panel's
			    // form. It is disposed when it closes.
			    using (var form = new LoginForm(e.Data))
			        form.ShowDialog(((Control)View).FindForm());
			};
			// The prompt handler is attached only while Login runs, and the finally block removes
			// it even if Login throws.
			_fs.NeedCredentials += ask;
			try
			{
			    return _fs.Login();
			}
			finally
			{
			    _fs.NeedCredentials -= ask;
			}
		}

		internal void LogoutFromFamilySearch()
		{
			IFamilySearchService _fs = WorkItem.Services.Get<IFamilySearchService>();
			// Signs out only when a session exists, so calling it twice is harmless.
			if (_fs.IsLoggedIn)
			    _fs.Logout();
		}

		internal string GetFamilySearchTreeNameUserName()
		{
			IFamilySearchService _fs = WorkItem.Services.Get<IFamilySearchService>();
			// Gives the signed-in user name, or an empty string when no one is signed in.
			if (_fs.IsLoggedIn)
			    return _fs.UserName;

			return string.Empty;
		}
		#endregion
	}
}
