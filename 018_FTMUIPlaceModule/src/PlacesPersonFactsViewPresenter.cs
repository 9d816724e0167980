/*
 * Keeps a places view in step with a central person: it collects that person's facts, and the
 * facts of the people around them, into per-person lists and publishes them for the places table
 * and the map. GetLinks is the core. It asks PeopleListManager for the people, using the family
 * and generation options read from the view, and fills _sortlist. It then refreshes the view and
 * raises PlacesPersonSelected. Event-broker subscriptions for person, fact, place and settings
 * changes either rebuild the lists at once while the work item is active, or set bDirty so
 * WorkItem_Activated rebuilds them later. Command wrappers run a named command and then re-publish
 * the selected person, which loops back here through PlaceFilterPersonSelected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using FTM.Data;
using FTM.Services;
using FTM.UI.Common;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using PersonSortOrder = FTM.Data.FtmPersonSortOrder;

namespace FTM.UI.PlaceModule
{
    public class PlacesPersonFactsViewPresenter : Presenter<IPlacesPersonFactsView>
    {
        #region Class Members
        /// <summary>
        /// Made once by CreatePersonView and read by GetLinks for its filter options, so
        /// CreatePersonView must run before the first GetLinks.
        /// </summary>
        private PlacesPersonView _personInfoView;
        /// <summary>
        /// Rebuilt on every GetLinks for the current person; GetPeopleList reuses it, so it needs a
        /// prior GetLinks.
        /// </summary>
        private PeopleListManager _peopleListMgr = null;
        /// <summary>
        /// Set by Dispose so that a late Activated event does no work.
        /// </summary>
        bool _isDisposed = false;
        // Services
        private IDataService _dataManager = null; // Data Model
        // View State member variables 
        private IPerson _person;
        /// <summary>
        /// Keeps the same instance across refreshes: GetLinks clears it rather than replacing it,
        /// so holders of the reference see the change, unless the setter swaps the instance.
        /// </summary>
        private IList<IFact> _eventPlaceList = new List<IFact>();
        /// <summary>
        /// After GetLinks it holds only the fact list of the last new person in the loop, or null
        /// when no person was processed.
        /// </summary>
        private IList<IFact> _refList;
        /// <summary>
        /// One fact list per person from the last GetLinks. Each list holds that person's own
        /// non-name facts, then the facts of their relationships.
        /// </summary>
        public IDictionary<IPerson, IList<IFact>> _sortlist;
        /// <summary>
        /// Set when a change arrives that has not been shown yet; GetLinks clears it once the lists
        /// are rebuilt.
        /// </summary>
        private bool bDirty = false;  // when true indicates that the View needs to be refreshed when activated

        #endregion

        #region Event publications
        [EventPublication("PersonSelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<System.Tuple<IPerson, bool>>> PersonSelected;

        [EventPublication("PersonFactSelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<IFact>> PersonFactSelected;

        #endregion

        #region Inherited Overrides
        public IList<IFact> EventPlaceList
        {
            get { return _eventPlaceList; }
            set { _eventPlaceList = value; }
        }

        /// <summary>
        /// The flag is set before base disposal so that the Activated handler stops straight away.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _isDisposed = true;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Deferred refresh: changes flagged while the work item was inactive are applied the next
        /// time it becomes active.
        /// </summary>
        private void WorkItem_Activated(object sender, EventArgs e)
        {
            if (_isDisposed) return;

            if (bDirty)
            {
                GetLinks(_person);
            }
        }
        #endregion

        #region Programming Support
        /// <summary>
        /// Gets or sets the Data Service
        /// </summary>
        /// <value>The data manager.</value>
        [ServiceDependency]
        public IDataService DataService
        {
            get { return _dataManager; }
            set { _dataManager = value; }
        }

        /// <summary>
        /// Looks the person up again in the data service by ID, so callers get the current stored
        /// object rather than the reference GetLinks kept. With no central person yet, it returns
        /// null.
        /// </summary>
        public IPerson SelectedPerson
        {
            get
            {
                if (_person != null)
                    return _dataManager.People.Get(_person.ID);
                return null;
            }
        }

        [EventPublication("PlaceFilterPersonSelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<TaldaTor.Shared.Interfaces.IPerson>> PlaceFilterPersonSelected;

        [EventPublication("PlacesPersonSelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<System.Tuple<List<TaldaTor.Shared.Interfaces.IPerson>, IList<TaldaTor.Shared.Interfaces.IFact>>>>
            PlacesPersonSelected;

        public IList<IFact> RefList
        {
            get { return _refList; }
        }

        /// <summary>
        /// Resolves the endpoint for a location through the work item's locator service, passing
        /// null as the second argument.
        /// </summary>
        internal Endpoint getURL(Location location)
        {
            return WorkItem.Services.Get<ILocatorService>(true).GetEndpoint(location, null);
        }

        internal bool IsReadOnly()
        {
            return _dataManager.IsReadOnly;
        }

        /// <summary>
        /// Lazily creates the person view once in the work item's items and returns that same
        /// instance on later calls.
        /// </summary>
        internal PlacesPersonView CreatePersonView()
        {
            if (_personInfoView == null)
            {
                _personInfoView = WorkItem.Items.AddNew<PlacesPersonView>();
            }

            return _personInfoView;
        }

        /// <summary>
        /// Rebuilds every list for the given person. The old lists are reset first, so a failure
        /// partway through leaves them partly filled.
        /// </summary>
        internal void GetLinks(IPerson person)
        {
            // Sets up the Source List with the information about the central person
            _person = person;
            _peopleListMgr = new PeopleListManager(_person);
            // These two options come from the view, so the view must exist, which CreatePersonView
            // ensures.
            _peopleListMgr.IncludeImmediateFamily = _personInfoView.IncludeImmediateFamily;
            _peopleListMgr.AncestorGenerations = _personInfoView.GenerationsCount;
            _refList = null;
            _eventPlaceList.Clear();
            _sortlist = new Dictionary<IPerson, IList<IFact>>();
            // Loop through the people list and add all personally tied facts to the new source list
            List<IPerson> peopleList = _peopleListMgr.GetPeopleList();
            // Null entries are skipped. A person listed twice is handled only once because of the
            // ContainsKey check, so each key's facts are gathered a single time.
            foreach (IPerson person2 in peopleList)
            {
                if (person2 != null)
                {
                    if (!_sortlist.ContainsKey(person2))
                    {
                        _sortlist.Add(person2, new List<IFact>());
                        // Copies the person's facts into a new list, so changes to _refList do not
                        // touch the person's own collection.
                        _refList = new List<IFact>(person2.Facts.GetAll());
                        if (_refList != null)
                        {
                            foreach (IFact fact in _refList)
                            {
                                // Name facts carry no event place (the tree's fact types hold no
                                // coordinate fact), and only person-owned facts belong in this part of the list.
                                if (fact.Type.ID != FactTypeID.Name && (fact as IOwned).Owner is IPerson)
                                {
                                    _sortlist[person2].Add(fact);
                                }
                            }
                        }

                        // Add all facts for non-person-primary relationships (but not from living persons when _dataManager.Settings.FilePrivitized == true)...
                        foreach (IRelationship r in new List<IRelationship>(person2.GetRelationships(/*bLoadFacts =*/ false)))
                        {
                            // A relationship's facts are kept unless the file is privatized and
                            // the relationship includes a living person. For example, privatized
                            // with a living spouse means skipped; privatized with both people
                            // deceased means added.
                            if (!(_dataManager as FTM.Data.DataManager).Settings.FilePrivitized || !r.IsLivingPersonInRelationship)
                            {
                                List<IFact> relationshipFacts = new List<IFact>(r.Facts.GetAll());
                                (_sortlist[person2] as List<IFact>).AddRange(relationshipFacts);
                            }
                        }
                    }
                }
            }

            // Refresh the Places table with the data present in the source list
            base.View.RefreshLinksList();

            // Runs after the view refresh, so the published tuple pairs the people list with
            // whatever _eventPlaceList holds at that point.
            SendEventPlaceList(peopleList);

            // Cleared only at the end, so a refresh that throws leaves the view still marked as
            // needing one.
            bDirty = false;
        }

        #region Safe Event Publication
        private void SendEventPlaceList(List<IPerson> peopleList)
        {
            // Publishes the people and the event-place list together as one tuple.
            if (_eventPlaceList != null)
            {
                Tuple<List<IPerson>, IList<IFact>> tuple = Tuple.Create(peopleList, _eventPlaceList);
                PlacesPersonSelected.Raise(this, new EventArgs<Tuple<List<IPerson>, IList<IFact>>>(tuple));
            }
        }
        #endregion


        #region calls to Commands
        /// <summary>
        /// With no person, nothing happens. With a person and no fact, it opens the people view.
        /// With both, it opens the person view and then also selects the fact.
        /// </summary>
        internal void GotoPerson(IPerson person, IFact fact)
        {
            if (person != null && fact == null)
            {
                // just go to person...
                WorkItem.RootWorkItem.Commands["People_View"].Execute();

                // Raised after the command runs, so the view opened by the command can receive the
                // selection.
                PersonSelected.Raise(this, new EventArgs<System.Tuple<IPerson, bool>>(Tuple.Create(person, false)));
            }
            else if (person != null && fact != null)
            {
                // go to a person in view mode...
                WorkItem.RootWorkItem.Commands["People_ViewPerson"].Execute();

                // hopefully this is intercepted when the new View is shown...
                PersonSelected.Raise(this, new EventArgs<System.Tuple<IPerson, bool>>(Tuple.Create(person, false)));

                PersonFactSelected.Raise(this, new EventArgs<IFact>(fact));
            }
        }

        /// <summary>
        /// Here the selection is raised before the edit command, the reverse of GotoPerson.
        /// </summary>
        internal void EditPerson(IPerson person)
        {
            // hopefully this is intercepted when the new View is shown...
            PersonSelected.Raise(this, new EventArgs<System.Tuple<IPerson, bool>>(Tuple.Create(person, false)));

            //// goto edit mode...
            WorkItem.Commands["EditPerson"].Execute();
        }

        /// <summary>
        /// Each place command below runs first and then re-publishes the selected person. This
        /// presenter subscribes to that event, so the lists are rebuilt when the work item is
        /// active.
        /// </summary>
        internal void ChangePlaceName()
        {
            WorkItem.Commands["ChangePlaceName"].Execute();
            OnPlacesPersonSelected(SelectedPerson);
        }

        public void MoveToDescription()
        {
            WorkItem.Commands["MoveToDescription"].Execute();
            OnPlacesPersonSelected(SelectedPerson);
        }

        internal void DeletePlace()
        {
            WorkItem.Commands["DeletePlace"].Execute();
            OnPlacesPersonSelected(SelectedPerson);
        }

        internal void SearchForPlace()
        {
            WorkItem.Commands["ResolvePlaceName"].Execute();
            OnPlacesPersonSelected(SelectedPerson);
        }

        /// <summary>
        /// The person may be null when nothing is selected; the subscriber below ignores null.
        /// </summary>
        internal void OnPlacesPersonSelected(IPerson person)
        {
            PlaceFilterPersonSelected.Raise(this, new EventArgs<TaldaTor.Shared.Interfaces.IPerson>(person));
        }

        internal void MergePlace()
        {
            WorkItem.Commands["MergePlaces"].Execute();
            OnPlacesPersonSelected(SelectedPerson);
        }

        internal void SelectFact(IFact fact)
        {
            PersonFactSelected.Raise(this, new EventArgs<IFact>(fact));
        }
        #endregion

        #region OnBuiltUp
        /// <summary>
        /// Hooks Activated so that deferred refreshes run; OnTearingDown removes the same handler.
        /// </summary>
        public override void OnBuiltUp(string id)
        {
            base.WorkItem.Activated += new EventHandler(WorkItem_Activated);
        }
        #endregion

        public override void OnTearingDown()
        {
            // Unsubscribe to the Activated event
            base.WorkItem.Activated -= new EventHandler(WorkItem_Activated);
        }

        /// <summary>
        /// Gets a people list to enable filter to apply to the PlaceListControl (via PlacesPersonView)
        /// </summary>
        internal List<IPerson> GetPeopleList(bool includeImmediateFamily, int numGenerations)
        {
            // Changes the options on the manager left by the last GetLinks. That manager keeps
            // these values until the next GetLinks replaces it.
            _peopleListMgr.IncludeImmediateFamily = includeImmediateFamily;
            _peopleListMgr.AncestorGenerations = numGenerations;
            return _peopleListMgr.GetPeopleList();
        }

        /// <summary>
        /// Date orders compare by the chosen fact date and break ties with the "R" comparer. Any
        /// order not listed falls back to "R" alone.
        /// </summary>
        internal IComparer<IPerson> SelectComparer(PersonSortOrder order)
        {
            switch (order)
            {
                case PersonSortOrder.FamilyName:
                    return new PersonComparer("R");
                case PersonSortOrder.GivenName:
                    return new PersonComparer("G");
                case PersonSortOrder.BirthDate:
                    return new CompoundComparer<IPerson>(new PersonDateComparer(FactTypeID.Birth),
                        new IComparer<IPerson>[] { new PersonComparer("R") });
                case PersonSortOrder.DeathDate:
                    return new CompoundComparer<IPerson>(new PersonDateComparer(FactTypeID.Death),
                        new IComparer<IPerson>[] { new PersonComparer("R") });
                case PersonSortOrder.MarrDate:
                    return new CompoundComparer<IPerson>(new PersonDateComparer(FactTypeID.Marriage),
                        new IComparer<IPerson>[] { new PersonComparer("R") });
                default:
                    return new PersonComparer("R");
            }
        }
        #endregion

        #region Event Subscriptions
        [EventSubscription("PlaceFilterPersonSelected", ThreadOption.UserInterface)]
        public void OnPlaceFilterPersonSelected(object sender, EventArgs<IPerson> e)
        {
            // Rebuilds only while active and for a non-null person. Otherwise the event is dropped
            // without setting bDirty.
            if ((WorkItemStatus.Active == this.WorkItem.Status) && e.Data != null)
            {
                GetLinks(e.Data);
            }

        }

        [EventSubscription("MapDoneGeocoding", ThreadOption.UserInterface)]
        public void HandleMapDoneGeocoding(object sender, EventArgs e)
        {
            SelectedPersonFactEventArgs selectedPersonAndFacts;
            Color[] colors;
            View.GetSelectedPeopleAndFacts(out selectedPersonAndFacts, out colors);

            MapShowPeople.Raise(this, 
                new EventArgs<Tuple<SelectedPersonFactEventArgs, Color[]>>(Tuple.Create(selectedPersonAndFacts, colors)));
        }

        [EventPublication("MapShowPeople", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<SelectedPersonFactEventArgs, Color[]>>> MapShowPeople;

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void HandleProgramSettingsChanged(object sender, EventArgs<SettingsChanged> e)
        {
            // Rebuilds only when the change touches the map settings group. If the view is
            // inactive or has no person yet, it is marked dirty. The view is told about every
            // settings change either way.
            if ((e.Data & SettingsChanged.MapSettingsGroup) != 0)
            {
                if (WorkItem.Status == WorkItemStatus.Active && _person != null)
                {
                    GetLinks(_person);
                }
                else
                {
                    bDirty = true;
                }
            }
            View.PreferencesChanged((SettingsChanged)e.Data);
        }

        [EventSubscription("PersonFactAdded", ThreadOption.UserInterface)]
        public void HandlePersonFactAdded(object sender, EventArgs<IFact> e)
        {
            // Only marks the view dirty; the new fact appears at the next activation or rebuild.
            bDirty = true;
        }

        #region ALTERNATIVE 1: Just blindly refresh the list for any fact change (even if deleted)
        [EventSubscription("FactChanged", ThreadOption.UserInterface)]
        public void HandlePersonFactChanged(object sender, EventArgs<IFact> e)
        {
            // Marks the view dirty, then finds the people whose lists may hold the fact: the
            // owning person, or both sides of an owning relationship.
            bDirty = true;

            List<IPerson> selections = new List<IPerson>();
            if ((e.Data as IOwned).Owner is IPerson)
            {
                IPerson p = (e.Data as IOwned).Owner as IPerson;
                if (p != null)
                {
                    selections.Add(p);
                }
            }
            else if ((e.Data as IOwned).Owner is IRelationship)
            {
                // A relationship may have only one side set; null sides are left out.
                IRelationship r = (e.Data as IOwned).Owner as IRelationship;
                if (r.Primary != null)
                    selections.Add(r.Primary);

                if (r.Secondary != null)
                    selections.Add(r.Secondary);
            }

            HandleFactListChanged(e.Data.ID, selections);
        }
        #endregion

        #region PREFERRED SOLUTION: Refresh instantly to fully handle Facts UPDATEd or DELETEd on Fact locally or elsewhere
        [EventSubscription("PersonDeleted", ThreadOption.UserInterface)]
        public void HandlePersonDeleted(object sender, EventArgs<PersonData> e)
        {
            // Marked dirty first, so an inactive view or one with no person still refreshes later
            // when it becomes active.
            bDirty = true;
            if (WorkItem.Status == WorkItemStatus.Active && _person != null)
            {
                GetLinks(_person);
            }
        }

        [EventSubscription("ManyPersonsDeleted", ThreadOption.UserInterface)]
        public void OnManyPersonsDeleted(object sender, EventArgs<IList<PersonData>> e)
        {
            bDirty = true;
            if (WorkItem.Status == WorkItemStatus.Active && _person != null)
            {
                GetLinks(_person);
            }
        }

        // Changed a Place name in this view or in Details View so update marker & Place table
        [EventSubscription("PlaceNameChanged", ThreadOption.UserInterface)]
        public void HandlePlaceNameChanged(object sender, EventArgs<IPlace> e)
        {
            // A rename that comes from the links presenter, or one that arrives while inactive,
            // only marks the view dirty instead of rebuilding now.
            if (sender is PlacesLinksViewPresenter ||
                base.WorkItem.Status != WorkItemStatus.Active)
            {
                bDirty = true;
                return;
            }

            if (_person != null)
            {
                GetLinks(_person);
            }
        }

        // Fact that may exist for more then 1 person. Loop through person list. 
        // If person exists, remove fact from the list then call GetLinks to update the places view.
        public void HandleFactListChanged(FactID factID, List<IPerson> people)
        {
            // Stays false unless one of the given people's lists holds a fact with this ID.
            bool bFound = false;
            if (_sortlist != null && _sortlist.Count > 0)
            {
                foreach (IPerson person in people)
                {
                    if (_sortlist.ContainsKey(person))
                    {
                        // If sortlist contains person, remove fact for this person
                        foreach (IFact fact in _sortlist[person])
                        {
                            // An invalid ID never matches. The loop breaks right after Remove,
                            // because going on with the foreach over a changed list would throw,
                            // so at most one fact is removed per person.
                            if (factID.IsValid && factID == fact.ID)
                            {
                                bFound = true;
                                _sortlist[person].Remove(fact);
                                break;
                            }
                        }
                    }
                }
            }

            // Rebuilds only when something was removed and the view is active. Otherwise it relies
            // on the caller having set bDirty.
            if (WorkItem.Status == WorkItemStatus.Active && bFound && _person != null)
            {
                GetLinks(_person);
            }
        }

        // Fact deleted for a person. Lets recurse through list to see this fact is in the list.
        // If found, we need to remove it from there list and refresh.
        [EventSubscription("PersonFactDeleted", ThreadOption.UserInterface)]
        public void HandlePersonFactDeleted(object sender, EventArgs<System.Tuple<FactData, IFactContainer, bool>> e)
        {
            // The deleted fact's container decides which people's lists to search: a person
            // directly, or both sides of a relationship.
            bDirty = true;

            List<IPerson> selections = new List<IPerson>();
            if (e.Data.Item2 is IPerson)
            {
                IPerson p = (IPerson)e.Data.Item2;
                selections.Add(p);
            }
            else if (e.Data.Item2 is IRelationship)
            {
                IRelationship r = (IRelationship)e.Data.Item2;
                if (r.Primary != null)
                    selections.Add(r.Primary);
                if (r.Secondary != null)
                    selections.Add(r.Secondary);
            }

            // Searches by the deleted fact's ID, since the fact objects in _sortlist are matched
            // by ID.
            HandleFactListChanged(e.Data.Item1.ID, selections);
        }
        #endregion

        // A function to handle incremental changes to the Places list, especially geocoding backdoor update
        [EventSubscription("PlaceDeleted", ThreadOption.UserInterface)]
        public void HandlePlaceDeleted(object sender, EventArgs e)
        {
            // Unlike the person-delete handlers, this marks the view dirty only when inactive; an
            // active view with no person does nothing.
            if (WorkItem.Status == WorkItemStatus.Active)
            {
                if (_person != null)
                {
                    GetLinks(_person);
                }
            }
            else
            {
                bDirty = true;
            }
        }

        // Called when a place pushpin has mouse hover on it and we want to select the corresponding Place entry
        [EventSubscription("MapMouseHover", ThreadOption.UserInterface)]
        public void HandleMapMouseHover(object sender, EventArgs<PersonID> e)
        {
            // Selects in the list the person whose map pushpin is under the mouse.
            View.SelectPersonFromList(e.Data);
        }

        [EventSubscription("FocusPlacesCollectionEditView", ThreadOption.UserInterface)]
        public void HandleFocusPlacesCollectionEditView(object sender, EventArgs eventArgs)
        {
            View.ReceiveFocus();
        }
        #endregion

        #region Map-related

        [EventPublication("MapShowHidePerson", PublicationScope.Global)]
        public event EventHandler<EventArgs<System.Tuple<PersonID, bool>>> MapShowHidePerson;
        /// <summary>
        /// Asks the map to show or hide one person's markers.
        /// </summary>
        internal void OnMapShowHidePerson(PersonID personID, bool show)
        {
            MapShowHidePerson.Raise(this, new EventArgs<Tuple<PersonID, bool>>(Tuple.Create( personID, show)));
        }

        [EventPublication("MapRedrawLine", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<PersonID, IList<IFact>>>> MapRedrawLine;
        /// <summary>
        /// Sends the map a person and the facts to redraw that person's line through.
        /// </summary>
        internal void OnMapRedrawLine(PersonID personID, IList<IFact> facts)
        {
            MapRedrawLine.Raise(this, new EventArgs<Tuple<PersonID, IList<IFact>>>(Tuple.Create(personID, facts)));
        }

        [EventPublication("MapSelectPerson", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<PersonID, bool>>> MapSelectPerson;
        /// <summary>
        /// The flag says whether the map should also center and zoom on the person.
        /// </summary>
        internal void OnMapSelectPerson(PersonID personID, bool centerAndZoom)
        {
            MapSelectPerson.Raise(this, new EventArgs<Tuple<PersonID, bool>>(Tuple.Create(personID, centerAndZoom)));
        }

        [EventPublication("MapSelectFact", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<PersonID, PlaceID>>> MapSelectFact;
        /// <summary>
        /// Identifies the fact to select on the map by the pair of person and place.
        /// </summary>
        internal void OnMapSelectFact(PersonID personID, PlaceID placeID)
        {
            MapSelectFact.Raise(this, new EventArgs<Tuple<PersonID, PlaceID>>(Tuple.Create(personID, placeID)));
        }
        #endregion
    }
}
