/*
 * Holds the bindable state of an upload progress window, fed by events from an IUploadSyncEntity.
 * Overall progress comes from ExecutionProgress and detailed step progress from the other step
 * events, each written through SetField so the view receives PropertyChanged. When the sync side
 * reports an HTTP 429 and API3ThrottleManager confirms a throttle, the detailed state is saved and
 * a one-second DispatcherTimer polls the throttle. When the wait ends, the state is restored and
 * the AutoResetEvent handed over by the sync side is set. The cancel command closes the popup and
 * raises CancelationRequested.
 */
using System;
using System.Collections.Generic;
using FTM.Shared;
using FTM.UI.PlanModule.SpecificSyncEntities;
using FTM.Sync.Manager.SpecificSyncEntities;
using FTM.Shared.ViewModels;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;
using System.Windows.Forms;
using WebServiceProxies.SyncService;

namespace FTM.Sync
{
    public class UploadProgressViewModel : ViewModelBase
    {
        /// <summary>
        /// Topic page inside the help file that Help opens.
        /// </summary>
        private const string HelpTopic = @"z_CS_Help\Upload_To_Fenbera.htm";
        private string _title;
        private string _topText;
        private string _ftmTree;
        private string _clientMachineName;
        private IUploadSyncEntity _syncEntity;

        private string _totalProgressStepDescription;
        private int _currentTotalStep;
        private int _totalStepCount;
        private string _detailedProgressStepDescription;
        private int _currentDetailedStep;
        private int _detailedStepCount;
        private bool _isDetailedStepCountUnknow;
        private ICommand _cancelCommand;
        private ICommand _helpCommand;
        private bool _isOpenPopup;

        /// <summary>
        /// Set once a throttle wait starts and cleared in RestoreFenbera429Error, so a second 429
        /// notice during a wait is ignored.
        /// </summary>
        private bool _is429Error = false;
        private readonly DispatcherTimer _timer429 = new DispatcherTimer();
        /// <summary>
        /// A snapshot of the detailed step properties, taken when a throttle wait starts and
        /// written back when it ends.
        /// </summary>
        private string _saveStepDescription;
        private int _saveStepCount;
        private bool _saveIsStepCountUnknow;
        private int _saveCurrentStep;
        /// <summary>
        /// The last remaining throttle time seen; the tick handler ends the wait if the time grows
        /// past it.
        /// </summary>
        private TimeSpan _saved429time;
        private TimeSpan _savedMax429time;
        private AutoResetEvent _finishWaitingEvent;
        /// <summary>
        /// Comes from the 429 notice; a cancellation request ends the wait on the next tick.
        /// </summary>
        private CancellationToken _cancellationToken;
        private string _captionOfMessage = string.Empty;

        public event EventHandler CancelationRequested;

        /// <summary>
        /// syncEntity must not be null. All of its progress events are subscribed here, and it also
        /// supplies FenberaMemberTree.
        /// </summary>
        public UploadProgressViewModel(
            string title,
            string topText,
            string ftmTree,
            string clientMachineName,
            IUploadSyncEntity syncEntity)
        {
            _title = title;
            _topText = topText;
            _ftmTree = ftmTree;
            _clientMachineName = clientMachineName;
            _syncEntity = syncEntity;

            // Первый прогресс
            _syncEntity.ExecutionProgress += SyncEntity_ExecutionProgress;

            // Второй прогресс
            _syncEntity.ClarificationExecutionProgress += SyncEntity_ClarificationExecutionProgress;

            // Событие для изменения прогресса (изменяет текст на форме)
            _syncEntity.ChangeStepText += SyncEntity_SetStepText;

            _syncEntity.ResetStepProgress += SyncEntity_ResetStepProgress;

            // Событие для изменения прогресса (изменяет прогресс на форме)
            _syncEntity.NotifyStepValueChanged += SynsEntity_NotifyStepValueChanged;

            // Событие о запросе 429 Http ошибки при синхронизации        
            _syncEntity.NotifyFenbera429 += SyncEntity_NotifyFenbera429;

            // The command closes the popup before raising the event, and handlers receive null as
            // EventArgs.
            _cancelCommand = new RelayCommand(
                delegate() 
                {
                IsOpenPopup = false;
                    // Запрашиваем отмену у выше стоящего объекта
                    if (CancelationRequested != null)
                    {
                        CancelationRequested(this, null);
                    }
                });

            _helpCommand = new RelayCommand(Help);
        }

        public ICommand HelpCommand
        {
            get { return _helpCommand; }
        }

        /// <summary>
        /// Assigns the value and raises PropertyChanged only when it differs by
        /// EqualityComparer&lt;T&gt;.Default, and returns whether it changed. The names passed
        /// explicitly by callers take the place of CallerMemberName.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            bool result = false;
            if (!System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                base.RaisePropertyChanged(propertyName);
                result = true;
            }
            return result;
        }

        public string Title
        {
            get { return _title; }
        }

        public string TopText
        {
            get { return _topText; }
        }

        public string TotalProgressStepDescription
        {
            // The four-space indent is added only on read; SetField compares and stores the raw
            // text.
            get { return "    " + _totalProgressStepDescription; }
            set {SetField(ref _totalProgressStepDescription, value,"TotalProgressStepDescription"); }
        }

        public int CurrentTotalStep
        {
            get { return _currentTotalStep; }
            set {
                SetField(ref _currentTotalStep, value, "CurrentTotalStep");
            }
        }
        public bool IsOpenPopup
        {
            get { return _isOpenPopup; }
            set
            {
                SetField(ref _isOpenPopup, value, "IsOpenPopup");
            }
        }

        public int TotalStepCount
        {
            get { return _totalStepCount; }
            set { SetField(ref _totalStepCount, value, "TotalStepCount"); }
        }

        public string FenberaMemberTree
        {
            get { return _syncEntity.VeldaniaTreeName; }
        }

        public string FamilyTreeMaker
        {
            get { return _ftmTree; }
        }

        public string ClientMachine
        {
            get { return _clientMachineName; }
        }

        public string StepDescription
        {
            get { return _detailedProgressStepDescription; }
            // Because null is passed explicitly, RaisePropertyChanged receives null rather than
            // the property name.
            set { SetField(ref _detailedProgressStepDescription, value, null); }
        }

        public int CurrentStep
        {
            get { return _currentDetailedStep; }
            set {
                SetField(ref _currentDetailedStep, value, "CurrentStep");
            }
        }

        public int StepCount
        {
            get { return _detailedStepCount; }
            set { SetField(ref _detailedStepCount, value, "StepCount"); } 
        }

        public bool IsStepCountUnknow
        {
            get { return _isDetailedStepCountUnknow; }
            set { SetField(ref _isDetailedStepCountUnknow, value, "IsStepCountUnknow"); }
        }

        private void SynsEntity_NotifyStepValueChanged(object sender, ProcessEventArgs e)
        {
            CurrentStep = e.ProcessedCount;
        }

        private void SyncEntity_SetStepText(object sender, ProcessEventArgs e)
        {
            StepDescription = e.ProcessText;
        }

        /// <summary>
        /// Starts a new detailed step: the count, text and marquee mode come from the args, and the
        /// current step goes back to 0.
        /// </summary>
        private void SyncEntity_ResetStepProgress(object sender, ProcessEventArgs e)
        {
            StepCount = e.TotalCount;
            CurrentStep = 0;
            StepDescription = e.ProcessText;
            // IsStepCountUnknow is true only for the Marquee style.
            IsStepCountUnknow = (e.ProgressStyle == ProgressBarStyle.Marquee);
        }

        /// <summary>
        /// Item1 is the total count, Item2 the current step and Item3 the description.
        /// </summary>
        private void SyncEntity_ExecutionProgress(object sender, Tuple<int, int, string> e)
        {
            TotalStepCount = e.Item1;
            CurrentTotalStep = e.Item2;
            TotalProgressStepDescription = e.Item3;
        }

        /// <summary>
        /// Uses the same mapping for detailed progress, with Item4 setting IsStepCountUnknow
        /// directly.
        /// </summary>
        private void SyncEntity_ClarificationExecutionProgress(object sender, Tuple<int, int, string, bool> e)
        {
            StepCount = e.Item1;
            CurrentStep = e.Item2;
            StepDescription = e.Item3;
            IsStepCountUnknow = e.Item4;
        }

        private void SyncEntity_NotifyFenbera429(object sender, Tuple<string, AutoResetEvent, CancellationToken> e)
        {
            // A notice that arrives during a wait returns at once. If the throttle manager reports
            // no throttle, nothing is saved, no timer starts and Item2 is not set here.
            if (_is429Error) return;
            TimeSpan time = TimeSpan.Zero;
            if (API3ThrottleManager.Instance.IsInThrottle(ref time))
            {
                // Item2 is the event the sync side waits on. It is set only in
                // RestoreFenbera429Error, when the wait ends.
                _finishWaitingEvent = e.Item2;
                _captionOfMessage = e.Item1;
                _cancellationToken = e.Item3;
                // Both saved times start at the remaining time reported now.
                _saved429time = time;
                _savedMax429time = time;
                _saveStepDescription = StepDescription;
                _saveStepCount = StepCount;
                _saveIsStepCountUnknow = IsStepCountUnknow;
                _saveCurrentStep = CurrentStep;
                _timer429.Interval = TimeSpan.FromSeconds(1);
                // The handler is attached for each wait and detached in RestoreFenbera429Error, so
                // only one is attached at a time.
                _timer429.Tick += timer429_Tick;
                _timer429.Start();

                _is429Error = true;
            }
        }

        private void timer429_Tick(object sender, EventArgs e)
        {
            if (!_is429Error) return;
            TimeSpan time = TimeSpan.Zero;
            if (API3ThrottleManager.Instance.IsInThrottle(ref time))
            {
                // The wait continues while the throttle is active, the remaining time has not
                // grown and no cancellation is requested. Example: 30 s then 29 s keeps waiting,
                // while a jump to 60 s, the end of the throttle, or a cancellation triggers the
                // restore.
                if ((time <= _saved429time) && (!_cancellationToken.IsCancellationRequested)) 
                {
                    _saved429time = time;
                    return;
                }
            }

            RestoreFenbera429Error();
        }

        private void RestoreFenbera429Error()
        {
            if (!_is429Error) return;
            try
            {
                // Errors from stopping or unsubscribing are swallowed, so the restore and the
                // event signal below still run.
                _timer429.Stop();
                _timer429.Tick -= timer429_Tick;
            }
            catch
            {
            }

            // The saved values are put back before the event is set, so the view shows the
            // interrupted step again when the sync side resumes.
            StepDescription = _saveStepDescription;
            StepCount = _saveStepCount;
            IsStepCountUnknow = _saveIsStepCountUnknow;
            CurrentStep = _saveCurrentStep;
            if (_finishWaitingEvent != null) _finishWaitingEvent.Set();
            // Clearing the flag last lets the next 429 notice start a new wait.
            _is429Error = false;
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        private ICommand _displayPopupCommand = null;

        public ICommand DisplayPopupCommand
        {
            get
            {
                // Created on first read and reused afterwards; executing it toggles IsOpenPopup.
                return _displayPopupCommand
                        ?? (_displayPopupCommand = new RelayCommand(
                                             () => DisplayPopupExecute()));
            }
        }

        private void DisplayPopupExecute()
        {
            IsOpenPopup = !this.IsOpenPopup;
        }

        public void Help()
        {
            // Opens the help file at the HelpTopic page through HelpUtility.
            HelpUtility.ShowHelp(Utils.GetHelpFilePath(), HelpNavigator.Topic, HelpTopic);
        }
    }
}
