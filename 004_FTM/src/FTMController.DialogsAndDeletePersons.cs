namespace FTM
{
	using FTM.Shared;
	using ApplicationState = FTM.Shared.Constants.StateMemberNames;
	using Settings = FTM.Shared.Settings;
using static FTM.Shared.Utils;
	using NavigationCommands = FTM.UI.Common.Constants.CommandNames;
	using PersonTreeCommands = FTM.UI.Common.Constants.CommandNames;
	using PlmCommands = FTM.UI.Common.Constants.CommandNames;
	using Microsoft.Practices.CompositeUI;
	using Microsoft.Practices.CompositeUI.Commands;
	using Microsoft.Practices.CompositeUI.Collections;
	using Microsoft.Practices.CompositeUI.EventBroker;
	using FTM.Data;
	using System;
	using Microsoft.Practices.SmartClient.Library;
	using FTM.Data.DB;
	using System.Collections.Generic;
	using System.Linq;
	using FTM.UI.Common;
	using FTM.UI;
	using TaldaTor.Shared.Interfaces;
	using FTM.Data.Commands.Person;
	using FTM.Data.Commands.CommandCreators;
	using FTM.Data.NextDB;
	using Microsoft.Practices.SmartClient.Library.ViewModel;
	using System.Windows.Forms;
	using global::Sync.SMK;
	using System.IO;
	using FTM.Shared.Services;
	using FTM.UI.CustomMessageBoxes;
	using FTM.UI.Common.Services;
    using System.Diagnostics;

	public partial class FTMController : WorkItemController, IMsgLoopProcessor
	{
		#region Launch People

		[CommandHandler(NavigationCommands.EditManageFacts)]
		public void ShowEditManageFactsDialog(object sender, EventArgs e)
		{
			InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "General.ManageFacts", null);

			var currentActiveWorkItem = this.WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService;

			var fact = (IFact)this.WorkItem.RootWorkItem.State[ApplicationState.SelectedPersonFact];

			currentActiveWorkItem.ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<MasterFactsViewController>>().Run();

			if (fact != null && IsDbManagerAvailable)
			{
				// Re-read by ID; if the fact no longer exists after the dialog, the person's name
				// fact is selected instead.
				fact = _dbManager.Facts.Get(fact.ID);
				if(fact != null)
					this.PersonFactSelected.Raise(this, new EventArgs<IFact>(fact));
				else
					this.PersonFactSelected.Raise(this, new EventArgs<IFact>(_dbManager.People.Get(_dbManager.CurrentPerson).Name as IFact)); // If deleted was selected fact - select person_name fact
			}
		}

		#region People UI Launchers
		[CommandHandler( NavigationCommands.LaunchManageHistoricalEvents)]
		public void LaunchManageHistoricalEventsDialog(object sender, EventArgs e)
		{
			InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "General.ManageHistoricalEvents", null);

			using (var q = new ManageHistoricalFactsDialog())
			{
				// Adding the dialog to the work item's items lets the composite UI framework wire
				// its services and events. It is removed before the using block disposes it.
				this.WorkItem.Items.Add(q);
				q.ShowDialog(FTMApplicationContext.Instance.MainForm);
				this.WorkItem.Items.Remove(q);
			}
            // Raised however the dialog was closed, since events may have changed.
            this.GlobalRefresh.Raise(this, EventArgs.Empty);
        }

        [CommandHandler( NavigationCommands.LaunchRelationshipCalculator)]
		public void LaunchRelationshipCalculator(object sender, EventArgs e)
		{
			InstrumentationTracer.TraceEvent(TraceEventType.Information, 1, "People.RelationshipCalculator", null);

			// The dialog is cached between invocations and rebuilt only after it has been
			// disposed.
			if (_relationshipCalculatorDlg == null || _relationshipCalculatorDlg.IsDisposed)
			{
				_relationshipCalculatorDlg = new RelationshipCalculatorDialog(this.WorkItem.Services.Get<IDataService>(), this.WorkItem);
			}

			this.WorkItem.Items.Add(_relationshipCalculatorDlg);
			// Shown only when enabled, but it is removed from the work item's items either way.
			if (_relationshipCalculatorDlg.Enabled)
			{
				_relationshipCalculatorDlg.ShowDialog();
			}

			this.WorkItem.Items.Remove(_relationshipCalculatorDlg);
		}

		[CommandHandler(NavigationCommands.LaunchSoundexCalculator)]
		public void LaunchSoundexCalculator(object sender, EventArgs e)
		{
			// Returns before tracing, so nothing is traced without an open database.
			if (!IsDbManagerAvailable)
				return;

			InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "General.SoundexCalculator", null);

			var aWorkItem = this.WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService;
			var soundexCalculatorDialogControllerWorkItem = aWorkItem.ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<SoundexCalculatorDialogController>>();

			var person = (TaldaTor.Shared.Interfaces.IPerson)this.WorkItem.State[ApplicationState.SelectedPerson];

			if (person != null)
			{
				person = _dbManager.People.Get(person.ID); // get person from people manager to have Properties filled
				// With no family name the controller is not initialised and the dialog opens
				// empty.
				if (person.Name.FamilyName != null)
				{
					string lastName = person.Name.FamilyName.ToString();
					soundexCalculatorDialogControllerWorkItem.Controller.InitSoundexController(lastName);
				}
			}

			soundexCalculatorDialogControllerWorkItem.Run();
		}

		[CommandHandler(NavigationCommands.LaunchAgeCalculator)]
		public void LaunchAgeCalculator(object sender, EventArgs e)
		{
			if (!IsDbManagerAvailable)
				return;

			InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "General.DateCalculator", null);

			var person = (TaldaTor.Shared.Interfaces.IPerson)this.WorkItem.State[ApplicationState.SelectedPerson];
			if (person != null)
				person = _dbManager.People.Get(person.ID); // get person from people manager to have Properties filled

			if (_dateCalculatorDlg == null || _dateCalculatorDlg.IsDisposed)
			{
				_dateCalculatorDlg = new DateCalculatorDlg();
			}
			// Cleared when there is no birth date, so a reused dialog does not keep the previous
			// person's date.
			if ((person != null) && (person.Birth != null) && (person.Birth.Date != null))
			{
				_dateCalculatorDlg.BirthDate = person.Birth.Date;
			}
			else
			{
				_dateCalculatorDlg.BirthDate = null;
			}
			if (_dateCalculatorDlg.Enabled)
			{
				_dateCalculatorDlg.ShowDialog();
			}
		}
		#endregion

		/// <summary>
		/// PlaceAuthority Dialog
		/// </summary>
		[CommandHandler("LaunchPlaceAuthority")]
		public void LaunchPlaceAuthority(object sender, EventArgs e)
		{
			InstrumentationTracer.TraceEvent(TraceEventType.Information, 2, "Places.ResolveAllPlaceNames", null);

			// The backup offer comes first; declining it does not stop place resolution.
			if (Settings.Default.ShowBackupWarningDialog)
			{
				if (FTMMessageBoxServiceExtensions.ShowBackupWarningDialog(this.WorkItem.Services.Get<IFTMMessageBoxService>()))
				{
					this.WorkItem.Commands["BackupFtmDatabase"].Execute();
				}
			}

			var c = this.WorkItem.Services.Get<IFileSyncSmkCloudService>();
			try
			{
				// Sync is paused while places are loaded and edited; the finally block resumes it
				// even if an exception is thrown. Either call is skipped when no sync service is
				// registered.
				c?.SuspendSync();
				if (_placeAuthorityDlg == null || _placeAuthorityDlg.IsDisposed)
				{
					_placeAuthorityDlg = new PlaceAuthorityDialog(this.WorkItem.Services.Get<IDataService>(), this.WorkItem);
				}

				this.WorkItem.Items.Add(_placeAuthorityDlg);
				FTMForm.Instance.Cursor = Cursors.WaitCursor;
				_placeAuthorityDlg.Size = Settings.Default.PlaceAuthorityDialogSize;
				_placeAuthorityDlg.LoadPlaces();

				// On OK, the selected person is re-raised and a place change with no specific
				// place is published, so views reload their place names.
				if (_placeAuthorityDlg.Enabled && _placeAuthorityDlg.ShowDialog() == DialogResult.OK)
				{
					var person = (TaldaTor.Shared.Interfaces.IPerson)this.WorkItem.State[ApplicationState.SelectedPerson];
					this.PersonSelected.Raise(this, new EventArgs<Tuple<TaldaTor.Shared.Interfaces.IPerson, bool>>(Tuple.Create(person, false)));
					this.PlaceNameChanged.Raise(this, new EventArgs<TaldaTor.Shared.Interfaces.IPlace>(null));
				}
				// Disposed after every use, so the IsDisposed check creates a fresh dialog next
				// time.
				_placeAuthorityDlg.Dispose();

				this.WorkItem.Items.Remove(_placeAuthorityDlg);
				FTMForm.Instance.Cursor = Cursors.Default;
			}
			finally
			{
				c?.ResumeSync();
			}
		}

		#region
		[CommandHandler(PersonTreeCommands.DeletePerson)]
		public void DeletePerson(object sender, EventArgs e)
		{
			//Person storied in state may be edited: ID persists
			var activePerson = (TaldaTor.Shared.Interfaces.IPerson)this.WorkItem.State[ApplicationState.SelectedPerson];
			// Goes through the same confirmation and cleanup as a multi-person delete.
			DeletePersons(new IPerson[] { activePerson });
		}

		/// <summary>
		/// Raised to request the ordinance list of a person.
		/// </summary>
		[EventPublication(EventConstants.ViewFamilySearchOrdinanceRequestSelected)]
		public event EventHandler<EventArgs<PersonID>> FamilySearchOrdinanceRequestSelected;

		/// <summary>
		/// Opens the research view and requests the ordinance list of the selected person.
		/// </summary>
		/// <param name="sender">Object that triggered the event.</param>
		/// <param name="e">Additional details, if any could be sent to system.</param>
		[CommandHandler("ViewFamilySearchOrdinanceMenuRequest")]
		public void OnViewFamilySearchOrdinanceMenuRequest(object sender, EventArgs e)
		{
			// Open FSO PA
			this.WorkItem.Commands["Research_View"].Execute();

			// Open FSO person ordinance list for selected person
			var person = this.WorkItem.State[ApplicationState.SelectedPerson] as TaldaTor.Shared.Interfaces.IPerson;
			// With no selected person the research view still opens, but no ordinance list is
			// requested.
			if (person != null)
			{
				FamilySearchOrdinanceRequestSelected.Raise(this, new EventArgs<PersonID>(person.ID));
			}
		}

		/// <summary>
		/// Activated when a person has been deleted.
		/// </summary>
		/// <param name="sender">Object that triggered the event.</param>
		/// <param name="e">Additional details, if any could be sent to system.</param>
		[CommandHandler(PersonTreeCommands.DeletePersonSilent)]
		public void DeletePersonSilent(object sender, EventArgs e)
		{
			if (!IsDbManagerAvailable)
				return;

			// Person storied in state may be edited: ID persists
			var person = (TaldaTor.Shared.Interfaces.IPerson)this.WorkItem.State[ApplicationState.SelectedPerson];
			person = _dbManager.People.Get(person.ID); // get person from people manager to have Properties filled

			// Silent path: no confirmation, no orphan cleanup and no last-person check. The
			// command stays open around the delete and both events.
			using (var deleteCommand = PersonCommandCreator.Create<CommandDeletePerson>(person.ToString(), (int)person.ID))
			{
				var deletedPersonData = _dbManager.People.Delete(person);
                _dbManager.CheckPersonsColorCoding(new List<IPerson> { person });
                // Preview is raised before PersonDeleted so listeners see the deletion in that
                // order.
                this.PreviewPersonDeleted.Raise(this, new EventArgs<PersonData>(deletedPersonData));
                this.PersonDeleted.Raise(this, new EventArgs<PersonData>(deletedPersonData));
            }

            UpdatePersonMru(person, false);
		}

		/// <summary>
		/// Activated when multiple persons have been deleted.
		/// </summary>
		/// <param name="sender">Object that triggered the event.</param>
		/// <param name="e">Additional details, if any could be sent to system.</param>
		[CommandHandler(PersonTreeCommands.DeleteSelectedPersonsSilent)]
		public void DeleteSelectedPersonsSilent(object sender, EventArgs e)
		{
			if (!IsDbManagerAvailable)
				return;

			//Person storied in state may be edited: ID persists
			IList<TaldaTor.Shared.Interfaces.IPerson> personsToDelete = this.WorkItem.RootWorkItem.State[ApplicationState.SelectedPersons] as IList<TaldaTor.Shared.Interfaces.IPerson>;

			// Cleared before deleting, so the selection is consumed even if nothing ends up
			// deleted.
			this.WorkItem.RootWorkItem.State[ApplicationState.SelectedPersons] = null;

			if (personsToDelete != null && personsToDelete.Any())
			{
				int totalToDelete = personsToDelete.Count;
				// If the selection covers everyone, nothing is deleted and no message is shown.
				if ((_dbManager.People.Count - totalToDelete) > 0) // at least one person should stay after deletion
				{
					// Create list of Person-Data objects
					var deletedPersonDatum = new List<PersonData>();
					// Up to two people, the command is described by the first person's name and
					// ID. Above that it is described by a count, passed as total minus one; for 5
					// people that is 4.
					using (var deleteCommandsWrapper = totalToDelete <= 2 ? // single message if deleting up to two persons
						PersonCommandCreator.Create<CommandDeletePerson>(personsToDelete[0].ToString(), (int)personsToDelete[0].ID) :
						PersonCommandCreator.Create<CommandDeletePerson>(totalToDelete - 1)) // aggregate when deleting more than two persons
					{
						foreach (var p in personsToDelete)
						{
							// Re-checked on every pass so the last remaining person is never
							// deleted, even if the count check above passed.
							if (_dbManager.People.Count != 1)
							{
								var deletedPersonData = _dbManager.People.Delete(p);
                                _dbManager.CheckPersonsColorCoding(new List<IPerson> { p });
                                deletedPersonDatum.Add(deletedPersonData);
                                UpdatePersonMru(p, false);
							}
						}
					}

					// Raised once for the whole batch, after the command is disposed, even when
					// the list is empty.
					this.ManyPersonsDeleted.Raise(this, new EventArgs<IList<PersonData>>(deletedPersonDatum));
				}
			}
		}

		/// <summary>
		/// Activated when multiple persons have been deleted.
		/// </summary>
		/// <param name="sender">Object that triggered the event.</param>
		/// <param name="e">Additional details, if any could be sent to system.</param>
		[CommandHandler(PersonTreeCommands.DeleteSelectedPersons)]
		public void DeleteSelectedPersons(object sender, EventArgs e)
		{
			if (!IsDbManagerAvailable)
				return;

			//Person storied in state may be edited: ID persists
			IList<TaldaTor.Shared.Interfaces.IPerson> personsToDelete = this.WorkItem.RootWorkItem.State[ApplicationState.SelectedPersons] as IList<TaldaTor.Shared.Interfaces.IPerson>;
			this.DeletePersons(personsToDelete);

			// Cleared after the call whether the user confirmed or cancelled.
			this.WorkItem.RootWorkItem.State[ApplicationState.SelectedPersons] = null;
		}

		private void DeletePersons(IList<TaldaTor.Shared.Interfaces.IPerson> persons)
		{
			if (!IsDbManagerAvailable || persons == null)
				return;

			var dataManager = this.WorkItem.Services.Get<IDataService>() as DataManager;

			// Refuses to delete every person in the tree; the file must keep at least one.
			if (dataManager.People.Count == persons.Count) // At least one person should stay after deletion
			{
				CustomMessageBoxHelper.CreateStandardDialog(this.WorkItem.Services.Get<IFTMMessageBoxService>(), Shared.GlobalStrings.ProductName, Shared.GlobalStrings.DeleteLastPersonWarningTitle, Shared.GlobalStrings.DeleteLastPersonWarning, MessageBoxService.Image.Information).ShowDialog();
				return;
			}


            foreach (var person in persons)
            {
                UpdatePersonMru(person, false);
            }

            // Check if person deleted is home person
            var homePerson = _dbManager.People.Get(_dbManager.HomePerson);

            // Get orphaned data
            var (facts, persona, cont) = _dbManager.NextDB.DbPersonManager.GetOrphanedReferencesData(persons.Select(p => (long)p.ID)); // Returns tuple of facts, persona and cont counts

            // Fetch data for C2 scans
            var personRelatedData = GetPersonRelatedData(persons);
            // Stays all false unless the orphan dialog is shown. Items 1–3 feed the cleanup that
            // runs after a person is deleted, items 4–6 the cleanup that runs before, and Item1
            // also decides whether deletion goes ahead.
            var result = (false, false, false, false, false, false);

            // Stays None on the orphan-dialog path, so there only result.Item1 lets deletion
            // continue; on the simple path only Yes does.
            var dr = DialogResult.None;

            // Has orphaned data (Cleanup Now / Normal delete option) or request task deletion
            if (facts + persona + cont + personRelatedData.Tasks.Count > 0)
            {
                result = this.WorkItem.Services.Get<IFTMMessageBoxService>().ShowDeleteOrphanedItemsDialog(persons.Count == 1 ? persons.FirstOrDefault()?.Name.ToString() : null, (int)facts, (int)persona, (int)cont, personRelatedData.Tasks.Count);
            }
            else
            {
                // Normal very simple dialog for very base deletions
                dr = MessageBox.Show(persons.Count == 1 ? String.Format(Shared.GlobalStrings.ConfirmDeletePerson, persons.FirstOrDefault().Name) : Shared.GlobalStrings.ConfirmDeletePersons, GlobalStrings.ConfirmDeletePersonTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            }

            // Quit if user didn't chose Delete (whatever it means) or Cleanup or Task deletion
            if (!result.Item1 && dr != DialogResult.Yes)
            {
                return;
            }

            if (persons.Count == 1)
			{
				var dataService = this.WorkItem.Services.Get<IDataService>(true);

				// use this code only if only one person is selected
				var tempPerson = persons.First();
				// Compared before deletion; afterwards the new home person is read back from the
				// data service.
				var householdPersonSelected = tempPerson.Equals(homePerson);

				using (var deleteCommand = PersonCommandCreator.Create<CommandDeletePerson>(tempPerson.ToString(), (int)tempPerson.ID))
				{
					PersonData deletedPersonData;

					using (CommandDescription.DefaultCommandOwnerTitleScope.OpenPersonScope(tempPerson.Name))
					{
						// Order matters: this cleanup runs before the person is deleted and inside
						// the person's title scope, while the list-based cleanup runs after the
						// deletion, outside that scope but still inside the delete command.
						HandleOrphanData(result.Item4, result.Item5, result.Item6, personRelatedData);
                        deletedPersonData = _dbManager.DeletePerson(tempPerson);
                        _dbManager.CheckPersonsColorCoding(new List<IPerson> { tempPerson });
                    }
                    
					(this as FTMController).HandleOrphanData(new List<IPerson> { tempPerson }, result.Item1, result.Item2, result.Item3);

					this.PreviewPersonDeleted.Raise(this, new EventArgs<PersonData>(deletedPersonData));
                    this.PersonDeleted.Raise(this, new EventArgs<PersonData>(deletedPersonData));
                    if (householdPersonSelected)
						this.HomePersonChanged.Raise(this, new EventArgs<TaldaTor.Shared.Interfaces.IPerson>(dataService.People.Get(dataService.HomePerson)));
				}
			}
			else
			{
				// Deletion runs in the progress dialog, which receives the same two cleanup steps
				// as the single-person path.
				var deletePersonDlg = new DeleteSelectedPersonsProgressDialog(persons, dataManager, homePerson, 
					(x) => (this as FTMController).HandleOrphanData(x, result.Item1, result.Item2, result.Item3), () => HandleOrphanData(result.Item4, result.Item5, result.Item6, personRelatedData));
				using (deletePersonDlg)
				{
					deletePersonDlg.ShowDialog(FTMApplicationContext.Instance.MainForm);

					// An empty result means nothing was deleted, so no events are raised.
					if (deletePersonDlg.DeletedPersonsDatum.Count == 0)
						return;

					this.ManyPersonsDeleted.Raise(this, new EventArgs<IList<PersonData>>(deletePersonDlg.DeletedPersonsDatum));

					// The dialog's current person becomes the new selection, and also the new home
					// person if the home person was deleted.
					var newSelectedPerson = deletePersonDlg.CurrentPerson;

					if (deletePersonDlg.HomePersonDeleted)
					{
						this.HomePersonChanged.Raise(this, new EventArgs<TaldaTor.Shared.Interfaces.IPerson>(newSelectedPerson));
					}

					// This is needed to fix JIRA issue #9026, which
					// appears after deletion of multiple people.
					// By handling this event, we fix the issue with
					// invalid field states in the facts panel.
					this.PersonSelected.Raise(this, new EventArgs<Tuple<TaldaTor.Shared.Interfaces.IPerson, bool>>(Tuple.Create(newSelectedPerson, true)));
				}
			}
		}

		/// <summary>
		/// What only these people (and their facts) use, read before they are deleted: their
		/// citations, the master sources all of whose citations are among those, their media files
		/// and their research tasks.
		/// </summary>
		private PersonRelatedData GetPersonRelatedData(IList<TaldaTor.Shared.Interfaces.IPerson> persons)
		{
			var ids = _dbManager.NextDB.DbPersonManager.GetPersonRelatedIds(persons.Select(p => (long)p.ID));
			return new PersonRelatedData
			{
				Citations = new HashSet<ICitation>(ids.citations.Select(id => _dbManager.Citations.Get((SourceID)id)).Where(c => c != null)),
				MasterSources = new HashSet<IMasterSource>(ids.sources.Select(id => _dbManager.MasterSources.Get((SourceID)id)).Where(m => m != null)),
				Medias = new HashSet<IMedia>(ids.media.Select(id => _dbManager.Media.Get((MediaID)id)).Where(m => m != null)),
				Tasks = new HashSet<ITask>(ids.tasks.Select(id => _dbManager.Tasks.Get((TaskID)id)).Where(t => t != null)),
			};
		}

		/// <summary>
		/// The cleanup that runs before the people are deleted, while their links still show what
		/// only they use: removes their media files, their research tasks and their citations with
		/// the master sources those leave unused, as chosen.
		/// </summary>
		private void HandleOrphanData(bool removeMedia, bool removeTasks, bool removeCitations, PersonRelatedData personRelatedData)
		{
			if (removeMedia)
				foreach (var media in personRelatedData.Medias)
					_dbManager.Media.Delete(media);
			if (removeTasks)
				foreach (var task in personRelatedData.Tasks)
					_dbManager.Tasks.Delete(task);
			if (removeCitations)
			{
				foreach (var citation in personRelatedData.Citations)
					_dbManager.Citations.Delete(citation);
				foreach (var source in personRelatedData.MasterSources)
					_dbManager.MasterSources.Delete(source);
			}
		}

		/// <summary>
		/// The cleanup that runs after the people are deleted: removes the citations no record links
		/// to any more and, with removeSources, the master sources of those citations that are left
		/// without a citation. Nothing runs unless the deletion went ahead.
		/// </summary>
		internal void HandleOrphanData(List<TaldaTor.Shared.Interfaces.IPerson> deletedPersons, bool deleted, bool removeCitations, bool removeSources)
		{
			if (!deleted || !removeCitations)
				return;
			var citationManager = _dbManager.NextDB.DbCitationManager;
			var sourceIds = new HashSet<int>();
			foreach (var dbCitation in citationManager.GetUnlinkedSources(TaldaTor.Shared.SourceListFilterType.All))
			{
				var citation = _dbManager.Citations.Get((SourceID)dbCitation.ID);
				if (citation == null)
					continue;
				sourceIds.Add(dbCitation.MasterSourceID);
				_dbManager.Citations.Delete(citation);
			}
			if (!removeSources)
				return;
			foreach (var id in sourceIds)
			{
				var dbSource = _dbManager.NextDB.DbMasterSourceManager.Get(id);
				var source = _dbManager.MasterSources.Get((SourceID)id);
				if (dbSource != null && source != null && citationManager.GetAssociatedSources(dbSource).Count == 0)
					_dbManager.MasterSources.Delete(source);
			}
		}

		#endregion

		#endregion


		#region Plm Ui Launchers
		/// <summary>
		/// Show FindAndReplace dialog
		/// </summary>
		[CommandHandler(PlmCommands.FindReplace)]
		public void LaunchFindReplaceDialog(object sender, EventArgs e)
		{
			InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "General.FindReplace", null);

			using (var q = new FindAndReplaceDialog(_findAndReplaceViewModel))
			{
				this.WorkItem.Items.Add(q);
				q.ShowDialog(FTMApplicationContext.Instance.MainForm);
				this.WorkItem.Items.Remove(q);
			}
		}

		/// <summary>
		/// Run Find Individual dialog
		/// </summary>
		[CommandHandler(PlmCommands.FindIndividual)]
		public void LaunchFindIndividualDialog(object sender, EventArgs e)
		{
			InstrumentationTracer.TraceEvent(TraceEventType.Information, 1, "People.FindIndividual", null);

			using (var q = new FindIndividual())
			{
				this.WorkItem.Items.Add(q);
				q.ShowDialog(FTMApplicationContext.Instance.MainForm);
				this.WorkItem.Items.Remove(q);
			}
		}

		/// <summary>
		/// Run Global Spell Check dialog.
		/// </summary>
		[CommandHandler(PlmCommands.GlobalSpellCheck)]
		public void LaunchGlobalSpellCheck(object sender, EventArgs e)
		{
			InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "General.GlobalSpellCheck", null);

			using (var addWord = new GlobalSpellCheck())
			{
				this.WorkItem.Items.Add(addWord);
				addWord.ShowDialog(FTMApplicationContext.Instance.MainForm);
				this.WorkItem.Items.Remove(addWord);
			}
            // Raised after the dialog closes because corrections may touch any record.
            this.GlobalRefresh.Raise(this, EventArgs.Empty);
        }
		#endregion
		#region Menu commands joined to the classes that hold their work

		/// <summary>
		/// The categorize dialog (033) of the media views and the Media workspace: over the items
		/// and categories the active work item's state holds while the command runs.
		/// </summary>
		[CommandHandler("CategoyEditCategories")]
		public void EditCategories(object sender, EventArgs e)
		{
			WorkItem active = (WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService)?.ActiveWorkItem ?? WorkItem;
			var categorize = active.WorkItems.AddNew<ControlledWorkItem<CategorizeViewController>>();
			foreach (string key in new[] { "CategoryType", "SelectedCategories", "SelectedMedia", "SelectedTasks", "GetSelectedCategoriesFunc", "CategoryApplyActions", "UseAlternateFlowForEditCategoryDialog" })
			{
				if (active.State[key] != null)
					categorize.State[key] = active.State[key];
			}
			categorize.Run();
			categorize.Terminate();
		}

		/// <summary>File › Merge: another file merged into the open tree (the Plan module's FileMergeController).</summary>
		[CommandHandler("FileMerge")]
		public void FileMerge(object sender, EventArgs e)
		{
			MergeFile(null);
		}

		/// <summary>A tree downloaded to be merged into the open one (PlanNewProjectPanelPresenter.MergeFile).</summary>
		[EventSubscription("MergeFileFromTreeDownload", ThreadOption.UserInterface)]
		public void OnMergeFileFromTreeDownload(object sender, EventArgs<string> e)
		{
			MergeFile(e.Data);
		}

		private void MergeFile(string file)
		{
			var merge = WorkItem.WorkItems.AddNew<ControlledWorkItem<FTM.UI.PlanModule.FileMergeController>>();
			merge.State[FTM.UI.PlanModule.FileMergeController.FileToMergeState] = file;
			merge.Run();
			merge.Terminate();
		}

		/// <summary>Help › Connect to FamilySearch: the FamilySearch sign-in.</summary>
		[CommandHandler("ConnectToFamilySearch")]
		public void ConnectToFamilySearch(object sender, EventArgs e)
		{
			WebServiceProxies.FamilySearch.FamilySearchSecurity.Login();
			SetCommandState("ConnectToFamilySearch", !WebServiceProxies.FamilySearch.FamilySearchSecurity.IsLoggedIn);
		}

		/// <summary>Help › Register: the account's registration and sign-in flow.</summary>
		[CommandHandler("RegistrationWithFenbera")]
		public void RegistrationWithFenbera(object sender, EventArgs e)
		{
			WebServiceProxies.FTMSecurity.LoginFromRegistrationFlow();
			SetCommandState("RegistrationWithFenbera", !WebServiceProxies.FTMSecurity.IsLoggedIn);
		}

		/// <summary>
		/// Help › Manage cloud backup: the account manager window (027), its summary for the
		/// signed-in account, else the account recovery view.
		/// </summary>
		[CommandHandler("ManageTreeVault")]
		public void ManageTreeVault(object sender, EventArgs e)
		{
			var cloud = WorkItem.Services.Get<ICloudSyncService>();
			bool signedIn = cloud != null && cloud.IsLoggedIn;
			var window = new FTM.UI.Common.TreeVaultAccountManagerDialog.TreeVaultAccountManager(WorkItem,
				signedIn ? FTM.UI.Common.TreeVaultAccountManagerDialog.TreeVaultAccountManager.TreeVaultManagerView.AccountSummary : FTM.UI.Common.TreeVaultAccountManagerDialog.TreeVaultAccountManager.TreeVaultManagerView.AccountRecovery,
				signedIn ? cloud.UserEmail : null);
			new System.Windows.Interop.WindowInteropHelper(window).Owner = FTMForm.Instance.Handle;
			window.ShowDialog();
		}

		/// <summary>
		/// Help › Customer experience program: whether the program's usage log is kept and sent
		/// (the install entry's choice, which the instrumentation log reads). Yes takes part, No
		/// leaves, Cancel keeps the choice.
		/// </summary>
		[CommandHandler("InstrumentationOptInOut")]
		public void InstrumentationOptInOut(object sender, EventArgs e)
		{
			var registry = InstallerLib.RegistryManager.Default;
			var entry = registry.GetFTMInstallEntry();
			if (entry == null)
				return;
			var answer = MessageBox.Show(FTMForm.Instance, Properties.Resources.InstrumentationOptInQuestion, GlobalStrings.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
				entry.InstrumentationOptIn ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
			if (answer == DialogResult.Cancel)
				return;
			entry.InstrumentationOptIn = answer == DialogResult.Yes;
			registry.SetCurrentUserEntry(entry);
		}

		#endregion
	}
}
