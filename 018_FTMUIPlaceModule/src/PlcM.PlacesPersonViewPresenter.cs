using System;
using System.Collections.Generic;
using System.Threading;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.ObjectBuilder;
using Tuple = System.Tuple;
using Thread = System.Threading.Thread;

using FTM.Shared;
using FTM.Data;
using FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.Person;
using FTM.UI.Common;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using IDataService = TaldaTor.Shared.Interfaces.IDataService;
using IMedia = TaldaTor.Shared.Interfaces.IMedia;

using DataManager = FTM.Data.DataManager;
using ControlledWorkItem = Microsoft.Practices.SmartClient.Library.ControlledWorkItem<FTM.UI.Common.FindPersonDialogController>;
using WorkItemActivationService = Microsoft.Practices.SmartClient.Library.WorkItemActivationService;

using EventArgs = System.EventArgs;
using EventArgsBase = FTM.Shared.EventArgs<object>;
using ProgramSettingsChanged = FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged;

namespace FTM.UI.PlaceModule {
	/// <summary>
	/// Presenter for the places person panel. Most event handlers update the view only while the
	/// work item is active; otherwise they set the dirty flag so the view catches up on activation.
	/// </summary>
	public class PlacesPersonViewPresenter : Presenter<IPlacesPersonView> {
		public IDataService _dbManager;

		[EventPublication("HomePersonChanged", PublicationScope.Global)]
		public event EventHandler<FTM.Shared.EventArgs<IPerson>> HomePersonChanged;

		[EventPublication("PersonSelected", PublicationScope.Global)]
		public event EventHandler<FTM.Shared.EventArgs<Tuple<IPerson,bool>>> PersonSelected;

		[EventPublication("MapSelectPerson", PublicationScope.Global)]
		public event EventHandler<FTM.Shared.EventArgs<Tuple<PersonID, bool>>> MapSelectPerson;

		public PlacesPersonViewPresenter([ServiceDependency] IDataService dataManager) {
			_dbManager = dataManager;
		}

		/// <summary>
		/// Set by any handler that receives an event while the work item is inactive, and checked
		/// when the work item is activated.
		/// </summary>
		private bool _dirty;
		private Thread thread;

		/// <summary>
		/// Replays the current selection first, which publishes PersonSelected again because the
		/// work item is active now. The bio area is refreshed afterwards only if events were
		/// missed.
		/// </summary>
		private void WorkItem_Activated(object sender, EventArgs e) {
			OnPlaceFilterPersonSelected(sender, new FTM.Shared.EventArgs<IPerson>(SelectedPerson));
			if (_dirty) {
				View.RefreshPersonBioArea();
			}
		}
		
		public IPerson SelectedPerson { get; set; }

		/// <summary>
		/// Looked up from the data service on every read, so it follows home person changes without
		/// caching.
		/// </summary>
		public IPerson HomePerson => _dbManager.People.Get(_dbManager.HomePerson);

		[EventSubscription("PlaceFilterPersonSelected", Thread=ThreadOption.UserInterface)]
		public void OnPlaceFilterPersonSelected(object sender, FTM.Shared.EventArgs<IPerson> e) {
			// If we're active, respond to the event
			if (WorkItemStatus.Active == WorkItem.Status) {
				this.SelectedPerson = e.Data;
				View.PersonSelected(SelectedPerson);
				this.PersonSelected.Raise(this, new FTM.Shared.EventArgs<Tuple<IPerson,bool>>(Tuple.Create(SelectedPerson,false)));
				return;
			}

			// If not, indicated we're dirty and must updating when we are activated...
			_dirty = true;
		}

		[EventSubscription("HomePersonChanged", Thread = ThreadOption.UserInterface)]
		public void HandleHomePersonChanged(object sender, FTM.Shared.EventArgs<IPerson> e) {
			// If we're active, respond to the event
			if (WorkItemStatus.Active == WorkItem.Status) {
				View.PersonSelected(this.SelectedPerson);

				return;
			}

			// If not, indicated we're dirty and must updating when we are activated...
			_dirty = true;
		}

		[EventSubscription("PersonFactAdded", Thread = ThreadOption.UserInterface)]
		public void OnPersonFactAdded(object sender, FTM.Shared.EventArgs<IFact> e) {
			if (WorkItemStatus.Active == WorkItem.Status) {
				if (Utils.IsBioFact(e.Data.Type.ID)) {
					View.RefreshPersonBioArea();
				}

				return;
			}

			// If not, indicated we're dirty and must updating when we are activated...
			_dirty = true;			
		}

		[EventSubscription("PersonNameChanged", Thread = ThreadOption.UserInterface)]
		public void OnPersonNameChanged(object sender, EventArgs eventArgs) {
			if (WorkItemStatus.Active == WorkItem.Status) {
				View.RefreshPersonBioArea();
				return;
			}

			// If not, indicated we're dirty and must updating when we are activated...
			_dirty = true;
		}

		[EventSubscription("FactChanged", Thread = ThreadOption.UserInterface)]
		public void OnPersonFactChanged(object sender, FTM.Shared.EventArgs<IFact> e) {
			if (WorkItemStatus.Active == WorkItem.Status) {
				bool isBioFactChanged = Utils.IsBioFact(e.Data.Type.ID);

				if (isBioFactChanged) {
					// The selected person is taken from the root work item's shared state, not
					// from SelectedPerson.
					IPerson selPerson = (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
					IPerson dbPerson = selPerson != null ? this._dbManager.People.Get(selPerson.ID) : null;
					// Refresh only when the changed fact belongs to a person who is the selected
					// person.
					if (selPerson != null && e.Data is IOwned && (e.Data as IOwned).Owner is IPerson) {
						if (((e.Data as IOwned).Owner as IPerson).ID.Equals(selPerson.ID)) {
							View.RefreshPersonBioArea();
						}		
					}
				}
				return;
			}

			// If not, indicated we're dirty and must updating when we are activated...
			_dirty = true;
		}

		[EventSubscription("PersonFactDeleted", Thread = ThreadOption.UserInterface)]
		public void OnPersonFactDeleted(object sender, FTM.Shared.EventArgs<Tuple<FactData, IFactContainer, bool>> e) {
			if (WorkItemStatus.Active == WorkItem.Status) {
				// A deleted fact may have belonged to a person or to a relationship. For a
				// relationship, the bio area is refreshed if the selected person is either
				// partner.
				if (Utils.IsBioFact(e.Data.Item1.Type.ID)) {
					var selPerson = (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
					var dbPerson = null != selPerson ? this._dbManager.People.Get(selPerson.ID) : null;

					if (null != selPerson && null != e.Data.Item2) {
						var factContainer = e.Data.Item2;

						if (factContainer is IPerson && null != dbPerson) {
							if (dbPerson.ID.Equals(((IPerson)factContainer).ID)) {
								View.RefreshPersonBioArea();
							}
						} else if (factContainer is IRelationship && null != dbPerson) {
							bool found = false;

							var relToChange = factContainer as IRelationship;
							if (null != (factContainer as IRelationship).Primary) {
								if (dbPerson.ID.Equals(((factContainer as IRelationship).Primary).ID)) {
									found = true;
									View.RefreshPersonBioArea();
								}
							}
							// The found flag keeps the bio area from refreshing twice when the
							// primary already matched.
							if (null != relToChange.Secondary && found == false) {
								if (dbPerson.ID.Equals(((factContainer as IRelationship).Secondary).ID)) {
									found = true;
									View.RefreshPersonBioArea();
								}
							}

						}
					}
				}
				return;
			}

			// If not, indicated we're dirty and must updating when we are activated...
			_dirty = true;

		}


		/// <summary>
		/// Called by Media module to indicate that the media object was changed in some way
		/// </summary>
		[EventSubscription("MediaChanged", Thread = ThreadOption.UserInterface)]
		public void OnMediaChanged(object sender, FTM.Shared.EventArgs<Tuple<FTM.Shared.MediaEventArgs,bool>> e) {
			// Unlike the other handlers, this one refreshes without checking whether the work item
			// is active.
			View.RefreshPersonBioArea();
		}

		public object CommonAncestor {
			get {
				return _commonAncestor;
			}
		}

		/// <summary>
		/// Returns the no-relationship text when there is no kinship or when any step throws. A
		/// role of "I" is shown as the home person text. The common relative is updated only when a
		/// kinship is found.
		/// </summary>
		public string GetRelationship(IPerson selectedPerson) {
			string retstring = GlobalStrings.NoRelationship;
			string carriageReturn = " ";
			try {
				var homePerson = this._dbManager.People.Get(this._dbManager.HomePerson);
				var kinshipManager = (this._dbManager as DataManager).Kinship;
				var k = kinshipManager.CalculateKinship(homePerson.ID, selectedPerson.ID);
				if (k != null) {
					if (k.Role == "I") {
						retstring = GlobalStrings.HomePerson;
					} else {
						// Short home person names get a line break after the relationship. For
						// example, a 12-character name gives " \n", while a 40-character name
						// keeps a single space.
						carriageReturn = (homePerson.Name as IFormattableEx).ToString().Length < 30 ? " \n" : " ";
						retstring = string.Format(GlobalStrings.FamilyMemberRelationship, k, carriageReturn, homePerson.Name);
					}
					_commonAncestor = kinshipManager.GetCommonRelative(k);
				}

			} catch {

			}
			return retstring;
		}

		private object _commonAncestor;

		/// <summary>
		/// Calculate the relationship of the given person to the home person.  Will fail if person is not connected in the home persons tree.
		/// </summary>
		internal void SetRelationship() {

			// Clearing the field does not stop a calculation that is still running; it only drops
			// the reference, so that calculation shows nothing when it ends.
			if (thread?.IsAlive == true) {
				thread = null;
			}

			// set to null just in case of false return

			var sel = this.SelectedPerson;
			// The home person needs no kinship search, so no thread is started.
			if (this._dbManager.HomePerson == sel.ID) {
				_commonAncestor = null;
				View.UpdateRelationship(GlobalStrings.HomePerson);
				return;
			}

			// Cleared before the worker starts, so CommonAncestor gives null until the new result
			// is ready.
			_commonAncestor = null;
			thread = new Thread(GetRelationshipThreaded);
			// A background thread does not keep the process alive at exit.
			thread.IsBackground = true;
			thread.Start();
		}

		[EventSubscription("Relationship_Updated", Thread=ThreadOption.UserInterface)]
		public void OnPersonSelected(object sender, EventArgs e) {
			SetRelationship();
		}

		/// <summary>
		/// Runs on the thread started by SetRelationship. It shows its result only while the field
		/// still holds this thread, and clears the field then; a newer selection has replaced it
		/// otherwise.
		/// </summary>
		public void GetRelationshipThreaded() {
			var relationship = GetRelationship(this.SelectedPerson);
			if (Interlocked.CompareExchange(ref thread, null, Thread.CurrentThread) == Thread.CurrentThread) {
				View.UpdateRelationship(relationship);
			}
		}

		/// <summary>
		/// Reloads the selected person from the data service and returns the preferred fact of this
		/// type.
		/// </summary>
		public IFact LDSBaptism {
			get {
				var selPerson = (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
				var dbPerson = this._dbManager.People.Get(selPerson.ID);
				return dbPerson.Facts.GetPreferred(FactTypeID.BaptismLds);
			}
		}

		public IFact LDSEndowment {
			get {
				var selPerson = (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
				var dbPerson = this._dbManager.People.Get(selPerson.ID);
				return dbPerson.Facts.GetPreferred(FactTypeID.EndowmentLds);
			}
		}

		public IFact LDSSealingSpouse {
			get {
				var selPerson = (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
				var dbPerson = this._dbManager.People.Get(selPerson.ID);
				return dbPerson.Facts.GetPreferred(FactTypeID.SealToSpouseLds);
			}
		}

		public IFact LDSSealingParents {
			get {
				var selPerson = (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
				var dbPerson = this._dbManager.People.Get(selPerson.ID);
				return dbPerson.Facts.GetPreferred(FactTypeID.SealToParentsLds);
			}
		}

		[EventSubscription("ProgramSettingsChanged", Thread = ThreadOption.UserInterface)]
		public void OnProgramSettingsChanged(object sender, FTM.Shared.EventArgs<ProgramSettingsChanged> e) {
			View.PreferencesChanged(e.Data);
		}

		internal void SetHomePerson() {
			// The active work item is captured before the dialog opens so that focus can be
			// returned to it afterwards.
			WorkItem activeWorkItem = (WorkItem.Services.Get<IWorkItemActivationService>() as WorkItemActivationService).ActiveWorkItem;

			// Show a dialog that allows use to select the "home" person
			ControlledWorkItem findPersonDialog = base.WorkItem.WorkItems.AddNew<ControlledWorkItem>();

			var dbPerson = this._dbManager.People.Get(this._dbManager.HomePerson);
			findPersonDialog.Controller.Person = dbPerson;
			findPersonDialog.Run();

			// Return focus to the main window
			activeWorkItem.Activate();

			// If the user selected a person, set the home pperson to that person			
			var person = findPersonDialog.Controller.Person;
			// The home person is changed only when the user picked someone other than the current
			// home person.
			if (null != person && dbPerson.ID != person.ID) {
				SetHomePerson(person);
			}
		}

		internal void SetHomePerson(IPerson person) {
			// The home person is set and the event is raised inside the command's using block, so
			// the command is disposed after both.
			using (var command = PersonCommandCreator.Create<CommandSetHomePerson>(person.ToString(), (int)person.ID)) {
				_dbManager.SetHomePerson(person.ID);
				this.HomePersonChanged.Raise(this,new FTM.Shared.EventArgs<IPerson>(person));
			}
		}

		internal IMedia ShowFindMediaDialog() {
			IMedia media = null;
			// State keys set inside this block are for the media dialog. The selection is read
			// before the block ends.
			using (VolatileState local = new VolatileState(WorkItem.State)) {
				// Find a path on the file system
				WorkItem.State["SelectedMedia"] = null;
				WorkItem.State["SelectedPerson"] = SelectedPerson;
				WorkItem.State["MediaImagesOnly"] = true;
				WorkItem.Commands["MediaFindMedia"].Status = CommandStatus.Enabled;
				WorkItem.Commands["MediaFindMedia"].Execute();
				var list = WorkItem.State["SelectedMedia"] as IList<IMedia>;
				// Only the first selected media is returned. A null or empty selection gives null.
				if (null != list && list.Count > 0) {
					media = list[0];
				}
			}
			return media;
		}

		internal void ViewImage() {
			using (VolatileState local = new VolatileState(WorkItem.State)) {
				WorkItem.State["SelectedMedia"] = SelectedPerson.Photo;
				WorkItem.Commands["MediaViewDetails"].Execute();
			}
		}

		[EventSubscription("RelationshipNatureChanged", Thread = ThreadOption.UserInterface)]
		public void OnRelationshipNatureChanged(object sender, FTM.Shared.EventArgs<IPerson> e) {
			// If we're active, respond to the event
			if (WorkItemStatus.Active == WorkItem.Status) {
				View.UpdateRelationship(GetRelationship(this.SelectedPerson));
				return;
			}

			// If not, indicated we're dirty and must updating when we are activated...
			_dirty = true;
		}

		internal bool IsReadOnly() {
			return this._dbManager.IsReadOnly;
		}

		internal void EditPerson(IPerson selectedPerson) {
			base.WorkItem.Commands["EditPerson"].Execute();
		}

		public override void OnBuiltUp(string id) {
			WorkItem.Activated += WorkItem_Activated;
		}

		public override void OnTearingDown() {
			WorkItem.Activated -= WorkItem_Activated;
		}

		internal void GotoPerson(IPerson person) {
			// The person view is really a page view all part of the same control.  We use an event to cause the page view to the top and the the display the correct control
			WorkItem.RootWorkItem.Commands["People_View"].Execute();
			PersonSelected.Raise(this, new FTM.Shared.EventArgs<Tuple<IPerson,bool>>(Tuple.Create(person,false)));
		}

		/// <summary>
		/// Returns an empty list when PeopleList has not been set.
		/// </summary>
		internal List<IDate> GetDateList() {
			List<IDate> dateList = new List<IDate>();

			if (null != _peopleList) {
				foreach (IPerson person in _peopleList) {
					dateList.AddRange(GetDatesFromFacts(person));
				}
			}
			return dateList;
		}

		/// <summary>
		/// Keeps only facts whose date has a year, so a date without a year is skipped.
		/// </summary>
		private static List<IDate> GetDatesFromFacts(IPerson person) {
			List<IDate> dateList = new List<IDate>();
			foreach (IFact fact in person.Facts.GetAll()) {
				if (null != fact.Date) {
					if (fact.Date.Year.HasValue) {
						dateList.Add(fact.Date);
					}
				}
			}

			return dateList;
		}

		private List<IPerson> _peopleList;
		public List<IPerson> PeopleList { set { _peopleList = value; } }

		internal void OnMapSelectedPerson(PersonID personID, bool centerZoom) {
			this.MapSelectPerson.Raise(this, new FTM.Shared.EventArgs<Tuple<PersonID, bool>>(Tuple.Create((PersonID)null, centerZoom)));
		}
	}
}
