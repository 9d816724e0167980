/*
 * Defines a WPF user control that only loads its XAML, plus a view model that carries sync
 * progress: a header text, two name strings, overall and per-step counters with descriptions, a
 * flag for an unknown step count, and cancel and help commands. Every settable property goes
 * through SetField, which stores and notifies only on a real change. Whether cancel is available
 * depends on IsCancelEnabled, and changing that flag also announces CancelCommand so that a bound
 * control asks again. The parameterless constructor leaves cancel unset, while the four-argument
 * one wires the action and enables cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using FTM.Shared;
using FTM.Shared.ViewModels;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace FTM.UI.Extra.Sync.IncrementalSyncProgress
{
    /// <summary>
    /// Interaction logic for IncrementalSyncProgressControl.xaml
    /// </summary>
    public partial class IncrementalSyncProgressControl : UserControl
    {
        public IncrementalSyncProgressControl()
        {
            // Builds the layout declared in the XAML, and without this call the control shows
            // nothing.
            InitializeComponent();
        }
    }

    public class IncrementalSyncViewModel : ViewModelBase, IProgressSyncViewModel
    {
        public IncrementalSyncViewModel()
        {
            // Both constructors end up here, because the four-argument one chains to this one, so
            // HelpCommand is never null.
            _helpCommand = new RelayCommand(Help);
        }

        public IncrementalSyncViewModel(string topText, string fenberaMemberTree, string familyTreeMaker, Action onCancelAction) : this()
        {
            this._topText = topText;
            this._fenberaMemberTree = fenberaMemberTree;
            this._familyTreeMaker = familyTreeMaker;
            this._onCancelAction = onCancelAction;
            // The stored command keeps this action for good, so assigning CancelAction later
            // changes the property but not what this command runs.
            _cancelCommand = new RelayCommand(onCancelAction,CanCancel);
            _cancelEnabled = true;
        }

        /// <summary>
        /// Reads the flag each time the command is queried, so enabling or disabling takes effect
        /// on the next query.
        /// </summary>
        private bool CanCancel()
        {
            return IsCancelEnabled;
        }

        private string _topText;
        public string TopText
        {
            get { return this._topText; }
            set { SetField(ref _topText, value); }
        }

        private string _fenberaMemberTree;
        public string FenberaMemberTree
        {
            get { return this._fenberaMemberTree; }
            set { SetField(ref _fenberaMemberTree, value); }
        }

        private string _familyTreeMaker;
        public string FamilyTreeMaker
        {
            get { return this._familyTreeMaker; }
            set { SetField(ref _familyTreeMaker, value); }
        }

        private int _currentTotalStep;
        public int CurrentTotalStep
        {
            get { return this._currentTotalStep; }
            set { SetField(ref _currentTotalStep, value); }
        }

        private int _totalStepCount;
        public int TotalStepCount
        {
            get { return this._totalStepCount; }
            set { SetField(ref _totalStepCount, value); }
        }

        private String _totalProgressStepDescription;
        public String TotalProgressStepDescription
        {
            get { return this._totalProgressStepDescription; }
            set { SetField(ref _totalProgressStepDescription, value); }
        }

        private String _stepDescription;
        
        public String StepDescription
        {
            get { return this._stepDescription; }
            set { SetField(ref _stepDescription, value); }
        }

        private int _currentStep;
        public int CurrentStep
        {
                                       
            get { return this._currentStep; }
            set { SetField(ref _currentStep, value); }
        }

        private int _stepCount;
        public int StepCount
        {
            get { return this._stepCount; }
            set { SetField(ref _stepCount, value); }
        }

        private Action _onCancelAction;
        public Action CancelAction
        {
            get { return this._onCancelAction; }
            set
            {
                SetField(ref _onCancelAction, value);
            }
        }

        private ICommand _cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                // With no stored command, as after the parameterless constructor, each read builds
                // a new command from the current action and does not cache it.
                return _cancelCommand ?? new RelayCommand(_onCancelAction, CanCancel);
            }

            private set
            {
                SetField(ref _cancelCommand, value);
            }
        }

        private ICommand _helpCommand;

        public ICommand HelpCommand
        {
            get
            {
                return _helpCommand;
            }
        }


        private bool _cancelEnabled;
        public bool IsCancelEnabled
        {
            get
            {
                return _cancelEnabled;
            }
            set
            {
                 SetField(ref _cancelEnabled, value);
                // Raised even when SetField saw no change, so bindings read the command again and
                // re-run CanCancel.
                this.RaisePropertyChanged("CancelCommand");
            }
        }

        private bool _isStepCountUnknow;
        public bool IsStepCountUnknow
        {
            get { return this._isStepCountUnknow; }
            set
            {
                SetField(ref _isStepCountUnknow, value);
            }
        }


        /// <summary>
        /// The default equality comparer decides on change, and CallerMemberName supplies the
        /// property name, so setters pass only the field and value. For example, setting
        /// CurrentStep from 3 to 3 does nothing and returns false, while 3 to 4 stores 4, raises
        /// "CurrentStep" and returns true.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            bool result = false;
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                this.RaisePropertyChanged(propertyName);
                result = true;
            }
            return result;
        }

        public void Help()
        {

        }
    }

 
}
