/*
 * Supports a dialog for sending a sync error report, with buttons built from an action, a title
 * and an optional can-execute predicate. The presenter holds the reporter's name and email in a
 * UserInfo object, plus a problem description, a progress value and a sending flag. It loads
 * stored user details in its constructor and saves them in PrepareSend, discarding any failure in
 * both. Validation flows from UserInfo's IDataErrorInfo indexer into the presenter's
 * ValidateProperty, which re-runs DataValidator over the whole presenter, keeps the result for
 * CheckPropertiesFilledCorrectly and refreshes the buttons. SyncReportSettings supplies the log
 * zip name, the assistance URI formatter and a data manager that stores the three user fields
 * through RegistrationTools.
 */
using FTM.Shared;
using FTM.Shared.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.AccessControl;
using System.Windows.Forms;
using System.Windows.Input;

namespace FTM.UI.Extra.Sync
{
    public class DialogButton
    {
        private Action<object[]> ExecuteAction;
        private Func<object[], bool> CanExecuteAction;

        public DialogButton(Action<object[]> executeAction, string title, bool isDefault = false,
                            Func<object[], bool> canExecuteAction = null)
        {
            ExecuteAction = executeAction;
            IsDefault = isDefault;
            Title = title;
            this.CanExecuteAction = canExecuteAction;
        }

        private RelayCommand<object[]> _buttonCommand;
        public RelayCommand<object[]> ButtonCommand
        {
            get
            {
                // Built on the first read and cached, so every binding shares one command and one
                // can-execute predicate.
                return _buttonCommand ?? (_buttonCommand = new RelayCommand<object[]>(CommandExecute, CanExecuteAction));
            }
        }
        
        private void CommandExecute(object[] args)
        {
            // The null-conditional call makes a button built with a null action do nothing when
            // run.
            this.ExecuteAction?.Invoke(args);
        }
        public bool IsDefault { get; private set; }
        public string Title { get; private set; }
    }

    public class SendSyncReportPresenter : BaseSyncReporPresenter, IDataErrorInfo, ILogFilenameProvider
    {
        #region Fields

        private readonly UserInfo _userInfo = new UserInfo();
        /// <summary>
        /// Starts false, so CheckPropertiesFilledCorrectly reports false until ValidateProperty has
        /// run at least once.
        /// </summary>
        protected bool validateResult;
        private string _problemDescription;
        private double _progressValue;
        private bool _isSending;
        private string _error;
        #endregion

        private string _logFilename = String.Empty;

        public SendSyncReportPresenter(ISyncReportProvider provider, List<DialogButton> buttons, string logFilename)
            : base(provider, buttons)
        {
            MessageIcon = kDefaultMessageIcon;
            TextMessageTitle = GlobalStrings.SendSyncReportMessageTitle;
            TextMessage = GlobalStrings.SendSyncReportMessageText;
            // Loading happens before the callback below is attached, so any validation UserInfo
            // runs during loading calls its default pass-through lambda and leaves validateResult
            // untouched.
            LoadUserInfo();
            _userInfo.FuncValidateProperty = ValidateProperty;
            _logFilename = logFilename;
        }

        #region Properties

        public UserInfo UserInfo
        {
            get
            {
                return _userInfo;
            }
        }
        public string ProblemDescription
        {
            get { return _problemDescription; }
            set
            {
                _problemDescription = value;
                RaisePropertyChanged("ProblemDescription");

                // The presenter's own indexer reports no errors, so the description is checked
                // here on every assignment.
                ValidateProperty("ProblemDescription");
            }
        }
        public double ProgressValue
        {
            get { return _progressValue; }
            set
            {
                _progressValue = value;
                RaisePropertyChanged("ProgressValue");
            }
        }
        public bool IsSending
        {
            get { return _isSending; }
            set
            {
                _isSending = value;
                RaisePropertyChanged("IsSending");
                // Refreshes the buttons so their can-execute state follows the sending flag.
                RaiseButtons();
            }
        }
        public string Error => _error;

        /// <summary>
        /// Always clears the error and returns null, so presenter fields never show a per-field
        /// message; overall validity comes from DataValidator instead.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                _error = null;
                return _error;
            }
        }

        #endregion

        /// <summary>
        /// Saves first, with failures ignored, then resets progress to 0, and only then sets
        /// IsSending, which refreshes the buttons.
        /// </summary>
        public void PrepareSend()
        {
            SaveUserInfo();
            ProgressValue = 0;
            IsSending = true;
        }
        public void ShowHelp()
        {
            HelpUtility.ShowHelp(Utils.GetHelpFilePath(), HelpNavigator.Topic, "z_CS_Help/Send_Sync_Error_Report.htm");
        }

        public bool CheckPropertiesFilledCorrectly()
        {
            return validateResult;
        }

        /// <summary>
        /// Ignores propertyName and validates the whole presenter each time, and returns null so
        /// the caller adds no message of its own.
        /// </summary>
        protected virtual string ValidateProperty(string propertyName)
        {
            validateResult = DataValidator.Validate(this);
            RaiseButtons();
            return null;
        }

        private void SaveUserInfo()
        {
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
                // A null result leaves the fields as they were, and copying into the existing
                // readonly instance keeps its validation callback and any bindings to it.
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

        #region popup

        private bool _showPopup;
        public bool ShowPopup
        {
            get { return _showPopup; }
            set
            {
                _showPopup = value;
                this.RaisePropertyChanged("ShowPopup");
            }
        }

        private RelayCommand _linkClickCommand;
        public ICommand LinkClickCommand
        {
            get
            {
                // Created once and cached; it only sets ShowPopup to true, and nothing in this
                // class sets it back to false.
                return _linkClickCommand ?? (_linkClickCommand = new RelayCommand(() =>
                {
                    this.ShowPopup = true;
                }));
            }
        }

        #endregion

        public virtual string ProvideLogFilename()
        {
            return _logFilename;
        }
    }


    public class SyncReportSettings : ISyncReportSettings
    {
        private string _logZipFilename;
        private IUserInfoDataManager _userInfoDataManager;
        public SyncReportSettings(string fileName,Func<string,Uri> assistanceFormater)
        {
            _logZipFilename = fileName;
            AssistanceFormater = assistanceFormater;
            _userInfoDataManager = new SyncReportUserInfoDataManager();
        }

       
        public Func<string, Uri> AssistanceFormater { get; }

        public bool IsValid
        {
            get
            {
                // True only when the name has a non-whitespace character, so null, "" and "  " are
                // all invalid.
                return !String.IsNullOrWhiteSpace(_logZipFilename);
            }
        }

        public string LogZipFilename
        {
            get
            {
                return _logZipFilename;
            }
        }

        public IUserInfoDataManager UserInfoDataManager => _userInfoDataManager;
    }


    public class SyncReportUserInfoDataManager : IUserInfoDataManager
    {

        const string kKeyEmail = "t_email";
        const string kKeyFirstName = "t_firstname";
        const string kKeyLastName = "t_lastname";
        public IUserInfo LoadUserInfo()
        {
            IUserInfo userInfo = null;
            // Reads the sync report path first and falls back to the general registration info
            // only when that returns null.
            var registerDict = InstallerLib.Registration.RegistrationTools.LoadUserInfo(InstallerLib.Registration.RegistrationTools.SyncReporInfoPath);
            if (registerDict == null)
            {
                registerDict = InstallerLib.Registration.RegistrationTools.GetRegistrationInfo();
            }

            // Returns null when both sources are null; a missing key leaves that property unset.
            if (registerDict != null)
            {
                userInfo = new UserInfo();
                if (registerDict.ContainsKey(kKeyEmail))
                {
                    userInfo.Email = registerDict[kKeyEmail];
                }
                if (registerDict.ContainsKey(kKeyFirstName))
                {
                    userInfo.FirstName = registerDict[kKeyFirstName];
                }
                if (registerDict.ContainsKey(kKeyLastName))
                {
                    userInfo.LastName = registerDict[kKeyLastName];
                }
            }

            return userInfo;
        }

        public void SaveUserInfo(IUserInfo userInfo)
        {
            // userInfo must not be null, because its properties are read while building this
            // dictionary.
            var data = new Dictionary<string, string>()
            {
                { kKeyEmail,userInfo.Email },
                { kKeyFirstName,userInfo.FirstName },
                { kKeyLastName,userInfo.LastName},
            };
            InstallerLib.Registration.RegistrationTools.SaveUserInfo(data, InstallerLib.Registration.RegistrationTools.SyncReporInfoPath,(FileSystemAccessRule)null);
        }
    }

    /// <summary>
    /// Property values go through the base Get and Set keyed by the property name. The indexer both
    /// produces the binding's error text and triggers the presenter's validation.
    /// </summary>
    public class UserInfo : ViewModelBase, IUserInfo, IDataErrorInfo
    {
        public string Email
        {
            get { return Get<string>("Email"); }
            set
            {
                Set(value, "Email");
            }
        }
        public string FirstName
        {
            get
            {
                return Get<string>("FirstName");
            }
            set
            {
                Set(value, "FirstName");
            }
        }

        public string LastName
        {
            get
            {
                return Get<string>("LastName");
            }
            set
            {
                Set(value, "LastName");
            }
        }

        public string Error
        {
            get; private set;
        }

        #region IDataErrorInfo
        public string this[string columnName]
        {
            get
            {
                return ValidationMessage(columnName);
            }

        }
        /// <summary>
        /// Error is reset, then set for the one field being checked: an empty Email gives
        /// EmailCouldNotBeEmpty, an Email that Utils.IsValidMail rejects gives EmailHint, and a
        /// first or last name of only whitespace, such as "  ", gives its hint. Error therefore
        /// holds the message for the most recently checked field only.
        /// </summary>
        private string ValidationMessage(string field)
        {
            Error = null;

            switch (field)
            {
                case "Email":
                    if (String.IsNullOrEmpty(this.Email))
                    {
                        Error = GlobalStrings.EmailCouldNotBeEmpty;
                    }
                    else
                    {
                        if (!Utils.IsValidMail(this.Email))
                        {
                            Error = GlobalStrings.EmailHint;
                        }
                    }
                    break;
                case "FirstName":
                    if (String.IsNullOrWhiteSpace(FirstName))
                    {
                        Error = GlobalStrings.FirstNameHint;
                    }
                    break;
                case "LastName":
                    if (String.IsNullOrWhiteSpace(LastName))
                    {
                        Error = GlobalStrings.LastNameHint;
                    }
                    break;
                default:
                    break;
            }

            // Runs for every field name, including unknown ones and valid values, and its return
            // value is ignored.
            this.FuncValidateProperty.Invoke(field);
            return Error;
        }

       
        #endregion

        /// <summary>
        /// The default returns its argument unchanged; SendSyncReportPresenter replaces it with
        /// ValidateProperty.
        /// </summary>
        public Func<String, String> FuncValidateProperty = (String args) =>
        {
            return args;
        };
    }
}
