/*
 * Presenter for a compact family-navigation panel. It keeps one cached FamilyInfo (a focus person,
 * one of their unions, one child of that union and their parents) that the view draws, rebuilt
 * lazily from the root work item's shared state. Picking a relative, searching or adding a person
 * builds a FamilyInfo for the new focus and passes it to HandleSelectedPersonInfo, which fills any
 * gaps and caches it. MiniNavPersonSelected then re-bases the cache on the new focus, sets the
 * data service's current person and publishes the change globally. Subscriptions to selection and
 * refresh events keep the cache in step, but only while this work item is active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FTM.Data;
using static FTM.Data.BusinessRules;
using FTM.Data.Commands.Person;
using FTM.Shared;
using FTM.Shared.Controls;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Settings = FTM.Shared.Settings;

namespace FTM.UI.Common {
    /// <summary>
    /// Subscribers elsewhere feed the same FamilyInfo back through HandleSelectedPersonInfo, so
    /// most state changes pass through that method.
    /// </summary>
    public class PeopleMiniNavViewPresenter : Presenter<IPeopleMiniNavView> {

        private readonly IDataService _dataManager;
        /// <summary>
        /// Cache behind Family. Null means the next read of Family rebuilds it from root work item
        /// state.
        /// </summary>
        private FamilyInfo _familyInfo = null;

        /// <summary>
        /// The data service is injected by the CompositeUI builder through the ServiceDependency
        /// attribute.
        /// </summary>
        public PeopleMiniNavViewPresenter([ServiceDependency] IDataService dataManager) {
            _dataManager = dataManager;
        }

        #region Events Raised

        /// <summary>
        /// The bool in the tuple is false on every raise in this class.
        /// </summary>
        [EventPublication("PersonSelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<IPerson, bool>>> PersonSelected;

        [EventPublication("PersonAdded", PublicationScope.Global)]
        public event EventHandler<EventArgs<IPerson>> PersonAdded;

        [EventPublication("SelectedPersonInfo", PublicationScope.Global)]
        public event EventHandler<EventArgs<FamilyInfo>> SelectedPersonInfo;

        #endregion Events Raised

        #region Properties

        /// <summary>
        /// Lazily rebuilds and then tops up the cached family; the top-up steps run on every read,
        /// not only after a rebuild.
        /// </summary>
        public FamilyInfo Family {
            get {
                if (_familyInfo == null) {
                    // The stored info is reused only when its focus person matches the selected
                    // person in root state. Otherwise a new info is started for that person.
                    _familyInfo = (FamilyInfo)WorkItem.RootWorkItem.State["SelectedPersonInfo"];
                    IPerson personSelected = (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
                    if (personSelected == null) {
                        // With no selected person in root state, the focus falls back to the home
                        // person.
                        personSelected = this._dataManager.People.Get(this._dataManager.HomePerson);
                    }
                    if (_familyInfo == null || _familyInfo.FocusPerson == null || _familyInfo.FocusPerson.ID != personSelected.ID) {
                        this._familyInfo = new FamilyInfo { FocusPerson = personSelected };
                    }
                }
                // A focus with no preferred relationship still gets a union: the first one from
                // GetRelationships(false). If they have none, Union stays null and so does Child.
                if (this._familyInfo.Union == null) {
                    // When the info came from root state, this writes into that shared object, so
                    // other readers of "SelectedPersonInfo" see the filled parts too.
                    this._familyInfo.Union
                        = this._familyInfo.FocusPerson.GetPreferredRelationship()
                          ?? this._familyInfo.FocusPerson.GetRelationships(false).FirstOrDefault();
                }
                if (this._familyInfo.Child == null) {
                    this._familyInfo.Child = GetDefaultChild(this._familyInfo.Union);
                }
                if (this._familyInfo.Parents == null) {
                    this._familyInfo.Parents = this._familyInfo.FocusPerson.GetPreferredParents();
                }
                return this._familyInfo;
            }
        }

        public List<IPerson> PersonMru {
            get {
                // The as-cast yields null when the state entry is missing or holds another type.
                return WorkItem.RootWorkItem.State["PersonMru"] as List<IPerson>;
            }
        }

        #endregion Properties

        #region Event Handlers

        /// <summary>
        /// Dropping the cache makes Family re-read root state, so the panel shows whatever
        /// selection other parts made while it was inactive.
        /// </summary>
        private void WorkItem_Activated(object sender, EventArgs e) {
            this._familyInfo = null;
            this.View.Update(Family);
        }

        #region ICommand sink

        public void FindPersonDialog() {
            // The active work item is captured before the dialog's work item is created and run,
            // and activated again after Run returns.
            var parentWorkItem = this.WorkItem.Services.Get<IWorkItemActivationService>() as WorkItemActivationService;
            var activeWorkItem = parentWorkItem.ActiveWorkItem;
            var personControllerWorkItem = this.WorkItem.WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>();
            personControllerWorkItem.Controller.Person = this.Family.FocusPerson;
            personControllerWorkItem.Run();
            activeWorkItem.Activate();
            // Selection moves only when the dialog yields a person other than the current focus;
            // cancelling or re-choosing the focus changes nothing.
            if (personControllerWorkItem.Controller.Person != null
                && Family.FocusPerson.ID != personControllerWorkItem.Controller.Person.ID) {
                MiniNavPersonSelected(personControllerWorkItem.Controller.Person);
            }
        }

        internal void EditPerson()
        {
            // Re-selecting the focus first makes it the data service's current person (when
            // PersonSelected has subscribers) before the EditPerson command runs.
            this.MiniNavPersonSelected(this.Family.FocusPerson);
            this.WorkItem.Commands["EditPerson"].Execute();
        }

        internal bool IsReadOnly()
        {
            return this._dataManager.IsReadOnly;
        }

        #endregion ICommand sink

        #endregion Event Handlers

        #region Event Managers

        /// <summary>
        /// Reads _familyInfo directly, so the cache must be filled; the callers in this class read
        /// Family beforehand. Example: focus A shown with union A–B; selecting B keeps union A–B,
        /// so the panel still shows that couple. Selecting C, who is in neither slot, leaves Union
        /// null, and the Family getter picks C's preferred relationship.
        /// </summary>
        internal void MiniNavPersonSelected(IPerson person) {
            // must call this before setting new familyinfo
            var oldUnion = this._familyInfo.Union;

            // Of any info a caller just passed to HandleSelectedPersonInfo, only its union
            // survives, and only when the new focus is one of its partners. Child and Parents are
            // recomputed by the Family getter.
            this._familyInfo = new FamilyInfo { FocusPerson = person };
            if (oldUnion != null) {
                if ((oldUnion.Primary != null && oldUnion.Primary.ID == person.ID)
                    || (oldUnion.Secondary != null && oldUnion.Secondary.ID == person.ID)) {

                    this._familyInfo.Union = oldUnion;

                    // Reading Family here fills the missing parts before the info is stored in
                    // root state for other views.
                    WorkItem.RootWorkItem.State["SelectedPersonInfo"] = Family;
                }
            }

            // With no subscribers, the current person is not set and neither event is raised, but
            // the view is still updated below.
            if (PersonSelected != null) {

                _dataManager.SetCurrentPerson(person.ID);

                EventExtensions.Raise(PersonSelected, this, new EventArgs<Tuple<IPerson, bool>>(new Tuple<IPerson, bool>(person, false)));
                EventExtensions.Raise(SelectedPersonInfo, this, new EventArgs<FamilyInfo>(Family));
            }

            this.View.Update(this.Family);
        }

        /// <summary>
        /// Republishes the unchanged focus so subscribers can react again, without touching the
        /// cache.
        /// </summary>
        internal void SelectedPersonReselected() {
            EventExtensions.Raise(this.PersonSelected, this, new EventArgs<Tuple<IPerson, bool>>(new Tuple<IPerson, bool>(this.Family.FocusPerson, false)));
        }

        /// <summary>
        /// The old focus becomes the child shown under the mother.
        /// </summary>
        internal void SelectMother(IPerson person) {
            FamilyInfo personFamilyInfo = new FamilyInfo();

            personFamilyInfo.Child = this.Family.FocusPerson;
            personFamilyInfo.FocusPerson = person;

            // When the mother is the Secondary of the focus's preferred parents, that couple is
            // reused. Otherwise the union is the first of the child's parent relationships that
            // contains her, or null.
            if (this.Family.Parents != null && person.Equals(this.Family.Parents.Secondary))
            {
                // Scenario Focus = Child, Press on mother
                personFamilyInfo.Union = this.Family.Parents;
            }

            else
            {
                personFamilyInfo.Union = GetParents(personFamilyInfo.Child, person);
            }

            personFamilyInfo.Parents = person.GetPreferredParents();

            this.HandleSelectedPersonInfo(this, new EventArgs<FamilyInfo>(personFamilyInfo));
            this.MiniNavPersonSelected(person);
        }

        /// <summary>
        /// Scans the child's parent relationships in order and returns the first in which the
        /// parent holds either slot, compared with Equals. Returns null when none match.
        /// </summary>
        private IRelationship GetParents(IPerson child, IPerson parent)
        {
            foreach (var relationship in child.GetParents())
            {
                if (parent.Equals(relationship.Primary) || parent.Equals(relationship.Secondary))
                {
                    return relationship;
                }
            }
            return null;
        }

        private bool IsInRelationship(IPerson p, IRelationship r)
        {
            // A null relationship contains nobody.
            if (r == null) { return false; }
            return p.Equals(r.Primary) || p.Equals(r.Secondary);
        }

        internal void SelectFather(IPerson person) {

            FamilyInfo personFamilyInfo = new FamilyInfo();

            personFamilyInfo.Child = this.Family.FocusPerson;
            personFamilyInfo.FocusPerson = person;

            // Mirrors SelectMother, but matches the father against the Primary slot.
            if (this.Family.Parents != null && person.Equals(this.Family.Parents.Primary))
            {
                // Scenario Focus = Child, Press on father
                personFamilyInfo.Union = this.Family.Parents;
            }
            else
            {
                personFamilyInfo.Union = GetParents(personFamilyInfo.Child, person);
            }

            personFamilyInfo.Parents = person.GetPreferredParents();
            this.HandleSelectedPersonInfo(this, new EventArgs<FamilyInfo>(personFamilyInfo));
            this.MiniNavPersonSelected(person);
        }

        /// <summary>
        /// Needs Family.Union to be set, since both branches read its partners.
        /// </summary>
        internal void SelectSpouse(IPerson spouse) {

            FamilyInfo personFamilyInfo = new FamilyInfo();

            personFamilyInfo.FocusPerson = spouse;
            // Clicking a partner of the union already shown keeps that union and its shown child.
            if (spouse.Equals(this.Family.Union.Primary) || spouse.Equals(this.Family.Union.Secondary)) {
                personFamilyInfo.Union = this.Family.Union;
                personFamilyInfo.Child = this.Family.Child;
            } else {
                // The pair is ordered so the focus keeps the slot it held in the current union. If
                // the focus is Primary, the lookup gets (focus, spouse); if Secondary, it gets
                // (spouse, focus).
                var loc = this.Family.FocusPerson.Equals(this.Family.Union.Primary) ? this.Family.FocusPerson : spouse;
                var rem = this.Family.FocusPerson.Equals(this.Family.Union.Secondary) ? this.Family.FocusPerson : spouse;
                // The union is looked up from the two IDs; the child is then picked by the
                // default-child rule from that union.
                personFamilyInfo.Union = this._dataManager.Relationships.Get(ID.Get(loc), ID.Get(rem));
                personFamilyInfo.Child = GetDefaultChild(personFamilyInfo.Union);
            }

            personFamilyInfo.Parents = spouse.GetPreferredParents();
            this.HandleSelectedPersonInfo(this, new EventArgs<FamilyInfo>(personFamilyInfo));
            this.MiniNavPersonSelected(spouse);
        }

        internal void SelectChild(IPerson person) {

            FamilyInfo personFamilyInfo = new FamilyInfo();

            personFamilyInfo.FocusPerson = person;
            // For the child already shown, the current union is their parent couple. Otherwise the
            // child's parent relationship containing the current focus is searched, which may be
            // null.
            if (person.Equals(this.Family.Child))
            {
                personFamilyInfo.Parents = this.Family.Union;
            }
            else
            {
                personFamilyInfo.Parents = GetParents(person, this.Family.FocusPerson);
            }
            // The child's own preferred relationship becomes the union for the new view.
            personFamilyInfo.Union = person.GetPreferredRelationship();
            this.HandleSelectedPersonInfo(this, new EventArgs<FamilyInfo>(personFamilyInfo));
            this.MiniNavPersonSelected(person);
        }

        /// <summary>
        /// The first child returned by GetChildren(true) is picked, unless a child is the home
        /// person or lies on the home person's fenbera. In that case the first such child is
        /// picked instead, so the panel tends to follow the line toward the home person. With no
        /// union or no children it returns null.
        /// </summary>
        private IPerson GetDefaultChild(IRelationship parents) {
            if (parents == null) {
                return null;
            }
            // Default to first child
            var personsChildren = parents.GetChildren(true);
            // An empty child list yields null. Otherwise the first child is the fallback when none
            // lead toward the home person.
            var personChild = personsChildren.Count > 0 ? personsChildren[0].Person : null;
            foreach (var child in personsChildren) {
                if (this.IsPathToHomePerson(child.Person)) {
                    personChild = child.Person;
                    break;
                }
            }
            return personChild;

        }

        internal void AddMother() {

            if (this.Family.Parents != null && this.Family.Parents.Secondary != null) {

                this.Family.Parents = null;
            }

            var person = this.Family.FocusPerson;

            // Returns data only for a brand-new person. If the user picked an existing person
            // instead, PromptCreatePerson has already attached and selected them and returns null.
            var personData = PromptCreatePerson("M", this.Family);

            if (personData != null) {

                // Creating the person, attaching them and updating the selection all happen inside
                // the command object's scope, which ends when the block is disposed.
                using (new CommandCreateParent(personData)) {

                    var newPerson = this._dataManager.People.Create(personData);

                    // AttachParent returns the family with the new parent attached. ShiftLeft with
                    // the maternal branch gives the info passed on to the panel.
                    var loFamilyInfo = Relationships.AttachParent(this.Family, "M", newPerson, this._dataManager);

                    // Applies the same color-coding code as AddFather.
                    _dataManager?.AddPersonColorCoding(newPerson, loFamilyInfo, "P");
                    HandleSelectedPersonInfo(this, new EventArgs<FamilyInfo>(loFamilyInfo.ShiftLeft(FamilyInfo.Branch.MATERNAL)));
                    MiniNavPersonSelected(newPerson);

                    // PersonAdded is raised only after the panel has moved to the new person.
                    EventExtensions.Raise(PersonAdded, this, new EventArgs<IPerson>(newPerson));
                    this.MiniNavPersonSelected(newPerson);
                }

            }
        }

        internal void AddFather() {

            if (this.Family.Parents != null && this.Family.Parents.Primary != null) {

                this.Family.Parents = null;

            }


            var person = this.Family.FocusPerson;



            var personData = PromptCreatePerson("F", this.Family);

            if (personData != null) {

                using (new CommandCreateParent(personData)) {

                    var newPerson = this._dataManager.People.Create(personData);


                    // Same flow as AddMother, with the paternal branch and the "F" role.
                    var loFamilyInfo = Relationships.AttachParent(this.Family, "F", newPerson, this._dataManager);

                    _dataManager?.AddPersonColorCoding(newPerson, loFamilyInfo, "P");
                    HandleSelectedPersonInfo(this, new EventArgs<FamilyInfo>(loFamilyInfo.ShiftLeft(FamilyInfo.Branch.PATERNAL)));
                    MiniNavPersonSelected(newPerson);

                    EventExtensions.Raise(PersonAdded, this, new EventArgs<IPerson>(newPerson));
                    this.MiniNavPersonSelected(newPerson);
                }

            }
        }

        internal void AddSpouse()
        {
            // The spouse role is genderized from the reverse of the focus person's sex.
            // PromptCreatePerson re-genderizes only a role that is still exactly "E".
            string sRole = KinshipRole.Genderize("E", this.Family.FocusPerson.Sex.Reverse());
            var person = this.Family.FocusPerson;

            var personData = PromptCreatePerson(sRole, this.Family);

            if (personData != null)
            {
                using (new CommandCreateSpouse(personData))
                {

                    var newPerson = this._dataManager.People.Create(personData);

                    var loFamilyInfo = Relationships.AttachSpouse(this.Family, newPerson, sRole, this._dataManager);

                    _dataManager?.AddPersonColorCoding(newPerson, loFamilyInfo, "E");
                    // SwapSpouse turns the attached family into the info passed on for the new
                    // spouse.
                    HandleSelectedPersonInfo(this, new EventArgs<FamilyInfo>(loFamilyInfo.SwapSpouse()));
                    MiniNavPersonSelected(newPerson);

                    EventExtensions.Raise(PersonAdded, this, new EventArgs<IPerson>(newPerson));
                    this.MiniNavPersonSelected(newPerson);
                }

            }
        }

        internal void AddChild()
        {

            var person = this.Family.FocusPerson;

            var personData = PromptCreatePerson("C", this.Family);

            if (personData != null)
            {

                using (new CommandCreateChild(personData))
                {

                    var newPerson = this._dataManager.People.Create(personData);

                    // AttachChild's result goes to HandleSelectedPersonInfo as is, with no shift
                    // or swap.
                    var loFamilyInfo = Relationships.AttachChild(this.Family, newPerson, this._dataManager);

                    _dataManager?.AddPersonColorCoding(newPerson, loFamilyInfo, "C");
                    HandleSelectedPersonInfo(this, new EventArgs<FamilyInfo>(loFamilyInfo));
                    MiniNavPersonSelected(newPerson);

                    EventExtensions.Raise(PersonAdded, this, new EventArgs<IPerson>(newPerson));
                }
            }
        }

        /// <summary>
        /// Adds a person related to nobody: the add-person dialog without a role (it offers no
        /// existing person to attach), the person made in one undo step and selected.
        /// </summary>
        internal void AddUnrelatedPerson()
        {
            var personData = PromptCreatePerson("", this.Family);

            if (personData != null)
            {
                using (new CommandCreatePerson(personData))
                {
                    var newPerson = this._dataManager.People.Create(personData);

                    MiniNavPersonSelected(newPerson);

                    EventExtensions.Raise(PersonAdded, this, new EventArgs<IPerson>(newPerson));
                }
            }
        }

        /// <summary>
        /// Shows the add-person dialog for a role relative to family's focus. It returns the
        /// entered PersonData only when the user confirms without picking an existing person.
        /// Confirming with an existing person attaches them here, if CanAttachPerson allows it, and
        /// returns null. Cancel also returns null.
        /// </summary>
        internal PersonData PromptCreatePerson(string role, FamilyInfo family)
        {
            if (role == "E") {
                role = KinshipRole.Genderize(role, family.FocusPerson.Sex.Reverse());
            }
            using (AddPersonDialog addPerson = new AddPersonDialog(WorkItem))
            {

                // The surname list loads on a background task, or is an empty list when the
                // fast-name-fields setting is off. The task is handed to the dialog unfinished.
                var getSurnames = Task.Factory.StartNew(() => Settings.Default.DisplayFastFieldsForNames ? this._dataManager.GetSurnames() : new List<string>());
                addPerson.Initialize(getSurnames, role, family.FocusPerson, family.SuggestSurname(role));

                if (addPerson.ShowDialog() == DialogResult.OK)
                {
                    if (addPerson.AttachPerson != null)
                    {
                        if (Utils.CanAttachPerson(role, this._dataManager as IKinshipManager, family.FocusPerson, addPerson.AttachPerson, true))
                        {
                            using (new Data.Commands.Relationship.CommandAttachPerson(role))
                            {
                                FamilyInfo loFamilyInfo = null;

                                // Roles not listed, such as the empty role from
                                // AddUnrelatedPerson, attach nothing here; only the color check
                                // below runs.
                                switch (role)
                                {
                                    case "M":

                                        loFamilyInfo = Relationships.AttachParent(family, role, addPerson.AttachPerson, this._dataManager);
                                        HandleSelectedPersonInfo(this, new EventArgs<FamilyInfo>(loFamilyInfo.ShiftLeft(FamilyInfo.Branch.MATERNAL)));
                                        MiniNavPersonSelected(addPerson.AttachPerson);

                                        break;

                                    case "F":

                                        loFamilyInfo = Relationships.AttachParent(family, role, addPerson.AttachPerson, this._dataManager);
                                        HandleSelectedPersonInfo(this, new EventArgs<FamilyInfo>(loFamilyInfo.ShiftLeft(FamilyInfo.Branch.PATERNAL)));
                                        MiniNavPersonSelected(addPerson.AttachPerson);

                                        break;

                                    case "H":
                                    case "W":
                                    case "E":

                                        loFamilyInfo = Relationships.AttachSpouse(family, addPerson.AttachPerson, role, this._dataManager);
                                        HandleSelectedPersonInfo(this, new EventArgs<FamilyInfo>(loFamilyInfo.SwapSpouse()));
                                        MiniNavPersonSelected(addPerson.AttachPerson);

                                        break;

                                    case "C":

                                        loFamilyInfo = Relationships.AttachChild(family, addPerson.AttachPerson, this._dataManager);
                                        HandleSelectedPersonInfo(this, new EventArgs<FamilyInfo>(loFamilyInfo));
                                        MiniNavPersonSelected(addPerson.AttachPerson);

                                        break;
                                }

                                // Check the color coding of affected persons: Parent(s) and attached person
                                List<IPerson> lPersonsToFix = new List<IPerson>();
                                // These are the parents of the family passed in, not of the info
                                // the selection was just moved to.
                                if (family?.Parents?.Primary != null) { lPersonsToFix.Add(family.Parents.Primary); }
                                if (family?.Parents?.Secondary != null) { lPersonsToFix.Add(family.Parents.Secondary); }
                                lPersonsToFix.Add(addPerson.AttachPerson);
                                _dataManager?.CheckPersonsColorCoding(lPersonsToFix);
                            }
                        }
                    }
                    else
                    {
                        // A new person is returned to the caller, which creates and attaches it
                        // itself.
                        return (addPerson.PersonData);
                    }
                }
            }

            return null;
        }

        #region Event Subscriptions

        [EventSubscription("PersonSelected", ThreadOption.UserInterface)]
        public void HandlePersonSelected(object sender, EventArgs<Tuple<IPerson, bool>> e) {
            // Ignores events while inactive; WorkItem_Activated rebuilds from root state instead.
            // It also ignores its own raises from MiniNavPersonSelected, whose cache is already
            // current.
            if (WorkItem.Status != WorkItemStatus.Active) { return; }
            if (sender == this) { return; }

            this._familyInfo = null;
            FamilyInfo personFamilyInfo = new FamilyInfo();
            personFamilyInfo.FocusPerson = e.Data.Item1;
            // Only the preferred relationship is taken here. If it is null, the Family getter
            // falls back to the first relationship and then picks the default child.
            personFamilyInfo.Union = e.Data.Item1.GetPreferredRelationship();
            personFamilyInfo.Child = GetDefaultChild(personFamilyInfo.Union);
            personFamilyInfo.Parents = e.Data.Item1.GetPreferredParents();
            this._familyInfo = personFamilyInfo;
            this.View.Update(this.Family);
        }

        [EventSubscription("SelectedPersonInfo", ThreadOption.UserInterface)]
        [EventSubscription("PersonSubSelected", ThreadOption.UserInterface)]
        [EventSubscription("SubSelectedPersonInfo", ThreadOption.UserInterface)]
        public void HandleSelectedPersonInfo(object sender, EventArgs<FamilyInfo> e) {
            if (WorkItem.Status != WorkItemStatus.Active) { return; }
            if (sender == this && ReferenceEquals(e.Data, this._familyInfo)) { return; }

            var person = e.Data;
            // Gaps are filled on the object Clone returns, and that object is cached.
            FamilyInfo finalPerson = (FamilyInfo)person.Clone();

            if (finalPerson.Union == null && finalPerson.FocusPerson != null) {

                finalPerson.Union = finalPerson.FocusPerson.GetPreferredRelationship();
            }

            if (finalPerson.Child == null) {

                finalPerson.Child = this.GetDefaultChild(finalPerson.Union);
            }

            if (finalPerson.Parents == null && finalPerson.FocusPerson != null) {

                finalPerson.Parents = finalPerson.FocusPerson.GetPreferredParents();
            }

            this._familyInfo = finalPerson;
            this.View.Update(this.Family);
        }

        [EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
        public void OnGlobalRefresh(object sender, EventArgs e) {

            // The cache is always dropped; while inactive it is rebuilt on the next Family read or
            // on activation.
            this._familyInfo = null;
            if (this.WorkItem.Status == WorkItemStatus.Active) {
                this.View.Update(this.Family);
            }
        }

        [EventSubscription("PersonNameChanged", ThreadOption.UserInterface)]
        public void OnPersonNameChanged(object sender, EventArgs eventArgs) {

            if (this.Family.FocusPerson != null) {

                // Reloads the focus person by ID so the view shows the changed name. Union, Child
                // and Parents keep the objects they held. Reading Family first ensures _familyInfo
                // is filled before it is written.
                this._familyInfo.FocusPerson = this._dataManager.People.Get(this.Family.FocusPerson.ID);
            }

            if (this.WorkItem.Status == WorkItemStatus.Active) {

                this.View.Update(this.Family);
            }
        }

        [EventSubscription("FactChanged", ThreadOption.UserInterface)]
        public void OnPersonFactChanged(object sender, EventArgs<IFact> e) {

            if (this.Family.FocusPerson != null) {

                // Same reload as for a name change, triggered by a changed fact.
                this._familyInfo.FocusPerson = this._dataManager.People.Get(this.Family.FocusPerson.ID);
            }

            if (this.WorkItem.Status == WorkItemStatus.Active) {

                this.View.Update(this.Family);
            }
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e) {

            // Settings changes reach the view even while the work item is inactive.
            this.View.PreferencesChanged(e.Data);
        }
        #endregion

        #endregion Event Managers

        #region Helpers

        internal bool IsPathToHomePerson(IPerson person)
        {
            try
            {
                var homePersonId = this._dataManager.HomePerson;

                // The home person counts as on the path only when their ID is valid.
                if (homePersonId.IsValid && homePersonId.Equals(person.ID))
                {
                    return true;
                }

                // Otherwise the kinship from the home person to this person is calculated, and the
                // result is whether it counts as an ancestor relation. Any exception, including a
                // data service that is not a DataManager, yields false.
                IKinship kinship = (this._dataManager as DataManager).Kinship.CalculateKinship(homePersonId, person.ID);
                return (this._dataManager as DataManager).Kinship.IsAncestor(kinship);
            }
            catch
            {
                return false;
            }
        }

        internal bool CheckIfHomePerson(IPerson personSelected)
        {
            // Compares the person's ID with the data service's home person ID.
            return personSelected.ID == this._dataManager.HomePerson;
        }

        #endregion Helpers

        #region Initializer

        public override void OnBuiltUp(string id)
        {
            // Paired with the removal in OnTearingDown, so the torn-down presenter no longer
            // handles activations.
            WorkItem.Activated += new EventHandler(WorkItem_Activated);
        }

        public override void OnTearingDown()
        {
            WorkItem.Activated -= new EventHandler(WorkItem_Activated);
        }
        #endregion
    }
}
