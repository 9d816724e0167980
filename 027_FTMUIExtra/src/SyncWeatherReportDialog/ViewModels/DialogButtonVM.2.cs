/*
 * Holds one dialog button's caption, its command and three bindable flags: close after action,
 * default and cancel. Each setter raises a change notification only when the new value differs
 * from the stored one. The command wraps the supplied action and is fixed at construction.
 */
using System;
using System.Windows.Input;

namespace FTM.UI.Extra.SyncWeatherReportDialog.ViewModels
{
    class DialogButtonVM : BaseVM
    {
        private string _title;
        private bool _closeWindowAfterAction;
        private bool _isDefault;
        private bool _isCancel;
        /// <summary>
        /// Created once in the constructor and never replaced, so Command needs no change
        /// notification.
        /// </summary>
        private readonly RelayCommand _command;

        public string Title
        {
            get => _title;
            set
            {
                if (_title == value) return;
                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }

        public bool CloseWindowAfterAction
        {
            get => _closeWindowAfterAction;
            set
            {
                if (_closeWindowAfterAction == value) return;
                _closeWindowAfterAction = value;
                RaisePropertyChanged(nameof(CloseWindowAfterAction));
            }
        }

        public bool IsDefault
        {
            get => _isDefault;
            set
            {
                if (_isDefault == value) return;
                _isDefault = value;
                RaisePropertyChanged(nameof(IsDefault));
            }
        }

        public bool IsCancel
        {
            get => _isCancel;
            set
            {
                if (_isCancel == value) return;
                _isCancel = value;
                RaisePropertyChanged(nameof(IsCancel));
            }
        }

        public ICommand Command
        {
            get
            {
                return _command;
            }
        }

        /// <summary>
        /// The flags are only stored here. Closing the window after the action is not done by this
        /// class; the dialog view appends Close to the action before it reaches this constructor.
        /// </summary>
        public DialogButtonVM(string title, Action action, bool closeWindowAfterAction, bool isDefault, bool isCancel)
        {
            Title = title;
            _command = new RelayCommand(action);
            CloseWindowAfterAction = closeWindowAfterAction;
            IsDefault = isDefault;
            IsCancel = isCancel;
        }
    }
}
