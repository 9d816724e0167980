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
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;

namespace FTM.People
{
    /// <summary>
    /// Shows the People workspace (PeopleView: the family navigator and the person's facts, with
    /// the people button panel shown in its top workspace) in the main workspace when the People
    /// commands run, and adds the people the button panel asks for through the navigator's add
    /// actions.
    /// </summary>
    public class PeopleModuleController : WorkItemController
    {
        private PeopleView _view;

        private PeopleView ShowPeople()
        {
            bool created = _view == null;
            if (created)
                _view = WorkItem.Items.AddNew<PeopleView>();
            WorkItem.Activate();
            WorkItem.Workspaces["MainWorkspace"].Show(_view);
            if (created)
                ShowButtonPanel();
            return _view;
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
        }

        [CommandHandler(CommandNames.People_ViewFamily)]
        public void OnPeopleViewFamily(object sender, EventArgs e)
        {
            ShowPeople().ShowFamily();
        }

        [CommandHandler(CommandNames.People_ViewPerson)]
        [CommandHandler(CommandNames.People_ViewPerson_Facts)]
        public void OnPeopleViewPerson(object sender, EventArgs e)
        {
            ShowPeople().ShowPerson();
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
        /// the FamilySearch front end); then the first FamilySearch person the FamilySearch client
        /// finds becomes the match of the person the command carries, with its ordinance status.
        /// Without a sign-in nothing is matched.
        /// </summary>
        [CommandHandler(CommandNames.FamilySearchConnectPerson)]
        public void OnFamilySearchConnectPerson(object sender, EventArgs e)
        {
            var person = (e as EventArgs<IFamilySearchPerson>)?.Data;
            var signIn = WorkItem.Services.Get<FTM.Shared.Controls.ResearchService.IFamilySearchServices>();
            if (person == null || signIn == null || !(signIn.IsLoggedIn || signIn.Login()))
                return;
            var service = WorkItem.Services.Get<IFamilySearchService>();
            if (service == null)
                return;
            var match = service.FindPersonMatchesAsync(new FindPersonRequest(), CancellationToken.None).Result?.Data?.Persons?.FirstOrDefault();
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
            Navigator.AddFather();
        }

        [CommandHandler(CommandNames.AddMother)]
        public void OnAddMother(object sender, EventArgs e)
        {
            Navigator.AddMother();
        }

        [CommandHandler(CommandNames.AddSpouse)]
        public void OnAddSpouse(object sender, EventArgs e)
        {
            Navigator.AddSpouse();
        }

        [CommandHandler(CommandNames.AddChild)]
        public void OnAddChild(object sender, EventArgs e)
        {
            Navigator.AddChild();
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
