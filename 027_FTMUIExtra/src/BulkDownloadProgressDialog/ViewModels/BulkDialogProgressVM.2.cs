/*
 * Holds bindable progress state for a bulk download dialog: an overall step counter and a per-step
 * counter, each with a description, plus cancel and help commands. Every property setter goes
 * through SetField, which stores the value and raises PropertyChanged only when the value differs.
 * The parameterized constructor fills the header texts and the cancel action directly, without
 * notifications, and enables cancel. The parameterless constructor leaves cancel disabled and
 * without a command until CancelAction is assigned. CancelCommand is handed out only while
 * IsCancelEnabled is true.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Input;
using FTM.Shared;
using FTM.UI.Extra.Sync;

namespace FTM.UI.Extra.BulkDownloadProgressDialog.ViewModels
{
    public class BulkDialogProgressVM : BaseVM, IProgressSyncViewModel
    {
        const string HelpTopic = @"z_CS_Help\Download_From_Fenbera.htm";
        private string _topText;
        private string _fenberaMemberTree;
        private string _familyTreeMaker;
        private string _totalProgressStepDescription;
        private int _currentTotalStep;
        private int _totalStepCount;
        private string _stepDescription;
        private int _currentStep;
        private int _stepCount;
        private Action _onCancelAction;
        private ICommand _cancelCommand;
        private ICommand _helpCommand;
        private bool _cancelEnabled;
        private bool _isStepCountUnknow;

        public string TopText
        {
            get => _topText;
            set => SetField(ref _topText, value);
        }

        public string FenberaMemberTree
        {
            get => _fenberaMemberTree;
            set => SetField(ref _fenberaMemberTree, value);
        }

        public string FamilyTreeMaker
        {
            get => _familyTreeMaker;
            set => SetField(ref _familyTreeMaker, value);
        }

        public int CurrentTotalStep
        {
            get => _currentTotalStep;
            set => SetField(ref _currentTotalStep, value);
        }

        public int TotalStepCount
        {
            get => _totalStepCount;
            set => SetField(ref _totalStepCount, value);
        }

        public string TotalProgressStepDescription
        {
            get => _totalProgressStepDescription;
            set => SetField(ref _totalProgressStepDescription, value);
        }

        public string StepDescription
        {
            get => _stepDescription;
            set => SetField(ref _stepDescription, value);
        }

        public int CurrentStep
        {
            get => _currentStep;
            set => SetField(ref _currentStep, value);
        }

        public int StepCount
        {
            get => _stepCount;
            set => SetField(ref _stepCount, value);
        }

        public Action CancelAction
        {
            get => _onCancelAction;
            set
            {
                SetField(ref _onCancelAction, value);
                // A new RelayCommand is built on every assignment, even when SetField saw no
                // change, and the CancelCommand setter raises its own notification.
                CancelCommand = new RelayCommand(_onCancelAction);
            }
        }

        public ICommand CancelCommand
        {
            // This returns null while cancel is disabled, so a bound control gets no command, but
            // the stored command is kept for when cancel is enabled again.
            get => _cancelEnabled ? _cancelCommand : null;
            private set => SetField(ref _cancelCommand, value);
        }

        public ICommand HelpCommand
        {
            get => _helpCommand;
        }

        public bool IsCancelEnabled
        {
            get => _cancelEnabled;
            set
            {
                SetField(ref _cancelEnabled, value);
                // CancelCommand's getter depends on this flag, so its binding is told to read it
                // again even though SetField only announced IsCancelEnabled.
                this.RaisePropertyChanged(nameof(CancelCommand));
            }
        }

        public bool IsStepCountUnknow
        {
            get => _isStepCountUnknow;
            set => SetField(ref _isStepCountUnknow, value);
        }

        public BulkDialogProgressVM()
        {
            _helpCommand = new RelayCommand(Help);
        }

        /// <summary>
        /// This chains to the parameterless constructor for the help command. The fields are set
        /// directly, so no PropertyChanged fires during construction.
        /// </summary>
        public BulkDialogProgressVM(string topText, string fenberaMemberTree, string familyTreeMaker, Action onCancelAction)
            : this()
        {
            _topText = topText;
            _fenberaMemberTree = fenberaMemberTree;
            _familyTreeMaker = familyTreeMaker;
            _onCancelAction = onCancelAction;
            _cancelCommand = new RelayCommand(onCancelAction);
            _cancelEnabled = true;
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so TopText's setter raises
        /// "TopText". The result is true only when the value changed, and strings are compared by
        /// content through EqualityComparer&lt;T&gt;.Default.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            bool retval = false;
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                this.RaisePropertyChanged(propertyName);
                retval = true;
            }
            return retval;
        }

        public void Help()
        {
            HelpUtility.ShowHelp(Utils.GetHelpFilePath(), HelpNavigator.Topic, HelpTopic);
        }
    }
}
