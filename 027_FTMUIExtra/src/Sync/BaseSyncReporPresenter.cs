/*
 * Backs the WPF sync-report dialogs with bindable view models. BaseSyncReporPresenter holds the
 * title, message text, icon and a list of DialogButton objects. Whenever sending state or
 * validation changes, RaiseButtons makes those button commands re-query whether they are enabled.
 * MessagePresenter shows a fixed result message and closes through the ISyncReportProvider on a
 * keyboard cancel. SendSyncReportPresenter collects the user's contact details and problem text,
 * and loads and saves them through the provider's user-info manager. It also exposes the progress
 * and sending flags that the provider updates while uploading.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using FTM.Shared;
using FTM.Common.CEF.Desktop.Classes.MVVM;
using System.Windows;

namespace FTM.UI.Extra.Sync
{

    public class BaseSyncReporPresenter : BaseVM
    {
        /// <summary>
        /// Shared by every presenter. The constructor assigns them only while they are still null,
        /// so they are created on the first construction and reused afterwards.
        /// </summary>
        protected static BitmapSource kDefaultMessageIcon;
        protected static BitmapSource kWarningMessageIcon;

        private string _dialogTitle = "FamilySync Report";
        protected ISyncReportProvider Provider;
        private BitmapSource _messageIcon;
        private string _textMessage;
        private string _textMessageTitle;
        private RelayCommand<Window> _cancelKeyboardCommand;

        public BaseSyncReporPresenter(ISyncReportProvider provider, List<DialogButton> buttons)
        {
            Provider = provider;
            // The pack URIs load images embedded in the FTM.UI.Extra assembly; the ?? keeps a
            // single instance of each icon for the whole process.
            kDefaultMessageIcon = kDefaultMessageIcon ?? new BitmapImage(new Uri("pack://application:,,,/FTM.UI.Extra;component/Sync/Resources/Sync.png"));
            kWarningMessageIcon = kWarningMessageIcon ?? new BitmapImage(new Uri("pack://application:,,,/FTM.UI.Extra;component/Sync/Resources/SyncWarning.png"));
            _dialogButtons = buttons;
            // Every presenter starts with the default icon; MessagePresenter may replace it with
            // the warning icon.
            MessageIcon = kDefaultMessageIcon;
        }

        public BitmapSource MessageIcon
        {
            get { return _messageIcon; }
            set
            {
                _messageIcon = value;
                RaisePropertyChanged(() => MessageIcon);
            }
        }

        public string TextMessage
        {
            get { return _textMessage; }
            set
            {
                _textMessage = value;
                RaisePropertyChanged(() => TextMessage);
            }
        }

        public string TextMessageTitle
        {
            get { return _textMessageTitle; }
            set
            {
                _textMessageTitle = value;
                RaisePropertyChanged(() => TextMessageTitle);
            }
        }

        public string DialogTitle
        {
            get { return _dialogTitle; }
            set
            {
                _dialogTitle = value;
                RaisePropertyChanged(() => DialogTitle);
            }
        }
        public RelayCommand<Window> CancelKeyboardCommand
        {
            get
            {
                // Created on first access and cached, so bindings always see the same command
                // instance. It forwards to the virtual CancelKeyboardExecute, which does nothing
                // in this base class.
                return _cancelKeyboardCommand ?? (_cancelKeyboardCommand = new RelayCommand<Window>(CancelKeyboardExecute));
            }
        }
        protected virtual void CancelKeyboardExecute(Window dialog)
        { }
        protected List<DialogButton> _dialogButtons;
        public List<DialogButton> DialogButtons
        {
            get { return _dialogButtons; }
        }

        /// <summary>
        /// Makes WPF re-query CanExecute on each button, so enabled states follow IsSending and
        /// validation. A null button list is skipped, and reading ButtonCommand here builds any
        /// command not yet created.
        /// </summary>
        public void RaiseButtons()
        {
            if (_dialogButtons != null)
            {
                foreach (var item in _dialogButtons)
                {
                    item.ButtonCommand.RaiseCanExecuteChanged();
                }
            }
        }
    }

    public class MessagePresenter : BaseSyncReporPresenter
    {
        public MessagePresenter(ISyncReportProvider provider, string title, string message, MessageIcon icon, List<DialogButton> buttons) : base(provider, buttons)
        {
            TextMessageTitle = title;
            TextMessage = message;
            // Success and Warning pick the matching static icon; any other value keeps the default
            // icon set by the base constructor.
            switch (icon)
            {
                case Sync.MessageIcon.Success:
                    MessageIcon = kDefaultMessageIcon;
                    break;
                case Sync.MessageIcon.Warning:
                    MessageIcon = kWarningMessageIcon;
                    break;
                default:
                    break;
            }
        }
        protected override void CancelKeyboardExecute(Window dialog)
        {
            // Delegates to the provider, which cancels any running upload, closes the dialog with
            // a false result and runs its close action.
            Provider.CloseExecute(dialog);
            base.CancelKeyboardExecute(dialog);
        }
    }

    /// <summary>
    /// Wraps an action and an optional can-execute predicate into a bindable command with a caption
    /// and a default-button flag. The argument array passed by the view goes to both unchanged.
    /// </summary>
    public class DialogButton
    {
        Action<object[]> ExecuteAction;
        Func<object[], bool> CanExecuteAction;
        public DialogButton(Action<object[]> executeAction, string title, bool isDefault = false, Func<object[], bool> canExecuteAction = null)
        {
            ExecuteAction = executeAction;
            IsDefault = isDefault;
            Title = title;
            CanExecuteAction = canExecuteAction;
        }
        public bool IsDefault { get; private set; }
        public string Title { get; private set; }

        private RelayCommand<object[]> _buttonCommand;
        public RelayCommand<object[]> ButtonCommand
        {
            get
            {
                // Built lazily on first access, wiring in the execute wrapper and the predicate
                // stored by the constructor.
                return _buttonCommand ?? (_buttonCommand = new RelayCommand<object[]>(CommandExecute, CanExecuteAction));
            }
        }
        private void CommandExecute(object[] args)
        {
            // A null action makes the button a no-op instead of throwing.
            ExecuteAction?.Invoke(args);
        }
    }

    public class SendSyncReportPresenter : BaseSyncReporPresenter, IDataErrorInfo, ILogFilenameProvider
    {
        private string _logFilename = string.Empty;
        private string _problemDescription;
        private double _progressValue;
        private bool _isSending;
        private readonly UserInfo _userInfo = new UserInfo();
        private string _error;
        /// <summary>
        /// Starts false, so a Send button gated on CheckPropertiesFilledCorrectly stays disabled
        /// until a validation pass has run.
        /// </summary>
        protected bool validateResult = false;
        public SendSyncReportPresenter(ISyncReportProvider provider, List<DialogButton> buttons, string logFilename) : base(provider, buttons)
        {
            MessageIcon = kDefaultMessageIcon;
            TextMessageTitle = GlobalStrings.SendSyncReportMessageTitle;
            TextMessage = GlobalStrings.SendSyncReportMessageText;
            // Stored contact details are copied in before the hook below is attached. Once the
            // hook is set, each field check UserInfo performs also re-runs whole-presenter
            // validation and refreshes the buttons.
            LoadUserInfo();
            _userInfo.FuncValidateProperty = ValidateProperty;
            _logFilename = logFilename;
        }

        public UserInfo UserInfo { get { return _userInfo; } }

        public string ProblemDescription
        {
            get { return _problemDescription; }
            set
            {
                _problemDescription = value;
                RaisePropertyChanged(() => ProblemDescription);
                // Editing the description re-validates the presenter, so the Send button updates
                // as the user types.
                ValidateProperty(nameof(ProblemDescription));
            }
        }

        public double ProgressValue
        {
            get { return _progressValue; }
            set
            {
                _progressValue = value;
                RaisePropertyChanged(() => ProgressValue);
            }
        }

        public bool IsSending
        {
            get { return _isSending; }
            set
            {
                _isSending = value;
                RaisePropertyChanged(() => IsSending);
                // Re-queries the buttons so the send command becomes disabled while an upload runs
                // and can re-enable once the flag is cleared.
                RaiseButtons();
            }
        }

        public string Error
        {
            get
            {
                return _error;
            }
        }

        /// <summary>
        /// Always yields null: the presenter reports no field errors of its own, and field messages
        /// come from the UserInfo instance.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                _error = null;
                return _error;
            }
        }

        /// <summary>
        /// Called just before an upload. It persists the entered contact details, resets progress
        /// to 0 and sets IsSending, which disables Send through RaiseButtons.
        /// </summary>
        public void PrepareSend()
        {
            SaveUserInfo();
            ProgressValue = 0d;
            IsSending = true;
        }

        public void ShowHelp()
        {
            HelpUtility.ShowHelp(Utils.GetHelpFilePath(), System.Windows.Forms.HelpNavigator.Topic, @"z_CS_Help/Send_Sync_Error_Report.htm");
        }

        public bool CheckPropertiesFilledCorrectly()
        {
            return validateResult;
        }

        /// <summary>
        /// Stores the DataValidator result for CheckPropertiesFilledCorrectly and refreshes the
        /// buttons. UserInfo ignores the null it returns and keeps its own field message.
        /// </summary>
        protected virtual string ValidateProperty(string propertyName)
        {
            validateResult = DataValidator.Validate(this);
            RaiseButtons();
            return null;
        }

        private void SaveUserInfo()
        {
            // Storage failures are swallowed, so a failed save never stops the send.
            try
            {
                Provider.UserInfoDataManager.SaveUserInfo(this.UserInfo);
            }
            catch (Exception)
            {

            }
        }

        private void LoadUserInfo()
        {
            try
            {
                var userInfo = Provider.UserInfoDataManager.LoadUserInfo();
                // Fields are copied into the existing readonly instance, so bindings on UserInfo
                // stay attached. A null result or an exception leaves the fields empty.
                if (userInfo != null)
                {
                    this.UserInfo.Email = userInfo.Email;
                    this.UserInfo.FirstName = userInfo.FirstName;
                    this.UserInfo.LastName = userInfo.LastName;
                }
            }
            catch (Exception)
            {

            }
        }

        private bool _showPopup;
        public bool ShowPopup
        {
            get
            {
                return _showPopup;
            }
            set
            {
                _showPopup = value;
                RaisePropertyChanged("ShowPopup");
            }
        }
        private RelayCommand _linkClickCommand;
        public ICommand LinkClickCommand
        {
            get
            {
                return _linkClickCommand ?? (_linkClickCommand = new RelayCommand(() =>
                {
                    // Only sets the flag to true; nothing in this class sets it back to false.
                    ShowPopup = true;
                }));
            }
        }

        /// <summary>
        /// Returns the log file name given to the constructor; the provider passes it to the
        /// upload.
        /// </summary>
        public virtual string ProvideLogFilename()
        {
            return _logFilename;
        }
    }
}
