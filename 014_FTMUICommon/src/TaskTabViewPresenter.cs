using System;
using System.Collections.Generic;

using FTM.Data;
using FTM.Data.Commands.Tasks;
using FTM.Shared;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.CompositeUI.WinForms;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// Presenter for the task tab. It keeps a cached copy of the selected person's tasks and turns
    /// user actions into undoable data commands, published globally as TaskAdded, TaskChanged and
    /// TaskDeleted.
    /// </summary>
    public class TaskTabViewPresenter : Presenter<ITaskTabView>
    {
        // Private variables.
        private IList<ITask> _taskList;

        #region Services

        /// <summary>
        /// The Data Service.
        /// </summary>
        [ServiceDependency]
        public IDataService DataService { get; set; }

        #endregion

        #region Presenter Properties

        /// <summary>
        /// Gets whether or not the underlying database is read-only.
        /// </summary>
        internal bool IsReadOnly
        {
            get
            {
                return ( DataService.IsReadOnly );
            }
        }

        /// <summary>
        /// Gets the task list for the selected person.
        /// </summary>
        internal IList<ITask> TaskList
        {
            get
            {
                return ( _taskList );
            }
        }

        /// <summary>
        /// Returns true if tasklist has tasks.
        /// </summary>
        internal bool HasTasks
        {
            get
            {
                return ( _taskList != null && _taskList.Count > 0 );
            }
        }

        /// <summary>
        /// Gets or sets the currently selected task.
        /// </summary>
        internal ITask Current { get; set; }

        /// <summary>
        /// Gets the Selected Person from the RootWorkItem state.
        /// </summary>
        internal IPerson SelectedPerson
        {
            get
            {
                // This throws if "SelectedPerson" is missing from the root state. The person is
                // fetched again from the data service by ID, so each access returns the stored
                // record rather than the cached state object.
                IPerson person = ( IPerson ) WorkItem.RootWorkItem.State["SelectedPerson"];
                return ( DataService.People.Get ( person.ID ) );
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of <see cref="TaskTabViewPresenter"/> class.
        /// </summary>
        public TaskTabViewPresenter()
        { }

        #region Event Handlers

        /// <summary>
        /// Attaches the base class to the <see cref="WorkItem"/> Activated event.
        /// </summary>
        /// <param name="id"></param>
        public override void OnBuiltUp ( string id )
        {
            // The subscription is removed in OnTearingDown. Every activation reloads the task list
            // for whichever person is selected at that moment.
            this.WorkItem.Activated += new EventHandler ( WorkItem_Activated );
            base.OnBuiltUp ( id );
        }

        /// <summary>
        /// De-attaches the base class from the <see cref="WorkItem"/> Activated event.
        /// </summary>
        public override void OnTearingDown ()
        {
            this.WorkItem.Activated -= new EventHandler ( WorkItem_Activated );
            base.OnTearingDown ();
        }

        /// <summary>
        /// Handler for program settings change event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="args">Change event arg.</param>
        [EventSubscription ( "ProgramSettingsChanged", ThreadOption.UserInterface )]
        public void OnProgramSettingsChanged ( object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> args )
        {
            this.View.PreferencesChanged ( args.Data );
        }

        #endregion

        #region Subscription Methods

        /// <summary>
        /// The HandleTaskAdded method is subscribed the the TaskAdded event of the Task object.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Event Arguments. In this case, it is the new Task</param>
        [EventSubscription ( "TaskAdded", ThreadOption.UserInterface )]
        public void HandleTaskAdded ( object sender, EventArgs<ITask> args )
        {
            this.Current = args.Data;
            // Add, change and delete notifications all reload the whole list from the container
            // instead of patching the cache, so the view reflects tasks changed by other screens
            // too.
            UpdateTasks ( this.SelectedPerson as ITaskContainer );
        }

        /// <summary>
        /// The HandleTaskChanged method is subscribed the the TaskChanged event of the Task object.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Event Arguments. In this case, it is the changed Task</param>
        [EventSubscription ( "TaskChanged", ThreadOption.UserInterface )]
        public void HandleTaskChanged ( object sender, EventArgs<ITask> args )
        {
            this.Current = args.Data;
            UpdateTasks ( this.SelectedPerson as ITaskContainer );
        }

        /// <summary>
        /// The HandleTaskDeleted method is subscribed the the TaskDeleted event of the Task object.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Event Arguments. In this case, it is the deleted Task</param>
        [EventSubscription ( "TaskDeleted", ThreadOption.UserInterface )]
        public void HandleTaskDeleted ( object sender, EventArgs<TaskData> args )
        {
            // The current selection is cleared only when the deleted task is the selected one, so
            // deleting other tasks keeps the selection.
            if ( null != this.Current && this.Current.ID == args.Data.ID )
            {
                this.Current = null;
            }
            UpdateTasks ( this.SelectedPerson as ITaskContainer );
        }
        #endregion

        /// <summary>
        /// The PrintTaskList method raises an PublishTaskListReport for another presenter
        /// to handle doing the actual printing.
        /// </summary>
        [EventPublication ( "Publish_TaskListReport", PublicationScope.Global )]
        public event EventHandler<EventArgs<Tuple<IPerson, bool>>> PublishTaskListReport;
        internal void PrintTaskList ( bool showComplete )
        {
            // This presenter only publishes the request; a subscriber elsewhere produces the
            // report. The bool tells that subscriber whether to include completed tasks.
            EventExtensions.Raise ( this.PublishTaskListReport, this, new EventArgs<Tuple<IPerson, bool>> ( Tuple.Create ( SelectedPerson, showComplete ) ) );
        }

        #region UpdateTasks

        /// <summary>
        /// Gets the list of tasks associated with the person element.
        /// </summary>
        /// <param name="container">Task container.</param>
        internal void UpdateTasks ( ITaskContainer container )
        {
            if ( null != container )
            {
                // A null container leaves both the cached list and the view unchanged.
                this._taskList = container.Tasks.GetAll ();
                this.View.RefreshTasks ();
            }
        }

        #endregion

        #region TaskAdded

        /// <summary>
        /// Creates a new task, adds it to the database, and adds it to the tasks list.
        /// 
        /// The creation of the task is along the command pattern:  CommandCreateTask is added to the 
        /// DataService CommandStack.  
        /// </summary>
        [EventPublication ( "TaskAdded", PublicationScope.Global )]
        public event EventHandler<EventArgs<ITask>> TaskAdded;
        internal void CreateTask ()
        {
            // Show the TaskAddDlg dialog.  If the user cancels it, then there is nothing to do.
            AddEditTaskDialog dlg = new AddEditTaskDialog ( ( ( WorkItemActivationService ) WorkItem.Services.Get<IWorkItemActivationService> () ).ActiveWorkItem );
            using ( dlg )
            {
                dlg.DialogTitle = string.Format ( GlobalStrings.TaskAddDlgTitle, ( SelectedPerson.Name as IFormattableEx ).ToString () );
                // This starts from null, so the add path depends on the dialog filling
                // CategoryList after OK; the foreach below throws if it is still null.
                dlg.CategoryList = null;
                if ( dlg.ShowDialog () != System.Windows.Forms.DialogResult.OK )
                {
                    return;
                }
                // Create the task and add it to the task list
                using ( new CommandCreateTask () )
                {
                    ITaskContainer container = SelectedPerson as ITaskContainer;
                    if ( null != container )
                    {
                        ITask task = container.Tasks.Create ( dlg.TaskData );
                        bool anyCatChanged = false;
                        foreach ( string category in dlg.CategoryList )
                        {
                            task.Categories.Add ( category );
                            anyCatChanged = true;
                        }
                        // The TaskAdded handler reloads the list before the categories are saved,
                        // so the list is reloaded again after categories are added.
                        EventExtensions.Raise ( this.TaskAdded, this, new EventArgs<ITask> ( task ) );
                        // if categories changed, update the tasks
                   if ( anyCatChanged == true )
                            UpdateTasks ( container );
                    }
                }
            }
        }
        #endregion

        #region EditTask

        internal void EditTask ( ITask task )
        {
            // Show the TaskEditDlg dialog.  If the user cancels it, then there is nothing to do.
            AddEditTaskDialog dlg = new AddEditTaskDialog ( ( ( WorkItemActivationService ) WorkItem.Services.Get<IWorkItemActivationService> () ).ActiveWorkItem );
            using ( dlg )
            {
                dlg.DialogTitle = string.Format ( GlobalStrings.TaskEditDlgTitle, ( SelectedPerson.Name as IFormattableEx ).ToString () );
                dlg.Task = task;
                // The dialog gets a copy, so cancelling leaves the task's own categories
                // untouched.
                dlg.CategoryList = new List<string> ( task.Categories ) as List<string>;
                if ( dlg.ShowDialog () != System.Windows.Forms.DialogResult.OK )
                {
                    return;
                }

                // Get the modified task
                using ( new CommandEditTask () )
                {
                    TaskData newTaskData = dlg.TaskData;
                    // Categories are cleared and re-added inside the edit command, so the whole
                    // replacement is grouped in one command with the field changes.
                    task.Categories.Clear ();
                    foreach ( string category in dlg.CategoryList )
                    {
                        task.Categories.Add ( category );
                    }
                    task.IsComplete = newTaskData.Complete;
                    task.DueDate = newTaskData.DueDate;
                    task.Priority = newTaskData.Priority;
                    task.Text = newTaskData.Text;

                    // Notify we have updated the task
                    EventExtensions.Raise ( this.TaskChanged, this, new EventArgs<ITask> ( task ) );

                }
            }
        }
        #endregion

        #region EditTaskOptions
        /// <summary>
        /// Sets the completed state of the task.  And tasklist.
        /// 
        /// There is no difference between marking completed or un-completed
        /// </summary>
        [EventPublication ( "TaskChanged", PublicationScope.Global )]
        public event EventHandler<EventArgs<ITask>> TaskChanged;
        internal void TaskCompleted ( ITask task, bool completed )
        {
            // When the state is unchanged it returns early, so no command is created and no
            // TaskChanged event is raised.
            if ( task.IsComplete == completed )
            {
                return;
            }
            using ( new CommandEditTask () )
            {
                task.IsComplete = completed;

                EventExtensions.Raise ( this.TaskChanged, this, new EventArgs<ITask> ( task ) );

            }
        }
        #endregion

        #region RemoveTask

        /// <summary>
        /// There are two identitical methods because of their handling of the toolbar updates
        /// </summary>
        [EventPublication ( "TaskDeleted", PublicationScope.Global )]
        public event EventHandler<EventArgs<TaskData>> TaskDeleted;
        internal void RemoveTask ( ITask task )
        {
            using ( new CommandDeleteTask () )
            {
                // The deleted task's data, not the live task, is published, since handlers compare
                // IDs against it after the task is gone.
                TaskData taskData = ( ( ITaskContainer ) ( SelectedPerson ) ).Tasks.Delete ( task );
                EventExtensions.Raise ( this.TaskDeleted, this, new EventArgs<TaskData> ( taskData ) );
            }
        }

        internal void RemoveTasks ( List<ITask> tasks )
        {
            // One CommandDeleteTask wraps all deletions, yet each task raises its own TaskDeleted,
            // so listeners reload once per task. An empty list creates the command and raises
            // nothing.
            using ( new CommandDeleteTask () )
            {
                foreach ( ITask task in tasks )
                {
                    TaskData taskData = ( ( ITaskContainer ) ( SelectedPerson ) ).Tasks.Delete ( task );
                    EventExtensions.Raise ( this.TaskDeleted, this, new EventArgs<TaskData> ( taskData ) );
                }
            }
        }
        #endregion



        #region Sub Routines
        /// <summary>
        /// Handler for <see cref="WorkItem"/> Activated event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="args">Event argument.</param>
        private void WorkItem_Activated ( object sender, EventArgs args )
        {
            UpdateTasks ( this.SelectedPerson as ITaskContainer );
        }

        #endregion
    }
}
