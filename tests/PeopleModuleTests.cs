using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using FTM.Data;
using FTM.People;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.ModalDialogs;

namespace FTM.Tests
{
    /// <summary>
    /// The People module (FTM.People in FTM.UI.Common) as the module catalog loads it: the People
    /// commands show the People workspace in the shell's main workspace.
    /// </summary>
    public class PeopleModuleTests : TreeFileTestBase
    {
        public PeopleModuleTests() : base("PeopleModule") { }

        private WorkItem _root;
        private DeckWorkspace _main;

        /// <summary>
        /// A shell's root work item with the tree open, the main workspace, and the module loaded
        /// from the catalog's line for FTM.UI.Common.
        /// </summary>
        private void LoadModule(DataManager dm, IPerson selected, params string[] myCommands)
        {
            _root = ShellRoot(myCommands);
            _root.Services.Add<IDataService>(dm);
            _root.Services.AddNew<Microsoft.Practices.SmartClient.Library.WorkItemActivationService, IWorkItemActivationService>();
            _main = new DeckWorkspace();
            _root.Workspaces.Add(_main, "MainWorkspace");
            _root.State[SearchCriterion.SELECTED_PERSON] = selected;
            string catalog = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProfileCatalog.xml"));
            string file = XDocument.Parse(catalog).Descendants("ModuleInfo").Select(e => (string)e.Attribute("AssemblyFile"))
                .Single(f => f == "FTM.UI.Common.dll");
            new ModuleLoaderService().Load(_root, new ModuleInfo(file));
        }

        private static IPerson Add(DataManager dm, string name, Sex sex) =>
            dm.People.Create(new PersonData { Name = new PersonName(name), Sex = sex });

        /// <summary>
        /// Runs People_View; returns the People view and what stopped the build: the people button
        /// panel holds a WPF popup, which Mono can't load, so under Mono the workspace is shown
        /// without it.
        /// </summary>
        private PeopleView ShowPeople(out Exception stop)
        {
            stop = Record.Exception(() => _root.Commands["People_View"].Execute());
            return Assert.IsType<PeopleView>(_main.ActiveSmartPart);
        }

        private static void AssertButtonPanelStop(Exception stop)
        {
            Assert.IsType<TypeLoadException>(stop.GetBaseException());
            Assert.Contains("ColorCodingPopup", stop.GetBaseException().Message);
        }

        // People_View (run by the Plan, Media, Places and Connect workspaces) shows the People
        // workspace in the main workspace, its family navigator on the selected person.
        [Fact]
        public void PeopleViewShowsTheWorkspaceOnTheSelectedPerson()
        {
            var dm = Open(true);
            IPerson ann = Add(dm, "Ann /Lee/", Sex.Female);
            LoadModule(dm, ann, "People_View");

            PeopleView view = ShowPeople(out Exception stop);

            AssertButtonPanelStop(stop);
            var navigator = Flatten(view).OfType<PeopleMiniNavView>().Single();
            var focus = navigator.Controls.OfType<MiniNavSplitButton>().Single(n => n.Selected);
            Assert.Equal(ann.ID, ((IPerson)focus.Tag).ID);
            _root.Dispose();
        }

        // People_ViewPerson with a fact, as the Media workspace goes to a linked person: the Person
        // page lists the person the next PersonSelected names, with the fact selected.
        [Fact]
        public void ViewPersonListsThePersonsFactsWithTheLinkedFactSelected()
        {
            var dm = Open(true);
            IPerson ann = Add(dm, "Ann /Lee/", Sex.Female), tom = Add(dm, "Tom /Lee/", Sex.Male);
            IFact birth = ((IFactContainer)tom).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, null, null));
            // Media runs People_ViewPerson as a MyCommand, with arguments: the shell's command is one.
            LoadModule(dm, ann, "People_View", "People_ViewPerson");
            var viewPerson = (MyCommand)_root.Commands["People_ViewPerson"];
            PeopleView view = ShowPeople(out _);

            viewPerson.Execute(new EventArgs<bool>(false));
            _root.EventTopics["PersonSelected"].Fire(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(tom, false)), _root, PublicationScope.Global);
            _root.EventTopics["PersonFactSelected"].Fire(this, new EventArgs<IFact>(birth), _root, PublicationScope.Global);

            Assert.Same(view, _main.ActiveSmartPart);
            Assert.Equal(tom.ID, view.Person.ID);
            var tabs = Flatten(view).OfType<TabControl>().First();
            Assert.Equal(1, tabs.SelectedIndex);
            var facts = Flatten(Flatten(tabs.SelectedTab).OfType<EventGrid>().Single()).OfType<ListView>().Single();
            var row = Assert.Single(facts.Items.Cast<ListViewItem>(), i => i.Selected);
            Assert.Equal(birth.ID, ((IFact)row.Tag).ID);
            _root.Dispose();
        }

        // The button panel's Add Father (its presenter, built in the People work item as the
        // panel builds it) runs AddFather, which the module hands to the family navigator: the
        // Add Person dialog's new person is made the selected person's father.
        [Fact]
        public void ButtonPanelAddFatherAddsTheFatherOfTheSelectedPerson()
        {
            var dm = Open(true);
            IPerson sam = Add(dm, "Sam /Lee/", Sex.Male);
            FTM.Shared.Commands.CommandManager.Current = new FTM.Shared.Commands.CommandManager();
            OnUiThread(() =>
            {
                LoadModule(dm, sam, "People_View", "AddFather");
                ShowPeople(out _);
                var people = _root.WorkItems.FindByType<ControlledWorkItem<PeopleModuleController>>().Single();
                var presenter = people.Items.AddNew<PeopleButtonPanelPresenter>();

                Modal(() => presenter.ShowAddPersonDialog("F"), form =>
                {
                    var addPerson = Assert.IsType<AddPersonDialog>(form);
                    addPerson.textBoxName.Focus();
                    addPerson.textBoxName.Text = "John Lee";
                    ((Button)addPerson.AcceptButton).Focus();
                    ((Button)addPerson.AcceptButton).PerformClick();
                });
                _root.Dispose();
            });

            IPerson father = Open(false).People.Get(sam.ID).GetPreferredParents().Primary;
            Assert.Equal("John", father.Name.GivenName);
            Assert.Equal("Lee", father.Name.FamilyName);
            Assert.Equal(Sex.Male, father.Sex);
        }

        private static System.Collections.Generic.IEnumerable<Control> Flatten(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Flatten(c)));
    }
}
