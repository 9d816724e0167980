using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using TaldaTor.Shared.Interfaces;

namespace FTM.People
{
    /// <summary>
    /// The People workspace: a workspace for the people button panel above a Family page (the
    /// family navigator) and a Person page listing the selected person's facts.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class PeopleView : UserControl
    {
        public const string ButtonPanelWorkspace = "PeopleButtonPanelWorkspace";

        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly TabPage _familyPage = new TabPage(GlobalStrings.ViewFamily);
        private readonly TabPage _personPage = new TabPage(GlobalStrings.Person);
        private readonly Label _personName = new Label { Dock = DockStyle.Top, AutoSize = false };
        private readonly ListView _facts = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false };

        public PeopleView()
        {
            _familyPage.Controls.Add(new PeopleMiniNavView { Dock = DockStyle.Fill });
            _facts.Columns.Add(GlobalStrings.Fact);
            _facts.Columns.Add(GlobalStrings.Description);
            _personPage.Controls.Add(_facts);
            _personPage.Controls.Add(_personName);
            _tabs.TabPages.Add(_familyPage);
            _tabs.TabPages.Add(_personPage);
            Controls.Add(_tabs);
            Controls.Add(new DeckWorkspace { Name = ButtonPanelWorkspace, Dock = DockStyle.Top });
        }

        /// <summary>The person whose facts the Person page lists.</summary>
        public IPerson Person { get; private set; }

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
            _facts.BeginUpdate();
            _facts.Items.Clear();
            foreach (IFact fact in Person.Facts.GetAll())
            {
                ListViewItem item = _facts.Items.Add(fact.Type.ToString());
                item.SubItems.Add(fact.ToString());
                item.Tag = fact;
            }
            _facts.EndUpdate();
        }

        [EventSubscription("PersonFactSelected", ThreadOption.UserInterface)]
        public void OnPersonFactSelected(object sender, EventArgs<IFact> e)
        {
            foreach (ListViewItem item in _facts.Items.Cast<ListViewItem>())
                item.Selected = e.Data != null && ((IFact)item.Tag).ID.Equals(e.Data.ID);
        }
    }
}
