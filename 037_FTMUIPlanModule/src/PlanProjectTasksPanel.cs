using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// The tree's research tasks on the Plan workspace: one row per task (text, priority, due
    /// date), checked when complete; the presenter's list is shown again on each refresh.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class PlanProjectTasksPanel : UserControl, IPlanProjectTasksPanel
    {
        private PlanProjectTasksPanelPresenter _presenter;
        private readonly ListView listViewTasks = new ListView { Name = "listViewTasks", Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true, HideSelection = false };
        private bool _filling;

        public PlanProjectTasksPanel()
        {
            listViewTasks.Columns.Add("Text", 300);
            listViewTasks.Columns.Add("Priority", 60);
            listViewTasks.Columns.Add("DueDate", 100);
            listViewTasks.ItemChecked += OnItemChecked;
            Controls.Add(listViewTasks);
        }

        [CreateNew]
        public PlanProjectTasksPanelPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public void PreferencesChanged(SettingsChanged info)
        {
            Invalidate(true);
        }

        public void RefreshTasks()
        {
            _filling = true;
            try
            {
                listViewTasks.BeginUpdate();
                listViewTasks.Items.Clear();
                if (_presenter.HasTasks)
                {
                    foreach (ITask task in _presenter.Tasks)
                    {
                        var item = new ListViewItem(new[] { task.Text, task.Priority.ToString(), task.DueDate?.ToShortDateString() ?? string.Empty }) { Tag = task, Checked = task.IsComplete };
                        listViewTasks.Items.Add(item);
                    }
                }
                listViewTasks.EndUpdate();
            }
            finally
            {
                _filling = false;
            }
        }

        public void SelectTask(ITask task)
        {
            foreach (ListViewItem item in listViewTasks.Items)
            {
                item.Selected = task != null && ((ITask)item.Tag).ID == task.ID;
            }
        }

        public void Wait(bool wait)
        {
            UseWaitCursor = wait;
            listViewTasks.Enabled = !wait;
        }

        private void OnItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (!_filling)
            {
                _presenter.UpdateTaskComplete((ITask)e.Item.Tag, e.Item.Checked);
            }
        }
    }
}
