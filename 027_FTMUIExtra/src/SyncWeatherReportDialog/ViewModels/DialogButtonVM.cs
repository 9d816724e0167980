/*
 * Holds the bindable state of one dialog button: its caption, whether running it should close the
 * window, and whether it acts as the default or cancel button. Each setter returns early on an
 * equal value and otherwise raises a change notification so bound controls refresh. The command
 * wraps the given action once at construction and cannot be replaced afterwards.
 */
using FTM.Shared;
using FTM.Shared.ViewModels;
using System;
using System.Windows.Input;

namespace FTM.UI.Extra.SyncWeatherReportDialog.ViewModels
{
    internal class DialogButtonVM : ViewModelBase
    {
        private string _title;
        private bool _closeWindowAfterAction;
        private bool _isDefault;
        private bool _isCancel;
        /// <summary>
        /// Set only in the constructor, so Command never changes and raises no change notification.
        /// </summary>
        private readonly RelayCommand _command;
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                // Equal values return early, so assigning the same caption twice notifies bindings
                // only once.
                if (_title == value)
                {
                    return;
                }
                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }
        public bool CloseWindowAfterAction
        {
            get
            {
                return _closeWindowAfterAction;
            }
            set
            {
                if (_closeWindowAfterAction == value)
                {
                    return;
                }
                _closeWindowAfterAction = value;
                RaisePropertyChanged(nameof(CloseWindowAfterAction));
            }
        }
        public bool IsDefault
        {
            get
            {
                return _isDefault;
            }
            set
            {
                if (_isDefault == value)
                {
                    return;
                }
                _isDefault = value;
                RaisePropertyChanged(nameof(IsDefault));
            }
        }
        public bool IsCancel
        {
            get
            {
                return _isCancel;
            }
            set
            {
                if (_isCancel == value)
                {
                    return;
                }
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
        /// CloseWindowAfterAction is only stored here and has no effect on the command; closing
        /// must already be part of the action, as the dialog view arranges by appending Close to
        /// flagged actions.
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
