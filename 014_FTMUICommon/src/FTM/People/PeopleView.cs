using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using TaldaTor.Shared.Interfaces;

namespace FTM.People
{
    /// <summary>
    /// The People workspace: a workspace for the people button panel above a Family page (the
    /// family navigator) and a Person page listing the selected person's facts (EventGrid; a
    /// double-click edits the fact), with workspaces below it for the person's notes, web links
    /// and tasks.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class PeopleView : UserControl
    {
        public const string ButtonPanelWorkspace = "PeopleButtonPanelWorkspace";
        public const string NotesWorkspace = "PersonNotesWorkspace";
        public const string WebLinksWorkspace = "PersonWebLinksWorkspace";
        public const string TasksWorkspace = "PersonTasksWorkspace";

        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly TabPage _familyPage = new TabPage(GlobalStrings.ViewFamily);
        private readonly TabPage _personPage = new TabPage(GlobalStrings.Person);
        private readonly Label _personName = new Label { Dock = DockStyle.Top, AutoSize = false };
        private readonly EventGrid _facts = new EventGrid { Dock = DockStyle.Fill };
        private readonly TabControl _personTabs = new TabControl { Dock = DockStyle.Bottom, Height = 200 };

        /// <summary>A fact of the Person page double-clicked, to be edited.</summary>
        public event EventHandler<EventArgs<IFact>> FactEditRequested;

        public PeopleView()
        {
            _familyPage.Controls.Add(new PeopleMiniNavView { Dock = DockStyle.Fill });
            _facts.MouseDoubleClick += (sender, e) =>
            {
                if (_facts.SelectedFact != null)
                    FactEditRequested?.Invoke(this, new EventArgs<IFact>(_facts.SelectedFact));
            };
            AddPersonTab(GlobalStrings.TabNotesText, NotesWorkspace);
            AddPersonTab(GlobalStrings.TabWebLinksText, WebLinksWorkspace);
            AddPersonTab(GlobalStrings.TabTasksText, TasksWorkspace);
            _personPage.Controls.Add(_facts);
            _personPage.Controls.Add(_personTabs);
            _personPage.Controls.Add(_personName);
            _tabs.TabPages.Add(_familyPage);
            _tabs.TabPages.Add(_personPage);
            Controls.Add(_tabs);
            Controls.Add(new DeckWorkspace { Name = ButtonPanelWorkspace, Dock = DockStyle.Top });
        }

        private void AddPersonTab(string text, string workspace)
        {
            var page = new TabPage(text);
            page.Controls.Add(new DeckWorkspace { Name = workspace, Dock = DockStyle.Fill });
            _personTabs.TabPages.Add(page);
        }

        /// <summary>The person whose facts the Person page lists.</summary>
        public IPerson Person { get; private set; }

        [ServiceDependency]
        public IDataService DataService { get; set; }

        public void ShowFamily()
        {
            _tabs.SelectedTab = _familyPage;
        }

        public void ShowPerson()
        {
            _tabs.SelectedTab = _personPage;
        }

        [EventSubscription("PersonSelected", ThreadOption.UserInterface)]
        public void OnPersonSelected(object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            Person = e.Data.Item1;
            _personName.Text = Person.ToString();
            _facts.FactContainer = (IFactContainer)Person;
            // The generated record-number rows are headed by the tree's record-number fact types.
            _facts.PersonRINFactType = DataService.FactTypes.Get(FactTypeID.PersonRIN);
            _facts.UnionRINFactType = DataService.FactTypes.Get(FactTypeID.UnionRIN);
            _facts.InitEventGrid();
        }

        [EventSubscription("PersonFactSelected", ThreadOption.UserInterface)]
        public void OnPersonFactSelected(object sender, EventArgs<IFact> e)
        {
            if (e.Data != null)
                _facts.SelectFactByID(e.Data.ID);
        }
    }
}
