using System;
using System.Linq;
using System.Windows.Forms;
using FTM.UI.Common;
using FTM.UI.Common.Constants;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.SmartClient.Library;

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

        /// <summary>The family navigator of the People workspace, which the add actions run in.</summary>
        private PeopleMiniNavViewPresenter Navigator
        {
            get
            {
                ShowPeople();
                return WorkItem.Items.FindByType<PeopleMiniNavViewPresenter>().Single();
            }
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
    }
}
