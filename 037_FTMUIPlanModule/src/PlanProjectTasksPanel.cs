using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// The tree's research tasks on the Plan workspace: one row per task (text, priority, due
    /// date), checked when complete; the presenter's list is shown again on each refresh. Add and
    /// Edit open the task dialog; Remove deletes the selected tasks; Print prints the list.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class PlanProjectTasksPanel : UserControl, IPlanProjectTasksPanel
    {
        private PlanProjectTasksPanelPresenter _presenter;
        private readonly ListView listViewTasks = new ListView { Name = "listViewTasks", Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true, HideSelection = false };
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
        private readonly Button buttonAdd = new Button { Name = "buttonAdd", AutoSize = true };
        private readonly Button buttonEdit = new Button { Name = "buttonEdit", AutoSize = true };
        private readonly Button buttonRemove = new Button { Name = "buttonRemove", AutoSize = true };
        private readonly Button buttonPrint = new Button { Name = "buttonPrint", AutoSize = true };
        private bool _filling;

        public PlanProjectTasksPanel()
        {
            listViewTasks.Columns.Add("Text", 300);
            listViewTasks.Columns.Add("Priority", 60);
            listViewTasks.Columns.Add("DueDate", 100);
            listViewTasks.ItemChecked += OnItemChecked;
            buttonAdd.Text = GlobalStrings.Add;
            buttonEdit.Text = GlobalStrings.Edit;
            buttonRemove.Text = GlobalStrings.Remove;
            buttonPrint.Text = GlobalStrings.Print;
            buttonAdd.Click += (s, e) => AddTask();
            buttonEdit.Click += (s, e) => EditTask();
            buttonRemove.Click += (s, e) => _presenter.RemoveTasks(SelectedTasks, null);
            buttonPrint.Click += (s, e) => _presenter.PrintTaskList(true);
            buttons.Controls.AddRange(new Control[] { buttonAdd, buttonEdit, buttonRemove, buttonPrint });
            Controls.Add(listViewTasks);
            Controls.Add(buttons);
        }

        private IList<ITask> SelectedTasks
        {
            get { return listViewTasks.SelectedItems.Cast<ListViewItem>().Select(i => (ITask)i.Tag).ToList(); }
        }

        private void AddTask()
        {
            using (var dialog = new AddEditTaskDialog(_presenter.WorkItem))
            {
                dialog.CategoryList = new List<string>();
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _presenter.CreateTask(dialog.TaskData, dialog.CategoryList);
                }
            }
        }

        private void EditTask()
        {
            ITask task = SelectedTasks.FirstOrDefault();
            if (task == null)
            {
                return;
            }
            using (var dialog = new AddEditTaskDialog(_presenter.WorkItem))
            {
                dialog.Task = task;
                dialog.CategoryList = new List<string>(task.Categories);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _presenter.UpdateTask(task, dialog.TaskData, dialog.CategoryList, null);
                }
            }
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
            listViewTasks.Enabled = buttons.Enabled = !wait;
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
