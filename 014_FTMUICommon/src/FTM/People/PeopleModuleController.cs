using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FTM.Data;
using FTM.Services.FamilySearch;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.UI.Common;
using FTM.UI.Common.Constants;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;

namespace FTM.People
{
    /// <summary>
    /// Shows the People workspace (PeopleView: the family navigator and the person's facts, with
    /// the people button panel shown in its top workspace) in the main workspace when the People
    /// commands run, and adds the people the button panel asks for through the navigator's add
    /// actions. The Person page hosts the person's notes editor, web links and tasks, and a fact
    /// double-clicked there opens the change-fact dialog; each person shown is handed to the
    /// navigation history, so Back returns to the person shown before.
    /// </summary>
    public class PeopleModuleController : WorkItemController
    {
        private PeopleView _view;
        private NotesEditor _notes;
        private WebLinksTabView _webLinks;
        private TaskTabView _tasks;
        private IPerson _shown;
        private IPerson _added;

        private PeopleView ShowPeople()
        {
            bool created = _view == null;
            if (created)
                _view = WorkItem.Items.AddNew<PeopleView>();
            WorkItem.Activate();
            WorkItem.Workspaces["MainWorkspace"].Show(_view);
            if (created)
            {
                ShowPersonViews();
                ShowButtonPanel();
            }
            return _view;
        }

        /// <summary>
        /// The Person page's notes editor (the person's general and research notes), web links
        /// and tasks, and the change-fact dialog for a fact double-clicked in its fact list.
        /// </summary>
        private void ShowPersonViews()
        {
            _view.FactEditRequested += (sender, e) => EditFact(e.Data);
            _notes = WorkItem.Items.AddNew<NotesEditor>();
            _notes.InitNotesEditor(NoteOwner.Person);
            _notes.Dock = DockStyle.Fill;
            WorkItem.Workspaces[PeopleView.NotesWorkspace].Show(_notes);
            _webLinks = WorkItem.Items.AddNew<WebLinksTabView>();
            _webLinks.Dock = DockStyle.Fill;
            WorkItem.Workspaces[PeopleView.WebLinksWorkspace].Show(_webLinks);
            _tasks = WorkItem.Items.AddNew<TaskTabView>();
            _tasks.Dock = DockStyle.Fill;
            WorkItem.Workspaces[PeopleView.TasksWorkspace].Show(_tasks);
            ShowPersonDetails(SelectedPerson);
        }

        private IPerson SelectedPerson
        {
            get { return WorkItem.RootWorkItem.State[SearchCriterion.SELECTED_PERSON] as IPerson; }
        }

        private void ShowPersonDetails(IPerson person)
        {
            if (person == null)
                return;
            _notes.DisplayNote(person);
            _webLinks.DisplayLinks(person as IWebLinkContainer);
            _tasks.DisplayTasks(person as ITaskContainer);
        }

        /// <summary>
        /// A person selected in the People workspace (or anywhere): the Person page's notes, web
        /// links and tasks follow, and the person is handed to the navigation history.
        /// </summary>
        [EventSubscription("PersonSelected", ThreadOption.UserInterface)]
        public void OnPersonSelected(object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            IPerson person = e.Data.Item1;
            if (_notes != null)
                ShowPersonDetails(person);
            RecordShown(person);
        }

        /// <summary>
        /// Hands the navigation history the person shown, as the Edit person command with that
        /// person, so Back and Forward show that person again.
        /// </summary>
        private void RecordShown(IPerson person)
        {
            if (person == null || (_shown != null && _shown.ID.Equals(person.ID)))
                return;
            _shown = person;
            WorkItem.Services.Get<NavigationManager>()?.Navigated(new NavigationCommand(WorkItem.Commands[CommandNames.EditPerson], person.ToString(), new EventArgs<IPerson>(person)));
        }

        /// <summary>The change-fact dialog (ChangeFactData) on the person's fact.</summary>
        private void EditFact(IFact fact)
        {
            var edit = WorkItem.WorkItems.AddNew<ControlledWorkItem<ChangeFactDataController>>();
            edit.Controller.SetFact(fact, _view.Person);
            edit.Run();
        }

        private void ShowButtonPanel()
        {
            var panel = WorkItem.SmartParts.AddNew<PeopleButtonPanel>();
            var workspace = WorkItem.Workspaces[PeopleView.ButtonPanelWorkspace];
            ((Control)workspace).Height = panel.Height;
            workspace.Show(panel);
        }

        [CommandHandler(CommandNames.People_View)]
        public void OnPeopleView(object sender, EventArgs e)
        {
            ShowPeople();
            RecordShown(SelectedPerson);
        }

        [CommandHandler(CommandNames.People_ViewFamily)]
        public void OnPeopleViewFamily(object sender, EventArgs e)
        {
            ShowPeople().ShowFamily();
            RecordShown(SelectedPerson);
        }

        [CommandHandler(CommandNames.People_ViewPerson)]
        [CommandHandler(CommandNames.People_ViewPerson_Facts)]
        public void OnPeopleViewPerson(object sender, EventArgs e)
        {
            ShowPeople().ShowPerson();
            RecordShown(SelectedPerson);
        }

        [EventPublication("PersonSelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<IPerson, bool>>> PersonSelected;

        /// <summary>
        /// Edit › Edit person, and a person double-clicked in a report or picked in a media item:
        /// the person the command carries (else the one selected) is selected, and the Person page
        /// lists their facts to edit.
        /// </summary>
        [CommandHandler(CommandNames.EditPerson)]
        public void OnEditPerson(object sender, EventArgs e)
        {
            PeopleView view = ShowPeople();
            if (e is EventArgs<IPerson> person && person.Data != null)
                PersonSelected?.Invoke(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(person.Data, false)));
            view.ShowPerson();
        }

        /// <summary>
        /// Edit › Edit relationship, and a relationship picked in a media item: the Family page on
        /// the relationship's first partner (when the command carries one), where the couple and
        /// their children are edited.
        /// </summary>
        [CommandHandler(CommandNames.EditRelationship)]
        public void OnEditRelationship(object sender, EventArgs e)
        {
            PeopleView view = ShowPeople();
            if (e is EventArgs<IRelationship> relationship && relationship.Data?.Primary != null)
                PersonSelected?.Invoke(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(relationship.Data.Primary, false)));
            view.ShowFamily();
        }

        /// <summary>The family navigator of the People workspace, which the add actions run in.</summary>
        private PeopleMiniNavViewPresenter Navigator
        {
            get
            {
                ShowPeople();
                return WorkItem.Items.FindByType<PeopleMiniNavViewPresenter>().Single();
            }
        }

        /// <summary>
        /// The LDS strip's FamilySearch menu, Match: the user signs in to FamilySearch first (through
        /// the FamilySearch front end); then the FamilySearch client searches for the person the
        /// command carries (name, sex, birth and death), when the client finds enough known of the
        /// person and their parents, spouse and children to search, and the first person found
        /// becomes the match, with its ordinance status. The client's own sign-in is answered from
        /// the front end's sign-in, and cancelled once that is refused. Without a sign-in, or with a
        /// failed search, nothing is matched.
        /// </summary>
        [CommandHandler(CommandNames.FamilySearchConnectPerson)]
        public void OnFamilySearchConnectPerson(object sender, EventArgs e)
        {
            var person = (e as EventArgs<IFamilySearchPerson>)?.Data;
            var signIn = WorkItem.Services.Get<FTM.Shared.Controls.ResearchService.IFamilySearchServices>();
            if (person == null || signIn == null || !(signIn.IsLoggedIn || signIn.Login()))
                return;
            var service = WorkItem.Services.Get<IFamilySearchService>();
            if (!(person is IPerson treePerson) || service == null)
                return;
            var translator = WebServiceProxies.Translator.Service;
            var fsPerson = translator.Translate<Fenbera.PersonModel.Person>(treePerson);
            var container = new Fenbera.PersonModel.Container();
            container.Persons.Add(fsPerson);
            void AddRelative(IPerson relative, Fenbera.PersonModel.FamilyRelationType type)
            {
                if (relative == null)
                    return;
                var other = translator.Translate<Fenbera.PersonModel.Person>(relative);
                container.Persons.Add(other);
                fsPerson.Family.Add(new Fenbera.PersonModel.FamilyRelation { Type = type, TargetGid = other.Gid });
            }
            AddRelative(treePerson.Father, Fenbera.PersonModel.FamilyRelationType.Father);
            AddRelative(treePerson.Mother, Fenbera.PersonModel.FamilyRelationType.Mother);
            AddRelative(treePerson.Spouse, Fenbera.PersonModel.FamilyRelationType.Spouse);
            foreach (var child in treePerson.GetChildren())
                AddRelative(child.Person, Fenbera.PersonModel.FamilyRelationType.Child);
            if (!service.IsSufficientDataForSearch(fsPerson, container))
                return;
            var request = new FindPersonRequest
            {
                GivenName = fsPerson.Names[0].Given,
                Surname = fsPerson.Names[0].Surname,
                Gender = fsPerson.Genders.FirstOrDefault(g => g != null)?.ValueString,
                BirthDate = treePerson.Birth?.Date?.ToString(),
                BirthPlace = treePerson.Birth?.Place?.ToString(),
                DeathDate = treePerson.Death?.Date?.ToString(),
                DeathPlace = treePerson.Death?.Place?.ToString()
            };
            EventHandler<EventArgs<LoginViewModel>> answer = (s, a) =>
            {
                var user = WebServiceProxies.FamilySearch.FamilySearchSecurity.GetCredentials()?.UserName;
                a.Data.Cancelled = a.Data.IsRetry || !signIn.IsLoggedIn || user == null;
                if (a.Data.Cancelled)
                    return;
                a.Data.Username = user.UserName;
                a.Data.Password = user.Password;
            };
            service.NeedCredentials += answer;
            FindPersonResponse found;
            try
            {
                found = service.FindPersonMatchesAsync(request, CancellationToken.None).Result;
            }
            catch (AggregateException)
            {
                found = null;
            }
            finally
            {
                service.NeedCredentials -= answer;
            }
            var match = found?.Data?.Persons?.FirstOrDefault();
            var id = match?.Identifiers?.FirstOrDefault(i => i.Type == Fenbera.PersonModel.IdentifierType.FamilySearchId)?.Value;
            if (!string.IsNullOrEmpty(id))
                person.Connect(id, (match as FsPerson)?.OrdinanceStatus);
        }

        /// <summary>The LDS strip's FamilySearch menu, Unmatch: the person's FamilySearch match is removed.</summary>
        [CommandHandler(CommandNames.FamilySearchDisconnectPerson)]
        public void OnFamilySearchDisconnectPerson(object sender, EventArgs e)
        {
            (e as EventArgs<IFamilySearchPerson>)?.Data?.Disconnect();
        }

        [CommandHandler(CommandNames.AddFather)]
        public void OnAddFather(object sender, EventArgs e)
        {
            CheckAdded(Navigator.AddFather);
        }

        [CommandHandler(CommandNames.AddMother)]
        public void OnAddMother(object sender, EventArgs e)
        {
            CheckAdded(Navigator.AddMother);
        }

        [CommandHandler(CommandNames.AddSpouse)]
        public void OnAddSpouse(object sender, EventArgs e)
        {
            CheckAdded(Navigator.AddSpouse);
        }

        [CommandHandler(CommandNames.AddChild)]
        public void OnAddChild(object sender, EventArgs e)
        {
            CheckAdded(Navigator.AddChild);
        }

        /// <summary>
        /// The button panel's Add unrelated person: the add-person dialog without a relative, the
        /// person made on their own and selected.
        /// </summary>
        [CommandHandler(CommandNames.AddUnreleatedPerson)]
        public void OnAddUnrelatedPerson(object sender, EventArgs e)
        {
            CheckAdded(Navigator.AddUnrelatedPerson);
        }

        [EventPublication(EventTopicNames.CheckForDuplicatePerson, PublicationScope.Global)]
        public event EventHandler<EventArgs<IPerson>> CheckForDuplicatePerson;

        [EventSubscription("PersonAdded", ThreadOption.UserInterface)]
        public void OnPersonAdded(object sender, EventArgs<IPerson> e)
        {
            _added = e.Data;
        }

        /// <summary>
        /// Runs an add; the person it added (PersonAdded) is handed to the duplicate check
        /// (FTMController.CheckDuplicatePerson) once the add's undo step is closed, as the check
        /// does not run while a command is recording.
        /// </summary>
        private void CheckAdded(Action add)
        {
            _added = null;
            add();
            if (_added != null)
                CheckForDuplicatePerson?.Invoke(this, new EventArgs<IPerson>(_added));
        }

        /// <summary>
        /// Merge duplicate facts (CommandNames.MergeDuplicateFacts): the facts of one type of the
        /// person or relationship owning the fact the command carries (else the fact selected),
        /// merged in MergeDuplicateFactsDialog.
        /// </summary>
        [CommandHandler(CommandNames.MergeDuplicateFacts)]
        public void OnMergeDuplicateFacts(object sender, EventArgs e)
        {
            IFact fact = (e as EventArgs<IFact>)?.Data ?? WorkItem.RootWorkItem.State["SelectedPersonFact"] as IFact;
            if (!((fact as IOwned)?.Owner is IFactContainer owner))
                return;
            using (var dialog = WorkItem.Items.AddNew<MergeDuplicateFactsDialog>())
            {
                dialog.SetFacts(owner, fact.Type);
                dialog.ShowDialog();
                WorkItem.Items.Remove(dialog);
            }
        }
        /// <summary>
        /// A person just added or renamed whom the user chose to merge with the existing person
        /// found the same (FTMController.CheckDuplicatePerson): merged into the existing one.
        /// </summary>
        [EventSubscription(EventTopicNames.MergeTwoPeople, ThreadOption.UserInterface)]
        public void OnMergeTwoPeople(object sender, EventArgs<Tuple<IPerson, IPerson>> e)
        {
            PeopleMerge.Merge(DataService, e.Data.Item2, e.Data.Item1);
            RefreshAll();
        }

        /// <summary>
        /// Edit › Find exact duplicate people: each pair the tree file finds the same (full name,
        /// sex, birth date) is offered in turn; Yes merges the later added into the earlier,
        /// No passes to the next pair, Cancel stops.
        /// </summary>
        [CommandHandler("FindExactDuplicatePeople")]
        public void OnFindExactDuplicatePeople(object sender, EventArgs e)
        {
            bool merged = false;
            foreach (var pair in PeopleMerge.FindExactDuplicates(DataService))
            {
                var answer = MessageBox.Show(string.Format(GlobalStrings.DuplicatePersonDefaultMessageFormat, pair.Item2.Name, pair.Item1.Name),
                    GlobalStrings.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (answer == DialogResult.Cancel)
                    break;
                if (answer != DialogResult.Yes)
                    continue;
                PeopleMerge.Merge(DataService, pair.Item1, pair.Item2);
                merged = true;
            }
            if (merged)
                RefreshAll();
        }

        /// <summary>
        /// Edit › Merge individuals: another person picked in the Find Individual dialog is merged
        /// into the selected person once the user agrees.
        /// </summary>
        [CommandHandler(CommandNames.MergeIndividuals)]
        public void OnMergeIndividuals(object sender, EventArgs e)
        {
            IPerson kept = DataService.People.Get(DataService.CurrentPerson);
            if (kept == null)
                return;
            var finder = WorkItem.WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>();
            finder.Controller.ExcludeList = new System.Collections.Generic.List<IPerson> { kept };
            finder.Controller.Title = GlobalStrings.CommandStringMergePeople;
            finder.Run();
            IPerson merged = finder.Controller.Person;
            if (merged == null)
                return;
            if (!((FTM.Data.DataManager)DataService).ValidateSelectedPerson(kept, merged))
            {
                MessageBox.Show(GlobalStrings.DuplicatePersonRelatedMessage, GlobalStrings.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (MessageBox.Show(string.Format(GlobalStrings.DuplicatePersonDefaultMessageFormat, merged.Name, kept.Name),
                    GlobalStrings.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            PeopleMerge.Merge(DataService, kept, merged);
            RefreshAll();
        }

        private IDataService DataService
        {
            get { return WorkItem.Services.Get<IDataService>(true); }
        }

        private void RefreshAll()
        {
            WorkItem.EventTopics["GlobalRefresh"].Fire(this, EventArgs.Empty, WorkItem, PublicationScope.Global);
        }
    }
}
