/*
 * Feeds the project summary panel with file info, backup date, home and current person, and person
 * and marriage counts. Opening a database stores the file path and data service and resets the
 * counts to -1. UpdateSummaryDisplay then fills the view at once and starts LoadFileInformation on
 * a background task, which fills the counts and asks the view to reload its statistics. Closing
 * and deactivation stop that task through the shared CancellationTokenSource. Person, refresh,
 * settings and media events re-run either the full display or just the person display.
 */
using System.Threading;

namespace FTM.UI.PlanModule
{
    using FTM.Data;
    using FTM.Shared;
    using FTM.UI.Common;
    using TaldaTor.Shared.Interfaces;    
    using Microsoft.Practices.SmartClient.Library;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using FTM.Data.Commands.Person;
	using FTM.Sync.Shared;

	public class PlanProjectSummaryPanelPresenter : Presenter<IPlanProjectSummaryPanel>
    {
        private string _currentFtmFile = null;        
        private Job _jobLoadFileInfo = null;
        /// <summary>
        /// -1 marks a count not yet loaded; every database open resets all four.
        /// </summary>
        private int _personCount = -1;
        private int _marriageCount = -1;
        private int _surnameCount = -1;
        private int _generationCount = -1;
        private IDataService _dbManager;
        /// <summary>
        /// Set on open and cleared on closing; while false, UpdateSummaryDisplay returns at once,
        /// so no refresh or background load starts during or after closing.
        /// </summary>
        private bool _dataAvailable = false;

        private Task _loadFileTask = null;
        /// <summary>
        /// Used by the UI thread and the background load. Closing and deactivation set it to null,
        /// so the load rechecks it before each step.
        /// </summary>
        private CancellationTokenSource _cts;
        /// <summary>
        /// Counts Deactivating calls; only calls after the first cancel a running load.
        /// </summary>
        private int _deactivateCount = 0;

        [EventPublication("PersonSelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<IPerson, bool>>> PersonSelected;

        [EventPublication("HomePersonChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<IPerson>> HomePersonChanged;

        private void WorkItem_Activated(object sender, EventArgs e)
        {
        }

        [EventSubscription("FtmDatabaseOpened", ThreadOption.UserInterface)]
        public void OnFtmDatabaseOpened(object sender, EventArgs<string> e)
        {
            _dataAvailable = true;
            _currentFtmFile = e.Data;
            _dbManager = this.WorkItem.Services.Get<IDataService>();
            _personCount = -1;
            _marriageCount = -1;
            _surnameCount = -1;
            _generationCount = -1;
            this.UpdateSummaryDisplay();
        }

        [EventSubscription(
            topicName: "Update_Summary_Panel",
            Thread = ThreadOption.UserInterface)]
        public void UpdateSummaryPanel(object Sender, EventArgs e)
        {
            // Runs only between a database open and its close, when the data service is set.
            if (_dbManager != null)
                this.UpdateSummaryDisplay();
        }

        private void UpdateSummaryDisplay()
        {
            if (!_dataAvailable)
                return;
            if (_currentFtmFile != null && _dbManager != null)
            {
                UpdateSummaryPeople();
                FileInfo fi = new FileInfo(_currentFtmFile);
                this.View.DisplayFileInfo(fi);
                // The backup date comes from the DataManager settings of the open project.
                this.View.DisplayBackupDate((_dbManager as DataManager).Settings.FileBackupDate);
                // Counting runs off the UI thread, so file and person details appear at once; the
                // token lets closing or deactivation stop the count.
                _cts = new CancellationTokenSource();
                _loadFileTask = Task.Run(LoadFileInformation, _cts.Token);
            }
        }

        private void UpdateSummaryPeople()
        {
            if (_currentFtmFile != null && _dbManager != null)
            {
                // The home person is shown as the panel's first person.
                IPerson firstPerson = _dbManager.People[_dbManager.HomePerson];
                IPerson currentPerson = _dbManager.People[_dbManager.CurrentPerson];
                this.View.DisplayFirstPerson(firstPerson);
                this.View.DisplayCurrentPerson(currentPerson);
            }
        }

        private void LoadFileInformation()
        {
            try
            {
                // Checked before each of the two steps, because a cancel between them skips the
                // marriage count while keeping the person count.
                if (_cts == null)
                    return;
                if (!_cts.IsCancellationRequested)
                {
                    // Get the people and marriage information.
                    _personCount = _dbManager.People.Count;
                    // The view reloads statistics after each count, so the person count can appear
                    // before the marriage count.
                    View.LoadFileStatistics();
                }
                if (_cts == null)
                    return;
                if (!_cts.IsCancellationRequested)
                {
                    _marriageCount = _dbManager.MarriageCount;
                    View.LoadFileStatistics();
                }
            }
            catch { }
        }

        public void Deactivating()
        {
            // Example: the counter starts at 0, so the first call only raises it to 1. The next
            // call sees 1 > 0 and cancels and disposes any running load.
            if (_deactivateCount++ > 0)
                if (_loadFileTask != null)
                {
                    _cts.Cancel();
                    _cts.Dispose();
                    _cts = null;
                    _loadFileTask = null;
                }
        }
        public void Activating()
        {
            // Re-runs the full display, including a new background count.
            UpdateSummaryDisplay();
        }

        [EventSubscription("FtmDatabaseClosing", ThreadOption.UserInterface)]
        public void OnFtmDatabaseClosing(object sender, EventArgs e)
        {
            // Cleared first so no further display update or background load starts while the
            // database closes.
            _dataAvailable = false;

            // _cts is non-null whenever _loadFileTask is, since both are set together and cleared
            // together on the UI thread.
            if (_loadFileTask != null)
            {
                // Request that the task stop.
                _cts.Cancel();

                _cts.Dispose();
                _cts = null;
                _loadFileTask = null;
            }
        }

        [EventSubscription("FtmDatabaseClosed", ThreadOption.UserInterface)]
        public void OnFtmDatabaseClosed(object sender, EventArgs e)
        {
            _currentFtmFile = null;
            // With the data service cleared, the event handlers below skip their updates until the
            // next open.
            _dbManager = null;
            this.View.DisplayFirstPerson(null);
            this.View.DisplayCurrentPerson(null);
        }

        [EventSubscription(
            "ProgramSettingsChanged",
            ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            this.UpdateSummaryDisplay();
            // The display is refreshed before the view applies the changed preferences.
            View.PreferencesChanged(e.Data);
        }

		internal string CurrentFtmFile
        {
            get
            {
                return _currentFtmFile;
            }
        }

        /// <summary>
        /// Read by the view after LoadFileStatistics; -1 means the count is not loaded yet.
        /// </summary>
        internal int PersonCount
        {
            get
            {
                return _personCount;
            }
        }

        internal int SurnameCount
        {
            get
            {
                return _surnameCount;
            }
        }

        internal int GenerationCount
        {
            get
            {
                return _generationCount;
            }
        }

        internal int MarriageCount
        {
            get
            {
                return _marriageCount;
            }
        }

        /// <summary>
        /// Handle WB Home Person Change event request
        /// </summary>
        [EventSubscription("HomePersonChanged", ThreadOption.UserInterface)]
        public void HandleHomePersonChanged(object sender, EventArgs<IPerson> e)
        {
            var person = e.Data;
            if ( _dbManager != null) {
                // The person is re-read by ID from the open database, so the panel shows that
                // database's copy rather than the event's instance.
                person = _dbManager.People[person.ID];
            }
            this.View.DisplayFirstPerson(person);
        }

        /// <summary>
        /// Handle WB Person Selected event request
        /// </summary>
        [EventSubscription("PersonSelected", ThreadOption.UserInterface)]
        public void OnPersonSelected(object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            if (_dbManager != null)
            {
                // Item2 true, or a WorkItemController sender, triggers a full refresh with a new
                // background count; otherwise only the two persons are redrawn.
                if (e.Data.Item2 || sender is WorkItemController)
                    UpdateSummaryDisplay();
                UpdateSummaryPeople();
            }
        }

        /// <summary>
        /// Handle WB Global Refresh event request
        /// </summary>
        [EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
        public void OnGlobalRefresh(object sender, EventArgs e)
        {
            if (_dbManager != null)
            {
                UpdateSummaryDisplay();
            }
        }

        internal void SetHomePerson()
        {
            if (_dbManager != null)
            {
                var oldHome = _dbManager.HomePerson;
                // The change goes ahead only if FindPerson returns a valid ID different from the
                // current home person.
                var newHome = this.WorkItem.FindPerson(_dbManager.People[_dbManager.HomePerson]);
                if (newHome.IsValid && newHome != oldHome)
                {
                    using (var command = new CommandSetHomePerson((PersonID)newHome, _dbManager))
                    {
                        _dbManager.HomePerson = newHome;
                        // This presenter also subscribes to HomePersonChanged, so the panel's
                        // first person is redrawn through HandleHomePersonChanged.
                        this.HomePersonChanged.Raise(this, new EventArgs<IPerson>(_dbManager.People[newHome]));
                    }
                }
            }
        }

        internal void GotoHomePerson()
        {
            if (_dbManager != null)
            {
                // Raised with false and this presenter as sender, so OnPersonSelected here only
                // redraws the persons before the People view opens.
                this.PersonSelected.Raise(this, Tuple.Create(_dbManager.People[_dbManager.HomePerson],false).Arguments());
                this.WorkItem.RootWorkItem.Commands["People_View"].Execute();
            }
        }

        internal void GotoCurrentPerson()
        {
            if (_dbManager != null)
            {
                this.PersonSelected.Raise(this, Tuple.Create(_dbManager.People[_dbManager.CurrentPerson],false).Arguments());
                this.WorkItem.RootWorkItem.Commands["People_View"].Execute();
            }
        }

        internal bool IsReadOnly()
        {
            // Without an open database the panel reports not read-only.
            bool readOnly = false;
            if (_dbManager != null)
                readOnly = _dbManager.IsReadOnly;
            return readOnly;
        }

        public override void OnBuiltUp(string id)
        {
            WorkItem.Activated += new EventHandler(WorkItem_Activated);
        }

        public override void OnTearingDown()
        {
            WorkItem.Activated -= new EventHandler(WorkItem_Activated);
        }

        internal void LaunchFileStatisticsDialog()
        {
            base.WorkItem.RootWorkItem.Commands["LaunchFileStatisticsDialog"].Execute();
        }

        [EventSubscription(
            topicName: "MediaChanged",
            Thread = ThreadOption.UserInterface)]
        public void OnMediaChanged(object sender, EventArgs<Tuple<MediaEventArgs, bool>> args)
        {
            // Media changes can alter how a person is displayed, so only the two persons are
            // redrawn and no counts are reloaded.
            this.UpdateSummaryPeople();
        }

        [EventSubscription(
            topicName: "MediaDeleted",
            Thread = ThreadOption.UserInterface)]
        public void OnMediaDeleted(object sender, MediaEventArgs e)
        {
            this.UpdateSummaryPeople();
        }
    }
}
