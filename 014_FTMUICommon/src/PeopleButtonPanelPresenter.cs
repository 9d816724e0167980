/*
 * Turns clicks on a people button panel into work item commands, or into event broker publications
 * that print or share reports about the currently selected person. Most actions run only while the
 * owning work item is active. They read the selected person, family info or relationship from the
 * root work item's shared State and publish it on a named topic; share variants add a
 * caller-supplied send flag. The presenter also subscribes to selection topics to cache a person
 * and relationship, reacts to settings changes by updating the view, and reads and writes color
 * groups through the injected data service.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.SmartClient;
using Microsoft.Practices.CompositeUI;
using FTM.Shared;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared.Data;
using Microsoft.Practices.CompositeUI.Commands;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using EventTopicNames = FTM.UI.Common.Constants.EventTopicNames;
using CommandNames = FTM.UI.Common.Constants.CommandNames;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    // ReSharper disable once InconsistentNaming
    public class PeopleButtonPanelPresenter : Microsoft.Practices.SmartClient.Library.Presenter<IPeopleButtonPanel>
    {
        /// <summary>
        /// Supplied by the constructor. The relationship and home-path methods also cast it to
        /// FTM.Data.DataManager to reach Kinship, so those paths need that concrete type behind the
        /// interface.
        /// </summary>
        private TaldaTor.Shared.Interfaces.IDataService _dataManager;
        /// <summary>
        /// Kept current by the two selection handlers below; the print and share methods read the
        /// root work item's State directly instead of this field.
        /// </summary>
        private IPerson _selectedPerson;
        /// <summary>
        /// Null after a plain person selection, or after a sub-selection whose family has no union.
        /// </summary>
        private IRelationship _relationship;

        /// <summary>
        /// The payload pairs a person with a bool. OnViewSet calls the matching handler on this
        /// class directly instead of raising this event.
        /// </summary>
        [EventPublication(EventTopicNames.PersonSelected)]
        public event EventHandler<FTM.Shared.EventArgs<Tuple<TaldaTor.Shared.Interfaces.IPerson, bool>>> PersonSelected;

        [EventPublication(EventTopicNames.Publish_PedigreeChart)]
        public event EventHandler<FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPerson>> Publish_PedigreeChart;

        [EventPublication(EventTopicNames.Publish_DescendantChart)]
        public event EventHandler<FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPerson>> Publish_DescendantChart;

        [EventPublication(EventTopicNames.Publish_FamilyGroupSheet)]
        public event EventHandler<FTM.Shared.EventArgs<TaldaTor.Shared.FamilyInfo>> Publish_FamilyGroupSheet;

        [EventPublication(EventTopicNames.Publish_FamilyViewReport)]
        public event EventHandler<FTM.Shared.EventArgs<Tuple<TaldaTor.Shared.Interfaces.IPerson, TaldaTor.Shared.Interfaces.IRelationship>>> Publish_FamilyViewReport;

        /// <summary>
        /// This topic is a literal string rather than a constant, so subscribers must use exactly
        /// the same text to receive it.
        /// </summary>
        [EventPublication("Publish_IndividualReportReport")]
        public event EventHandler<FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPerson>> Publish_IndividualReport;
        [EventPublication(EventTopicNames.Publish_OutlineDescendantReport)]
        public event EventHandler<FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPerson>> Publish_OutlineDescendantReport;
        [EventPublication(EventTopicNames.Publish_OutlineAncestorReport)]
        public event EventHandler<FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPerson>> Publish_OutlineAncestorReport;
        [EventPublication(EventTopicNames.Publish_PhotoAlbumReport)]
        public event EventHandler<FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPerson>> Publish_PhotoAlbumReport;
        [EventPublication(EventTopicNames.Publish_RelationshipReport)]
        public event EventHandler<FTM.Shared.EventArgs<TaldaTor.Shared.IKinship>> Publish_RelationshipReport;

        /// <summary>
        /// Every Share_ event except the pedigree chart carries the caller's send flag as the last
        /// tuple item.
        /// </summary>
        [EventPublication(EventTopicNames.Publish_Share_PedigreeChart)]
        public event EventHandler<FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPerson>> Publish_Share_PedigreeChart;

        [EventPublication(EventTopicNames.Publish_Share_FamilyGroupSheet)]
        public event EventHandler<FTM.Shared.EventArgs<Tuple<TaldaTor.Shared.FamilyInfo, Boolean>>> Publish_Share_FamilyGroupSheet;
        [EventPublication(EventTopicNames.Publish_Share_FamilyViewReport)]
        public event EventHandler<FTM.Shared.EventArgs<Tuple<TaldaTor.Shared.Interfaces.IPerson, TaldaTor.Shared.Interfaces.IRelationship, Boolean>>> Publish_Share_FamilyViewReport;
        [EventPublication(EventTopicNames.Publish_Share_IndividualReport)]
        public event EventHandler<FTM.Shared.EventArgs<Tuple<TaldaTor.Shared.Interfaces.IPerson, Boolean>>> Publish_Share_IndividualReport;
        [EventPublication(EventTopicNames.Publish_Share_OutlineDescendantReport)]
        public event EventHandler<FTM.Shared.EventArgs<Tuple<TaldaTor.Shared.Interfaces.IPerson, Boolean>>> Publish_Share_OutlineDescendantReport;
        [EventPublication(EventTopicNames.Publish_Share_OutlineAncestorReport)]
        public event EventHandler<FTM.Shared.EventArgs<Tuple<TaldaTor.Shared.Interfaces.IPerson, Boolean>>> Publish_Share_OutlineAncestorReport;
        [EventPublication(EventTopicNames.Publish_Share_PhotoAlbumReport)]
        public event EventHandler<FTM.Shared.EventArgs<Tuple<TaldaTor.Shared.Interfaces.IPerson, Boolean>>> Publish_Share_PhotoAlbumReport;
        [EventPublication(EventTopicNames.Publish_Share_RelationshipReport)]
        public event EventHandler<FTM.Shared.EventArgs<Tuple<TaldaTor.Shared.Interfaces.IPerson, TaldaTor.Shared.Interfaces.IPerson, Boolean>>> Publish_Share_RelationshipReport;

        [EventPublication(EventTopicNames.Publish_TimelineReport)]
        public event EventHandler<FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPerson>> Publish_TimelineReport;
        [EventPublication("Publish_ShareTimelineReport")]
        public event EventHandler<FTM.Shared.EventArgs<Tuple<TaldaTor.Shared.Interfaces.IPerson, Boolean>>> Publish_Share_TimelineReport;

        /// <summary>
        /// Starting with an empty delegate means the invocation list is never null, even with no
        /// subscribers.
        /// </summary>
        [EventPublication(EventTopicNames.GlobalRefresh)]
        public event EventHandler<EventArgs> GlobalRefresh = delegate { };

        /// <summary>
        /// ServiceDependency makes the composite UI container inject the registered IDataService
        /// when it builds the presenter.
        /// </summary>
        public PeopleButtonPanelPresenter([ServiceDependency] TaldaTor.Shared.Interfaces.IDataService dataManager)
        {
            _dataManager = dataManager;
        }

        protected override void OnViewSet()
        {
            // The base call runs first, so the view is fully attached before the initial selection
            // is applied.
            base.OnViewSet();

            // The cast throws if the State entry holds some other type; a missing entry yields
            // null and skips the initial selection.
            IPerson person = (IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
            if (null != person)
            {
                // Routes the person stored in State through the normal selection handler, so the
                // cached fields start in the same state a PersonSelected event would produce. The
                // false second item is ignored by the handler.
                this.OnPersonSelected(this, new FTM.Shared.EventArgs<Tuple<TaldaTor.Shared.Interfaces.IPerson, bool>>(Tuple.Create(_dataManager.People.Get(person.ID), false)));
            }
        }

        [EventSubscription(EventTopicNames.PersonSelected, ThreadOption.UserInterface)]
        public void OnPersonSelected(object sender, FTM.Shared.EventArgs<Tuple<TaldaTor.Shared.Interfaces.IPerson, bool>> e)
        {
            // Re-fetches by ID so the cache holds the data service's own instance. The
            // relationship is cleared because a plain person selection carries no union.
            _selectedPerson = _dataManager.People.Get(e.Data.Item1.ID);
            _relationship = null;
        }

        [EventSubscription(EventTopicNames.PersonSubSelected, ThreadOption.UserInterface)]
        public void OnPersonSubSelected(object sender, FTM.Shared.EventArgs<TaldaTor.Shared.FamilyInfo> e)
        {
            // FocusPerson must be set or this throws. The ID is cast to int before the lookup.
            int id = (int)e.Data.FocusPerson.ID;
            _selectedPerson = _dataManager.People.Get(id);
            if (e.Data.Union != null)
            {
                // The union ID goes through int into RelationshipID, the key type that
                // Relationships.Get takes.
                int relid = (int)e.Data.Union.ID;
                _relationship = _dataManager.Relationships.Get((RelationshipID)relid);
            }
            else
            {
                _relationship = null;
            }
        }

        #region Public Methods

        /// <summary>
        /// Deletes person
        /// </summary>
        internal void DeletePerson()
        {
            // Like most actions here, this does nothing at all when the work item is not active;
            // no error is raised.
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                // Uses this work item's own command collection, whereas the add-person commands go
                // through RootWorkItem.
                this.WorkItem.Commands[CommandNames.DeletePerson].Execute();
            }
        }

        /// <summary>
        /// role is a one-letter code compared case-sensitively, and it must not be null, because
        /// Equals is called on it. For example, "F" runs AddFather, while "f" or "X" falls through
        /// to AddUnreleatedPerson.
        /// </summary>
        internal void ShowAddPersonDialog(string role)
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                if (role.Equals("E"))
                {
                    this.WorkItem.RootWorkItem.Commands[CommandNames.AddSpouse].Execute();
                }
                else if (role.Equals("F"))
                {
                    this.WorkItem.RootWorkItem.Commands[CommandNames.AddFather].Execute();
                }
                else if (role.Equals("M"))
                {
                    this.WorkItem.RootWorkItem.Commands[CommandNames.AddMother].Execute();
                }
                else if (role.Equals("C"))
                {
                    this.WorkItem.RootWorkItem.Commands[CommandNames.AddChild].Execute();
                }
                else
                {
                    this.WorkItem.RootWorkItem.Commands[CommandNames.AddUnreleatedPerson].Execute();
                }
            }
        }

        internal void PrintPedigreeChart()
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                // person is null when nothing is selected; it is published as is, without a check.
                IPerson person = (IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
                Publish_PedigreeChart.Raise(this, new FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPerson>(person));
            }
        }

        internal void PrintDescendantChart()
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                IPerson selectedPerson = (IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
                Publish_DescendantChart.Raise(this, new FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPerson>(selectedPerson));
            }
        }

        internal void PrintFamilyGroupSheet()
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                // Family info lives under its own State key, separate from the selected person,
                // and may be null.
                TaldaTor.Shared.FamilyInfo familyInfo = (TaldaTor.Shared.FamilyInfo)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON_INFO];

                Publish_FamilyGroupSheet.Raise(this, new FTM.Shared.EventArgs<TaldaTor.Shared.FamilyInfo>((TaldaTor.Shared.FamilyInfo)familyInfo));
            }
        }

        internal void PrintFamilyViewReport()
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                IPerson selectedPerson = (IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
                // The relationship can be null; the person and the relationship are published
                // together as one tuple.
                IRelationship relationship = (IRelationship)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_RELATIONSHIP];
                Publish_FamilyViewReport.Raise(this, new FTM.Shared.EventArgs<Tuple<IPerson, IRelationship>>(Tuple.Create(selectedPerson, relationship)));
            }
        }

        internal void PrintIndividualReport()
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                IPerson selectedPerson = (IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
                Publish_IndividualReport.Raise(this, new FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPerson>(selectedPerson));
            }
        }

        internal void PrintOutlineDescendantReport()
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                IPerson selectedPerson = (IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
                Publish_OutlineDescendantReport.Raise(this, new FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPerson>(selectedPerson));
            }
        }

        internal void PrintOutlineAncestorReport()
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                IPerson selectedPerson = (IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
                Publish_OutlineAncestorReport.Raise(this, new FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPerson>(selectedPerson));
            }
        }

        internal void PrintPhotoAlbum()
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                IPerson selectedPerson = (IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
                Publish_PhotoAlbumReport.Raise(this, new FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPerson>(selectedPerson));
            }
        }

        internal void PrintRelationshipReport()
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                // The home person comes from the data service, not from State.
                PersonID homePersonID = _dataManager.HomePerson;
                IPerson selectedPerson = (IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
                // Kinship is computed only when at least one handler is attached; with no
                // subscriber the method does nothing.
                if (null != Publish_RelationshipReport)
                {
                    // Needs a non-null selected person and a DataManager behind the interface;
                    // either failure throws here, because there is no catch.
                    TaldaTor.Shared.IKinship kinship = ((FTM.Data.DataManager)_dataManager).Kinship.CalculateKinship(homePersonID, selectedPerson.ID);
                    Publish_RelationshipReport.Invoke(this, new FTM.Shared.EventArgs<TaldaTor.Shared.IKinship>(kinship));
                }
            }
        }

        #region Shares

        internal void SharePedigreeChart()
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                IPerson selectedPerson = (IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
                Publish_Share_PedigreeChart.Raise(this, new FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPerson>(selectedPerson));
            }
        }

        /// <summary>
        /// Returns true when person is the home person, or when the kinship from the home person to
        /// person counts as an ancestor link according to Kinship.IsAncestor. Any exception, such
        /// as a null person or a failed cast, yields false instead of propagating.
        /// </summary>
        internal bool IsPathToHomePerson(IPerson person)
        {
            try
            {
                PersonID homePersonID = _dataManager.HomePerson;
                // This short-circuit applies only when the home ID is valid; with an invalid home
                // ID the kinship path below decides.
                if (homePersonID.IsValid && homePersonID.Equals(person.ID)) return true;
                TaldaTor.Shared.IKinship kinship = ((FTM.Data.DataManager)_dataManager).Kinship.CalculateKinship(homePersonID, person.ID);
                return ((FTM.Data.DataManager)_dataManager).Kinship.IsAncestor(kinship);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Picks a child of the given union. It prefers the first child for whom IsPathToHomePerson
        /// is true, and otherwise takes the first child. Example: for children A, B and C where
        /// only B is on a home path, it returns B; if none is, it returns A. It returns null for a
        /// null union or a union with no children.
        /// </summary>
        private IPerson GetDefaultChild(IRelationship parents)
        {
            if (parents == null) return null;

            //by default return first child, and then return first child of (from all children) who has the value of either oneself or ancestor as home person. 
            IList<IChild> childrens = parents.GetChildren(true);
            // The fallback is chosen before the loop, so an empty list returns null without
            // calling IsPathToHomePerson.
            IPerson defaultChild = childrens.Count > 0 ? childrens[0].Person : null;
            foreach (IChild child in childrens)
            {
                if (IsPathToHomePerson(child.Person))
                {
                    defaultChild = child.Person;
                    break;
                }
            }
            return defaultChild;
        }

        /// <summary>
        /// When no family info is stored but a person is selected, the method builds one around
        /// that person before publishing.
        /// </summary>
        internal void ShareFamilyGroupSheet(bool send)
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                TaldaTor.Shared.FamilyInfo familyInfo = (TaldaTor.Shared.FamilyInfo)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON_INFO];
                IPerson selectedPerson = this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON] as TaldaTor.Shared.Interfaces.IPerson;
                // If both values are null, the null family info is still published.
                if (familyInfo == null && selectedPerson != null)
                {
                    familyInfo = new TaldaTor.Shared.FamilyInfo();
                    familyInfo.FocusPerson = selectedPerson;
                    // Union must be filled before Child, because the default child is derived from
                    // the union. Each slot is filled only if it is still null.
                    if (familyInfo.Union == null)
                    {
                        familyInfo.Union = familyInfo.FocusPerson.GetPreferredRelationship();
                    }
                    if (familyInfo.Child == null)
                    {
                        // When the person has no preferred relationship, GetDefaultChild receives
                        // null and the child stays null.
                        familyInfo.Child = GetDefaultChild(familyInfo.Union);
                    }
                    if (familyInfo.Parents == null)
                    {
                        familyInfo.Parents = familyInfo.FocusPerson.GetPreferredParents();
                    }
                }

                // send is forwarded unchanged to subscribers.
                Publish_Share_FamilyGroupSheet.Raise(this, new FTM.Shared.EventArgs<Tuple<TaldaTor.Shared.FamilyInfo, Boolean>>(Tuple.Create((TaldaTor.Shared.FamilyInfo)familyInfo, send)));
            }
        }

        internal void ShareFamilyViewReport(bool send)
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                IPerson selectedPerson = (IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
                IRelationship relationship = (IRelationship)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_RELATIONSHIP];
                Publish_Share_FamilyViewReport.Raise(this, new FTM.Shared.EventArgs<Tuple<TaldaTor.Shared.Interfaces.IPerson, TaldaTor.Shared.Interfaces.IRelationship, Boolean>>(Tuple.Create(selectedPerson, relationship, send)));
            }
        }

        internal void ShareIndividualReport(bool send)
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                IPerson selectedPerson = (IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
                Publish_Share_IndividualReport.Raise(this, new FTM.Shared.EventArgs<Tuple<IPerson, Boolean>>(Tuple.Create(selectedPerson, send)));
            }
        }

        internal void ShareOutlineDescendantReport(bool send)
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                IPerson selectedPerson = (IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
                Publish_Share_OutlineDescendantReport.Raise(this, new FTM.Shared.EventArgs<Tuple<IPerson, Boolean>>(Tuple.Create(selectedPerson, send)));
            }
        }

        internal void ShareOutlineAncestorReport(bool send)
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                IPerson selectedPerson = (IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
                Publish_Share_OutlineAncestorReport.Raise(this, new FTM.Shared.EventArgs<Tuple<IPerson, Boolean>>(Tuple.Create(selectedPerson, send)));
            }
        }

        internal void SharePhotoAlbum(bool send)
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                IPerson selectedPerson = (IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
                Publish_Share_PhotoAlbumReport.Raise(this, new FTM.Shared.EventArgs<Tuple<IPerson, Boolean>>(Tuple.Create(selectedPerson, send)));
            }
        }

        internal void ShareRelationshipReport(bool send)
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                // The home person is looked up by the data service's HomePerson ID and may come
                // back null.
                IPerson homePerson = _dataManager.People.Get(_dataManager.HomePerson);
                IPerson selectedPerson = (IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
                // As with printing, nothing is published unless a handler is attached.
                if (null != Publish_Share_RelationshipReport)
                {
                    if (selectedPerson != null)
                    {
                        // Swaps the State instance for the data service's current copy of the same
                        // person.
                        selectedPerson = _dataManager.People.Get(selectedPerson.ID);
                    }

                    // Each side falls back to the other. Example: with no home person and X
                    // selected, the published tuple is (X, X, send); if both are missing, it is
                    // (null, null, send).
                    if (homePerson == null) homePerson = selectedPerson;
                    if (selectedPerson == null) selectedPerson = homePerson;
                    Publish_Share_RelationshipReport.Invoke(this, new FTM.Shared.EventArgs<Tuple<IPerson, IPerson, Boolean>>(Tuple.Create(homePerson, selectedPerson, send)));
                }
            }
        }

        #endregion

        internal void FindPersonDialog()
        {
            if ((((WorkItemStatus.Active == this.WorkItem.Status) && (WorkItemStatus.Active == this.WorkItem.Status)) && (WorkItemStatus.Active == this.WorkItem.Status)))
            {
                // Runs the IndexOfIndividuals command from this work item's own command
                // collection.
                this.WorkItem.Commands[CommandNames.IndexOfIndividuals].Execute();
            }
        }


        [Microsoft.Practices.CompositeUI.EventBroker.EventSubscription(EventTopicNames.ProgramSettingsChanged, Microsoft.Practices.CompositeUI.EventBroker.ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, FTM.Shared.EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            // e.Data is a flags value. When the SetAsReadOnly bit is present, only the read-only
            // state is pushed and the method returns, so PreferencesChanged is skipped even if
            // other bits are set too.
            if ((e.Data & SettingsChanged.SetAsReadOnly) == SettingsChanged.SetAsReadOnly)
            {
                // The view receives the data service's current read-only state, not a value taken
                // from the event.
                View.PrivatizeControl(IsReadOnly());
                return;
            }
            View.PreferencesChanged(e.Data);
        }

        internal void UploadToFenbera()
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                // Like DeletePerson, this goes through this work item's command collection and
                // only while the work item is active.
                this.WorkItem.Commands[CommandNames.UploadToFenbera].Execute();
            }
        }

        /// <summary>
        /// Reports the data service's read-only flag directly.
        /// </summary>
        internal bool IsReadOnly()
        {
            return _dataManager.IsReadOnly;
        }

        #endregion

        /// <summary>
        /// Unlike the other print methods, this one has no work item status check and publishes
        /// whenever it is called.
        /// </summary>
        public void PrintTimelineReport()
        {
            IPerson selectedPerson = (IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
            Publish_TimelineReport.Raise(this, new FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPerson>(selectedPerson));
        }

        /// <summary>
        /// Publishes the selected person with the send flag, without a status check, on the
        /// Publish_ShareTimelineReport topic.
        /// </summary>
        public void ShareTimelineReport(bool send)
        {
            IPerson selectedPerson = (IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
            Publish_Share_TimelineReport.Raise(this, new FTM.Shared.EventArgs<Tuple<IPerson, Boolean>>(Tuple.Create(selectedPerson, send)));
        }

        #region Commands
        /// <summary>
        /// CommandHandler binds the ShowPrintOptions command to this method, so executing that
        /// command anywhere in the work item reaches it.
        /// </summary>
        [Microsoft.Practices.CompositeUI.Commands.CommandHandler(CommandNames.ShowPrintOptions)]
        public void ShowPrintOptions(object sender, EventArgs e)
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
            {
                this.View.ShowPrintOptions();
            }
        }

        #endregion

        #region UIElementsMethodsAndProperties

        public void ClearColors()
        {
            // Delegates the reset of person colors to the data service; this method has no status
            // check.
            _dataManager.ResetPersonsColor();
        }
        
        /// <summary>
        /// Reads State on every access, with no caching. When nothing is selected it returns null,
        /// and the color methods that dereference it then throw.
        /// </summary>
        private TaldaTor.Shared.Interfaces.IPerson SelectedPerson
        {
            get
            {
                return (TaldaTor.Shared.Interfaces.IPerson)this.WorkItem.RootWorkItem.State[FTM.Shared.SearchCriterion.SELECTED_PERSON];
            }
        }

        /// <summary>
        /// Fills all four out values from the data service, converting each stored value into the
        /// UI color types through ColorCodingUtil.
        /// </summary>
        public void GetSelectedPersonColors(
            out FTM.Shared.SingleColors personColor,
            out FTM.Shared.SingleColors ancestorsColor,
            out FTM.Shared.QuadColors ancestorsQuadColor,
            out FTM.Shared.SingleColors desendersColor)
        {
            // The ID is cast to int and then widened to long for the color lookups.
            long id = (int)this.SelectedPerson.ID;

            personColor = FTM.Shared.Controls.ColorCodingUtil.GetSingleColor(_dataManager.GetColorForPerson(id));
            ancestorsColor = FTM.Shared.Controls.ColorCodingUtil.GetSingleColor(_dataManager.GetColorForAncestors(id));
            // A null result from GetFourColorsForPerson becomes a null QuadColor?; otherwise tuple
            // items 1 to 4 go into the QuadColor constructor in order.
            var four = _dataManager.GetFourColorsForPerson(id);
            ancestorsQuadColor = FTM.Shared.Controls.ColorCodingUtil.GetQuadColorValue(four == null ? (QuadColor?)null : new QuadColor(four.Item1, four.Item2, four.Item3, four.Item4));
            desendersColor = FTM.Shared.Controls.ColorCodingUtil.GetSingleColor(_dataManager.GetColorForDescenders(id));
        }

        public bool IsAnyColorGroup()
        {
            // Returns false when no data service is present instead of throwing.
            if (_dataManager == null) return false;
            return _dataManager.IsAnyColorGroup();
        }

        public void SetCurrentPersonColor(FTM.Shared.SingleColors c)
        {
            // ColorCodingUtil returns a nullable value here, and that value is what the data
            // service stores for this person.
            _dataManager.SetColorForPerson((int)this.SelectedPerson.ID, FTM.Shared.Controls.ColorCodingUtil.GetSingleColorNullableValue(c));
        }

        public void SetAllDescendantsColor(FTM.Shared.SingleColors c)
        {
            IPerson person = this.SelectedPerson;
            _dataManager.GetDescendants(person);

            // Applies the converted color to the selected person's descendants through the data
            // service.
            _dataManager.ColorAllDescenders(person, FTM.Shared.Controls.ColorCodingUtil.GetSingleColorNullableValue(c));
        }

        public void SetAllAncestors1Color(FTM.Shared.SingleColors c)
        {
            // Applies one converted color to the selected person's ancestors.
            _dataManager.ColorAllAncestors(this.SelectedPerson, FTM.Shared.Controls.ColorCodingUtil.GetSingleColorNullableValue(c));
        }

        public void SetAllAncestors4Color(FTM.Shared.QuadColors color)
        {
            // GetQuadColorValue yields a nullable quad color. Null passes a null tuple to the data
            // service; otherwise the tuple is ordered FatherFather, FatherMother, MotherFather,
            // MotherMother. That order must match what GetSelectedPersonColors reads back as Item1
            // to Item4.
            var colors = FTM.Shared.Controls.ColorCodingUtil.GetQuadColorValue(color);
            _dataManager.SetAllAncestorsFourColors(this.SelectedPerson, colors == null ? null : Tuple.Create(colors.Value.FatherFather, colors.Value.FatherMother, colors.Value.MotherFather, colors.Value.MotherMother));
        }

        #endregion
    }
}
