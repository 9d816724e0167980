/*
 * Keeps a cached copy of all tasks for the tasks panel and reloads it from the data service only
 * when the _dirty flag is set and the work item is active. Broker events (database opened or
 * closed, tasks added, changed or deleted, persons deleted, global refresh) set the flag and call
 * RefreshTaskList, which copies the tasks and redraws the view. The edit methods make their
 * changes inside command objects, set _dirty and raise global task events, which come back to this
 * presenter's own handlers and drive the reload. Category filters are stored as a chain of
 * database settings of at most 1000 characters each.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;

using FTM.UI.Common;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Shared.Commands;

using FTM.Data;
using FTM.Data.DB;
using FTM.Data.Commands.Tasks;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data.NextDB;

namespace FTM.UI.PlanModule
{
	/// <summary>The presenter for the tasks panel.  Handles event broking for the panel.</summary>
	public class PlanProjectTasksPanelPresenter : Presenter<IPlanProjectTasksPanel>
	{
		private CommandManager commandManager;

        /// <summary>
        /// Null until the first reload; HasTasks and OnFtmDatabaseClosed check for null before
        /// using it.
        /// </summary>
        private IList<ITask> _taskList = null;
        
        /// <summary>
        /// Indicates whether the panel data is being refreshed from its source. If this flag is
        /// true, no changes to data or view states are permitted in the panel.
        /// </summary>
        private bool _refreshing = false;

        /// <summary>
        /// Indicates that the data has changed and panel should refresh itself from the data source.
        /// The panel usually needs to refresh when a event is received which signals a data change.
        /// </summary>
        private bool _dirty = false;

        /// <summary>
        /// Returns the data manager for the current family history database.
        /// </summary>
        internal IDataService DataManager { get { return base.WorkItem.Services.Get<IDataService>(); } }


        /// <summary>
        /// Provides a public property for the panel view to access the list of tasks.
        /// </summary>
        internal IList<ITask> Tasks { get { return _taskList; } }

        /// <summary>
        /// Convenience property indicating whether _taskList is non-null and non-empty.
        /// </summary>
        internal bool HasTasks
        {
            get
            {
                return
                    _taskList != null &&
                    _taskList.Count > 0;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PlanProjectTasksPanelPresenter() { }

		#region WorkItem Events

		/// <summary>If this presenter is used by a smart part, then this event originates from
		/// the smart part's lifetime events. By default it is raised by the built in web form's
		/// Control.Load event and the winform's UserControl.VisibleChanged</summary>
		public override void OnBuiltUp(string id)
		{
			// Every activation of the work item runs a refresh, so changes marked while it was
			// inactive show up when it is activated again. OnTearingDown removes the handler; a
			// new delegate over the same target and method matches, so the removal works.
			this.WorkItem.Activated += new EventHandler(WorkItem_Activated);
			base.OnBuiltUp(id);
		}

        /// <summary>Occurs just before WorkItem is terminated when Tear Down is executed. 
        /// It gives a chance to do necessary clean up.</summary>
		public override void OnTearingDown()
		{
			this.WorkItem.Activated -= new EventHandler(WorkItem_Activated);
            base.OnTearingDown();
		}

        [EventSubscription("FtmDatabaseOpened", ThreadOption.UserInterface)]
        public void OnFtmDatabaseOpened(object sender, EventArgs eventArgs)
        {
            // Sets the flag first because RefreshTaskList reloads nothing on a clean list. If the
            // work item is not active, the flag stays set and the next activation reloads.
            _dirty = true;
            RefreshTaskList();
        }

        /// <summary>
        /// Runs on the UI thread, where the view is redrawn from the
        /// now empty list.
        /// </summary>
        [EventSubscription("FtmDatabaseClosed", ThreadOption.UserInterface)]
        public void OnFtmDatabaseClosed(object sender, EventArgs eventArgs)
        {
            if (_taskList != null)
            {
                // Clears the cached list in place, so the view reads an empty list through Tasks.
                // The flag is not set here; opening a database sets it again.
                _taskList.Clear();
                View.RefreshTasks();
            }
        }

        private void WorkItem_Activated(object sender, EventArgs e)
        {
            // The command manager is fetched lazily on the first activation, not when the
            // presenter is built.
            if (commandManager == null)
                commandManager = WorkItem.Services.Get<CommandManager>();

            RefreshTaskList();
        }

        //-------------------------------------------------------//
        // EventPublications
        //-------------------------------------------------------//

        [EventPublication("PersonSelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<IPerson, bool>>> PersonSelected;

        [EventPublication("TaskAdded", PublicationScope.Global)]
        public event EventHandler<EventArgs<ITask>> TaskAdded;

        [EventPublication("TaskChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<ITask>> TaskChanged;

        [EventPublication("TaskDeleted", PublicationScope.Global)]
        public event EventHandler<EventArgs<TaskData>> TaskDeleted;

        [EventSubscription("TaskSelected", ThreadOption.Caller)]
        public void HandleTaskSelected(object sender, EventArgs<ITask> e)
        {
            View.SelectTask(e.Data);
        }

        [EventSubscription("PersonDeleted", ThreadOption.Caller)]
        public void HandlePersonDeleted(object sender, EventArgs<PersonData> e)
        {
            _dirty = true;
            RefreshTaskList();
        }

        [EventSubscription("ManyPersonsDeleted", ThreadOption.Caller)]
        public void HandleManyPersonsDeleted(object sender, EventArgs<IList<PersonData>> e)
        {
            _dirty = true;
            RefreshTaskList();
        }

        [EventSubscription("TaskChanged", ThreadOption.Caller)]
        public void HandleTaskChanged(object sender, EventArgs<ITask> e)
        {
            // An event raised by this presenter does not set the flag here. CreateTask, UpdateTask
            // and RemoveTasks set it before raising; UpdateTaskComplete does not, so for that path
            // the list is not reloaded.
            if (sender != this)
                _dirty = true;

            // While inactive, only the flag is recorded; WorkItem_Activated performs the reload
            // later.
            if (this.WorkItem.Status == WorkItemStatus.Active)
            {
                RefreshTaskList();
                View.SelectTask(e.Data);
            }
        }

        [EventSubscription("TaskDeleted", ThreadOption.Caller)]
        public void HandleTaskDeleted(object sender, EventArgs<TaskData> e)
        {
            if (sender != this)
                _dirty = true;

            if (this.WorkItem.Status == WorkItemStatus.Active)
            {
                RefreshTaskList();
            }
        }

        [EventSubscription("TaskAdded", ThreadOption.Caller)]
        public void HandleTaskAdded(object sender, EventArgs<ITask> e)
        {
            if (sender != this)
                _dirty = true;

            if (this.WorkItem.Status == WorkItemStatus.Active)
            {
                RefreshTaskList();
                View.SelectTask(e.Data);
            }
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.Caller)]
        public void HandleProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            View.PreferencesChanged(e.Data);
        }

        [EventSubscription("GlobalRefresh", ThreadOption.Caller)]
        public void HandleGlobalRefresh(object sender, EventArgs e)
        {
            _dirty = true;
            RefreshTaskList();
        }

        #endregion

        /// <summary>
        /// Refreshes the list of tasks if the data is marked as changed using the _dirty flag.
        /// Usually called in response to a global refresh when the data has been changed.
        /// </summary>
        internal void RefreshTaskList()
        {
            // Returning early leaves _dirty untouched, so a pending reload waits until the work
            // item is active.
            if (WorkItem.Status != WorkItemStatus.Active)
                return;

            // _refreshing is set before View.RefreshTasks, so any RefreshTaskList call made while
            // the view redraws finds it true and returns without reloading again.
            if (_dirty && !_refreshing)
            {
                View.Wait(true);
                var manager = WorkItem.Services.Get<IDataService>();
                if (manager == null)
                {
                    // Without a data service the list becomes empty rather than null, so HasTasks
                    // is false and the view draws nothing.
                    _taskList = new List<ITask>();
                }
                else
                {
                    // The tasks are copied into a new list, so clearing it in OnFtmDatabaseClosed
                    // leaves the data service's own collection untouched.
                    _taskList = new List<ITask>(manager.Tasks.GetAll());
                }
                _refreshing = true;
                this.View.RefreshTasks();
                _dirty = false;
                _refreshing = false;
                View.Wait(false);
            }
        }

        /// <summary>
        /// Goes to the person in the Persons tab that is associated with this task.
        /// </summary>
        /// <param name="tag"></param>
        internal void GotoObject(Tuple<ITask, object> tag)
        {
            // Only tasks tied to a person lead anywhere; a place or a null link does nothing.
            if (tag.Item2 is IPerson)
            {
                // The People view command runs first, then PersonSelected is raised with the
                // person and false.
                WorkItem.RootWorkItem.Commands["People_View"].Execute();
                PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(tag.Item2 as IPerson, false)));
            }
        }

        internal void PrintTaskList(bool showComplete)
        {
            // The report event carries no person, only the showComplete flag in the tuple's second
            // item.
            Publish_TaskListReport.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create<IPerson,bool>(null, showComplete)));
        }

        internal bool IsReadOnly()
        {
            var manager = this.WorkItem.Services.Get<IDataService>();
            // With no data service, the panel counts as read-only.
            return manager == null || manager.IsReadOnly;
        }

        internal void EditPerson(IPerson person)
        {
            PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(person, false)));
            base.WorkItem.Commands["EditPerson"].Execute();
        }
       
        internal IList<string> GetTaskCategories()
        {
            // Collects each category once, in the order first seen across all tasks, using
            // ordinary case-sensitive string equality. Without a data service the list is empty.
            var list = new List<string>();
            var manager = this.WorkItem.Services.Get<IDataService>();
            if (manager != null)
            {
                foreach (var task in manager.Tasks.GetAll())
                {
                    foreach (var cat in task.Categories)
                    {
                        if (!list.Contains(cat))
                            list.Add(cat);
                    }
                }
            }

            return list;
        }

        internal void SaveFilterList(IList<string> list)
        {
            // Only the concrete DataManager exposes NextDB; for any other service nothing is
            // saved.
            DataManager dataManager = this.WorkItem.Services.Get<IDataService>() as DataManager;
            if (dataManager == null)
                return;
            FTM.Shared.ListConverter<string> converter = new FTM.Shared.ListConverter<string>();
            string theList = converter.ConvertToString(list);
            int x = 0;
            // Clears the existing chunks from index 0 up to the first empty one. Without this, a
            // shorter new list would keep old chunks after its end, and GetFilterList would append
            // them.
            while (!String.IsNullOrEmpty(dataManager.NextDB.DbSettingsManager.Get("TasksFilteredCategoriesList" + x).Value))
            {
                IDbSetting setting = dataManager.NextDB.DbSettingsManager.Get("TasksFilteredCategoriesList" + x);
                setting.Value = "";
                IDbDataObject dbDataObject = (IDbDataObject)setting;
                dbDataObject.Save();
                x++;
            }
            // An empty converted string writes nothing, so after the clearing loop GetFilterList
            // returns an empty list.
            if (theList.Length > 0)
            {
                x = 0;
                // Splits into 1000-character chunks. Example: 2500 characters give chunks 0 and 1
                // of 1000 each and chunk 2 of 500. Exactly 1000 characters skip the loop and
                // become a single chunk 0.
                while (theList.Length > 1000)
                {
                    string portion = theList.Substring(0, 1000);
                    theList = theList.Remove(0, 1000);
                    IDbSetting setting = dataManager.NextDB.DbSettingsManager.Get("TasksFilteredCategoriesList" + x);
                    setting.Value = portion;

                    IDbDataObject dbDataObject = (IDbDataObject)setting;
                    dbDataObject.Save();
                    x++;
                }
                IDbSetting setting2 = dataManager.NextDB.DbSettingsManager.Get("TasksFilteredCategoriesList" + x);
                setting2.Value = theList;
                IDbDataObject dbDataObject2 = (IDbDataObject)setting2;
                dbDataObject2.Save();
            }
        }

        internal IList<string> GetFilterList()
        {
            DataManager dataManager = this.WorkItem.Services.Get<IDataService>() as DataManager;
            int x = 0;
            string list = "";
            if (dataManager != null)
            {
                // Joins chunks 0, 1, 2 and so on until the first empty value, matching the layout
                // SaveFilterList writes.
                while (!String.IsNullOrEmpty(dataManager.NextDB.DbSettingsManager.Get("TasksFilteredCategoriesList" + x).Value))
                {
                    list = list + dataManager.NextDB.DbSettingsManager.Get("TasksFilteredCategoriesList" + x).Value;
                    x++;
                }
            }
            TypeConverter converter = new FTM.Shared.ListConverter<string>();
            var results = new List<string>();
            // An empty or missing setting skips the converter and yields an empty list. The
            // converter's result is cast to List<string>.
            if (!String.IsNullOrEmpty(list))
                results = (List<string>)converter.ConvertFromString(list);
            // Each entry is trimmed so spaces left by the string conversion do not end up in
            // category names.
            for (int i = 0; i < results.Count; i++)
                results[i] = results[i].Trim();
            return results;
        }

        internal void CreateTask(TaskData data, IList<string> categories)
        {
            using (new CommandCreateTask())
            {
                // Categories are added after the task is created but before TaskAdded is raised,
                // so subscribers see the complete task.
                ITask entity = this.WorkItem.Services.Get<IDataService>().Tasks.Create(data);
                foreach (var category in categories)
                    entity.Categories.Add(category);
                _dirty = true;
                TaskAdded.Raise(this, new EventArgs<ITask>(entity));
            }
        }

        internal void UpdateTask(ITask task, TaskData data, IList<string> categories, object owner)
        {
            using (new CommandEditTask())
            {
                // Add in new categories
                task.Categories.Clear();
                // The task's categories are replaced as a whole: cleared, then refilled from the
                // given list.
                foreach (var category in categories)
                {
                    task.Categories.Add(category);
                }

                task.IsComplete = data.Complete;
                task.DueDate = data.DueDate;
                task.Priority = data.Priority;
                task.Text = data.Text;

                _dirty = true;
                TaskChanged.Raise(this, new EventArgs<ITask>(task));
            }
        }

        public void UpdateTaskComplete(ITask task, bool completed)
        {
            // An unchanged value returns at once: no command is opened and no TaskChanged event is
            // raised.
            if (task.IsComplete == completed)
                return;

            using (new CommandEditTask())
            {
                task.IsComplete = completed;
                TaskChanged.Raise(this, new EventArgs<ITask>(task));
            }
        }

        internal void RemoveTasks(IList<ITask> tasks, object owner)
        {
            var manager = this.WorkItem.Services.Get<IDataService>();

            // Tasks are deleted through the data service by default. When the owner is a person,
            // that person is used as the task container instead.
            ITaskContainer taskContainer = manager;
            if (owner is IPerson)
            {
                taskContainer = owner as ITaskContainer;
            }
            using (new CommandDeleteTask())
            {
                foreach (var task in tasks)
                {
                    // Each task is deleted and announced on its own. Subscribers receive the
                    // TaskData returned by Delete, not the ITask.
                    var data = taskContainer.Tasks.Delete(task);
                    _dirty = true;
                    TaskDeleted.Raise(this, new EventArgs<TaskData>(data));
                }
            }
        }

        /// <summary>
        /// Raised only by PrintTaskList.
        /// </summary>
        [EventPublication("Publish_TaskListReport", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<IPerson, bool>>> Publish_TaskListReport;
    }
}
