/*
 * Holds the view models for logging in during registration. LoginSmallVM backs a compact login
 * form: it fills its fields from saved settings, checks the credentials on a background task,
 * reports errors through INotifyDataErrorInfo and raises OnLoginSuccess or OnLoginCancel. LoginVM
 * is a wizard step that keeps its login data in the shared registration context, signs in through
 * API3OpenID and picks the next step with _sharedContext.Go. RegistrationBaseVM gives the steps
 * their Back and Done commands, a DialogEnabled flag and a no-op IDataErrorInfo. The owner of a
 * LoginSmallVM must call SetConnectionManager before the login command runs, because LoginExecute
 * reads _manager without a null check.
 */
using FTM.Connectivity;
using FTM.Shared;
using FTM.Shared.Helpers;
using FTM.Shared.Services;
using FTM.UI.Extra.Properties;
using InstallerLib;
using InstallerLib.Registration;
using TaldaTor.Shared.LocationConfiguration;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using WebServiceProxies;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.API3.Exception;
using static WebServiceProxies.FTMSecurity;

using FTM.Shared.Controls.WPFValidation;
using System.Windows;

namespace FTM.UI.Extra.Registration.ViewModels
{
    /// <summary>
    /// Errors are stored by property name. Null is the key for form-level errors such as no
    /// internet, and Password is the key for a credential error. ConnectIsActive and CancelIsActive
    /// are turned off while a credential check is running.
    /// </summary>
    public class LoginSmallVM : FTM.Shared.ViewModels.ViewModelBase, INotifyDataErrorInfo
    {
        #region Fields

        /// <summary>
        /// Passed to ShowHelp as a Topic, so the help file opens at this page.
        /// </summary>
        const string HelpTopic = @"/z_CS_Help/Login.htm";
        private string _fenberaLogin;
        private SecureString _fenberaPassword;
        private bool _allowToSaveFenberaCredentials;
        private ICommand _helpCommand;
        private ConnectionManager _manager;
        /// <summary>
        /// Both flags start true, so the buttons are enabled before any connection state has been
        /// reported.
        /// </summary>
        private bool _connectIsActive = true;
        private bool _cancelIsActive = true;

        private RelayCommand _cancelLogin;
        private RelayCommand _loginCommand;
        private RelayCommand _createAccountCommand;
        private readonly NotifyDataErrorInfoImpl _notifyDataErrorInfoImpl;
        #endregion

        #region Constructor

        public LoginSmallVM()
        {
            // Re-raises the helper's changes with this view model as the sender, so a bound view
            // sees the change coming from the object it is bound to.
            _notifyDataErrorInfoImpl = new NotifyDataErrorInfoImpl(
                (sender, e) => ErrorsChanged?.Invoke(this, e));
            _helpCommand = new RelayCommand(Help);
            // A missing saved login becomes an empty string, which keeps LoginCanExecute false
            // until the user types.
            Login = !string.IsNullOrEmpty(Shared.Settings.Default.AncUN) ? Shared.Settings.Default.AncUN : "";
            // The password is restored only when storing is switched on and a stored value exists.
            // Otherwise it stays null, which also keeps the login command disabled.
            Password = Shared.Settings.Default.AncStoreCredentials &&
                       !string.IsNullOrEmpty(Shared.Settings.Default.AncPD) ?
                Shared.Helpers.SecureStringHelper.StringToSecureString(Shared.Settings.Default.AncPD) :
                null;
            AllowToSaveFenberaCredentials = Shared.Settings.Default.AncStoreCredentials;
        }

        #endregion

        #region Commands

        public void Help()
        {
            HelpUtility.ShowHelp(Utils.GetHelpFilePath(), System.Windows.Forms.HelpNavigator.Topic, HelpTopic);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Must be set by the owner. While it is null, connection-state events are ignored, so
        /// neither the no-internet error nor ConnectIsActive is updated.
        /// </summary>
        public Dispatcher Dispatcher { get; set; }

        public Uri ForgotURL
        {
            get { return LocationProvider.Current.FenberaForgetPasswordURL; }
        }


        /// <summary>
        /// Gets/sets the Fenbera login.
        /// </summary>
        public string Login
        {
            get
            {
                return _fenberaLogin;
            }
            set
            {
                // An equal value returns early, so any errors stay and no change is raised.
                if (_fenberaLogin == value)
                {
                    return;
                }
                // Editing the field drops any error stored under its own name before the new value
                // is stored.
                _notifyDataErrorInfoImpl.ClearError(nameof(Login));
                _fenberaLogin = value;
                RaisePropertyChanged("Login");
                // Reading LoginCommand here creates it on first use, so the constructor's prefill
                // already builds the command.
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets/sets the Fenbera password.
        /// </summary>
        public SecureString Password
        {
            get { return _fenberaPassword; }
            set
            {
                // Compares references, not content. A new SecureString with the same characters
                // still counts as a change.
                if (ReferenceEquals(_fenberaPassword , value))
                {
                    return;
                }
                // Removes the PasswordNotRecognized error that LoginExecute adds, as soon as the
                // user changes the password.
                _notifyDataErrorInfoImpl.ClearError(nameof(Password));
                _fenberaPassword = value;
                RaisePropertyChanged("Password");
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// True to save Fenbera credentials in plaintext , false - otherwise.
        /// </summary>
        public bool AllowToSaveFenberaCredentials
        {
            get { return _allowToSaveFenberaCredentials; }
            set
            {
                if (_allowToSaveFenberaCredentials == value)
                {
                    return;
                }

                _allowToSaveFenberaCredentials = value;

                RaisePropertyChanged("AllowToSaveFenberaCredentials");
            }
        }

        /// <summary>
        /// Gets help command.
        /// </summary>
        public ICommand HelpCommand
        {
            get
            {
                return _helpCommand;
            }
        }


        /// <summary>
        /// Gets cancel login command; performs cancel login.
        /// </summary>
        public RelayCommand DoCancelLogin
        {
            get
            {
                // Built on first access and cached. It only raises OnLoginCancel and leaves all
                // other state as it is.
                return _cancelLogin ?? (_cancelLogin = new RelayCommand(() => {
                    OnLoginCancel();
                }
            ));
            }
        }
        
        /// <summary>
        /// Gets login command; performs login Fenbera.
        /// </summary>
        public RelayCommand LoginCommand
        {
            get
            {
                return _loginCommand ??
                       (_loginCommand =
                           new RelayCommand(LoginExecute, LoginCanExecute));
            }
        }
        public bool DoesAccountNotExist
        {
            get
            {
                // True for every state except haveAccountInfo, including the unknown state.
                return RegistrationTools.RegistrationStateInfo != RegistrationTools.RegistrationStateInfoType.haveAccountInfo;
            }
        }

        public string TrialText
        {
            get
            {
                // Swaps each ASCII hyphen for a non-breaking hyphen (U+2011), so the title cannot
                // wrap at a hyphen.
                return Resources.LoginSmallTrialTitleNotWrapped
                    .Replace("-", "‑");
            }
        }

        /// <summary>
        /// There is no equality check, so every assignment raises a change, even one with the same
        /// value.
        /// </summary>
        public bool CancelIsActive
        {
            get
            {
                return _cancelIsActive;
            }
            set
            {
                _cancelIsActive = value;
                RaisePropertyChanged("CancelIsActive");
            }
        }
       
        public bool ConnectIsActive
        {
            get
            {
                return _connectIsActive;
            }
            set
            {
                _connectIsActive = value;
                RaisePropertyChanged("ConnectIsActive");
            }
        }
        /// <summary>
        /// Each call adds one more handler, and handlers are never removed. The event can arrive on
        /// any thread, so the work is queued to Dispatcher with BeginInvoke, which runs it later
        /// and does not wait.
        /// </summary>
        public void SetConnectionManager(ConnectionManager manager)
        {
            _manager = manager;
            _manager.ConnectionStateChangedEvent +=
                    (s, arg) =>
                    {
                        if (Dispatcher == null)
                        {
                            return;
                        }
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // Removing the form-level error first stops the no-internet message
                            // from being added twice, and lets it disappear once the connection
                            // comes back.
                            _notifyDataErrorInfoImpl.ClearError(null);
                            if (arg.CurrentState == ConnectionState.NoInternet)
                            {
                                ConnectIsActive = false;
                                _notifyDataErrorInfoImpl.AddError(null, GlobalStrings.NoInternetConnection);
                            }
                            else
                            {
                                ConnectIsActive = true;
                            }
                        }));
                    };
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Runs in this order: clear the errors, disable both buttons, take a plain copy of the
        /// password, stop early when offline, then check on a pool thread. On success it saves the
        /// settings, updates the registration state and raises OnLoginSuccess. On failure it adds
        /// an error. Being async void, any exception that escapes the outer catches would reach the
        /// synchronization context.
        /// </summary>
        private async void LoginExecute()
        {
            // Clears errors under every key, unlike the connection handler, which clears only the
            // form-level error.
            _notifyDataErrorInfoImpl.ClearAllErrors();
            ConnectIsActive = false;
            CancelIsActive = false;

            var login = Login;
            if (!String.IsNullOrEmpty(UserWorkFlow.Instance.UserLoginName))
            {
                var _ = UserWorkFlow.Instance.UserLoginName;
            }
            var uLogin = login;
            // A plain string is needed because SetCredentials and the saved settings both take
            // strings. The task closure captures the copy.
            var uPwd = Shared.Helpers.SecureStringHelper.DangerousSecureStringToString(Password);

            try
            {
                // Stops before any network call. CancelIsActive is restored, and
                // GetStateOfConnectButton returns false here, so Connect stays disabled until the
                // connection state changes.
                if (_manager.ConnectionState == ConnectionState.NoInternet)
                {
                    _notifyDataErrorInfoImpl.AddError(null, GlobalStrings.NoInternetConnection);
                    ConnectIsActive = GetStateOfConnectButton();
                    CancelIsActive = true;
                    return;
                }
                // StartNew runs the blocking calls on the thread pool. The await resumes on the
                // captured context, so the property setters that follow run where LoginExecute was
                // started.
                var ans = await Task<bool>.Factory.StartNew(() =>
                {
                    var result = false;
                    try
                    {
                        FTMSecurity.SetCredentials(uLogin, uPwd, true);
                        FTMSecurity.CheckSubscriptionStatus();
                        result = true;
                    }
                    catch (API3AuthorizationConnectionFailureException)
                    {
                        // Rethrows so the failure passes through the await to the outer handler
                        // and is shown as no internet, not as a wrong password.
                        throw;
                    }
                    catch (System.Exception)
                    {
                        // Any other failure, from either call, is turned into false and handled
                        // below as an unrecognized password.
                        result = false;
                    }
                    return result;
                });
                // Turns both buttons back on before branching. The failure branch may then turn
                // Connect off again.
                EnableConnectAndCancel();
                if (ans)
                {
                    Shared.Settings.Default.AncUN = uLogin;
                    // The password is kept only when the user opted in. Otherwise an empty string
                    // overwrites any password stored earlier.
                    Shared.Settings.Default.AncPD = AllowToSaveFenberaCredentials ? uPwd : string.Empty;
                    Shared.Settings.Default.AncStoreCredentials = AllowToSaveFenberaCredentials;
                    Shared.Settings.Default.Save();

                    // Changes the state only when it is neither account state yet. For example,
                    // unknown becomes haveAccountInfo when HasSubscription is true, and
                    // foundAccountWithoutTrialAvailable when it is false.
                    if (RegistrationTools.RegistrationStateInfo != RegistrationTools.RegistrationStateInfoType.foundAccountWithoutTrialAvailable
                        && RegistrationTools.RegistrationStateInfo != RegistrationTools.RegistrationStateInfoType.haveAccountInfo)
                    {
                        RegistrationTools.RegistrationStateInfo = HasSubscription ?
                         RegistrationTools.RegistrationStateInfoType.haveAccountInfo : RegistrationTools.RegistrationStateInfoType.foundAccountWithoutTrialAvailable;
                    }
                    // Raised only after the settings have been saved.
                    OnLoginSuccess();
                }
                else
                {
                    // The connection is checked again, because it may have dropped during the
                    // check. That failure then reads as no internet and not as a bad password.
                    if (_manager.ConnectionState == ConnectionState.NoInternet)
                    {
                        _notifyDataErrorInfoImpl.AddError(null, GlobalStrings.NoInternetConnection);
                    }
                    else
                    {
                        // Stored under Password, so the error appears on the password field, and
                        // the setter removes it on the next edit.
                        _notifyDataErrorInfoImpl.AddError(nameof(Password), GlobalStrings.PasswordNotRecognized);
                    }
                    ConnectIsActive = GetStateOfConnectButton();
                }
            }
            catch (API3AuthorizationConnectionFailureException)
            {
                _notifyDataErrorInfoImpl.AddError(null, GlobalStrings.NoInternetConnection);
                EnableConnectAndCancel();
            }
            catch (System.Exception)
            {
                // Unexpected failures only restore the buttons and add no error message.
                ConnectIsActive = GetStateOfConnectButton();
                CancelIsActive = true;
            }
        }

        private void EnableConnectAndCancel()
        {
            ConnectIsActive = true;
            CancelIsActive = true;
        }

        private bool GetStateOfConnectButton()
        {
            // Connect stays disabled only while the manager reports NoInternet.
            return _manager.ConnectionState != ConnectionState.NoInternet;
        }

        private bool LoginCanExecute()
        {
            // Needs a non-empty login and a non-null password of at least one character.
            return !String.IsNullOrEmpty(Login) && Password != null && Password.Length > 0;
        }

        #endregion
        #region CreateAccount
        public RelayCommand CreateAccountCommand
        {
            get
            {
                return _createAccountCommand ?? (_createAccountCommand =
                    new RelayCommand(CreateAccountExecute));
            }
        }
        private void CreateAccountExecute()
        {
            // Sends the user to the trial sign-up page in the browser, and changes no state here.
            Utils.OpenUrlInBrowser(TrialUtils.GetTrialLink());
        }
        public delegate void OnLoginCancelled();
        /// <summary>
        /// Raised by DoCancelLogin.
        /// </summary>
        public event OnLoginCancelled OnLoginCancel;
        public delegate void OnLoginFinished();
        /// <summary>
        /// Raised by LoginExecute after the credentials are accepted and the settings are saved.
        /// </summary>
        public event OnLoginFinished OnLoginSuccess;
        #region INotifyDataErrorInfo Members
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        public bool HasErrors
        {
            get { return _notifyDataErrorInfoImpl.HasErrors; }
        }
        public IEnumerable GetErrors(string propertyName)
        {
            return _notifyDataErrorInfoImpl.GetErrors(propertyName);
        }
        #endregion
        #endregion
    }


    /// <summary>
    /// The Login step of the registration wizard. Login, Password and the save flag live in the
    /// shared context, so their values survive moving between steps. LoginState records how the
    /// user left this step.
    /// </summary>
    public class LoginVM : RegistrationBaseVM, IWorkItemDependency
    {
        #region Fields

        Microsoft.Practices.CompositeUI.WorkItem _workItem;

        private string _errorMessage;
        private bool _errorOccured;

        private RelayCommand _remindMeLaterCommand;
        private RelayCommand _logoutCommand;
        private RelayCommand _continueCommand;
        private RelayCommand _loginCommand;
        private RelayCommand _createAccountCommand;

        /// <summary>
        /// Starts as None. RemindMeLaterExecute sets it to Cancel or CanceledByUser, and
        /// ContinueExecute sets it to Connect.
        /// </summary>
        internal LoginState LoginState { get; set; }

        #endregion
       
        #region Constructor

        public LoginVM(IRegistrationSharedContext c, Microsoft.Practices.CompositeUI.WorkItem workItem)
            : base(c)
        {
            LoginState = LoginState.None;
            WorkItem = workItem;
            // Subscribes to the static LoginChanged event, so the IsLoggedIn binding refreshes
            // when login state changes anywhere in the application.
            FTMSecurity.LoginChanged += FTMSecurity_LoginChanged;
        }

        #endregion

        #region Properties

        public override RegistrationSteps ImplementedStep
        {
            get { return RegistrationSteps.Login; }
        }

        #region IWorkItemDependency Members

        public Microsoft.Practices.CompositeUI.WorkItem WorkItem
        {
            get { return _workItem; }
            set { _workItem = value; }
        }

        #endregion

        /// <summary>
        /// Gets login error message.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged("ErrorMessage");
            }
        }

        /// <summary>
        /// True if user is logged in , false - otherwise.
        /// </summary>
        public bool IsLoggedIn
        {
            get { return FTMSecurity.IsLoggedIn; }
        }

        /// <summary>
        /// True if error occurs on Login step , false - otherwise.
        /// </summary>
        public bool ErrorOccured
        {
            get { return _errorOccured; }

            set
            {
                _errorOccured = value;
                RaisePropertyChanged("ErrorOccured");
            }
        }
        /// <summary>
        /// Gets URL for Fenbera web-site.
        /// </summary>
        public Uri FenberaURL
        {
            // Builds a new Uri on every read. A link that is not a valid absolute URI throws
            // UriFormatException from the getter.
            get { return new Uri(TrialUtils.GetTrialLink()); }
        }

        /// <summary>
        /// Gets URL for Fenbera "Learn more" web-site.
        /// </summary>
        public Uri LearnMoreURL
        {
            // Returns the same trial link as FenberaURL.
            get { return new Uri(TrialUtils.GetTrialLink()); }
        }

        /// <summary>
        /// Gets URL for Fenbera "Forgot password" web-site.
        /// </summary>
        public Uri ForgotURL
        {
            get { return LocationProvider.Current.FenberaForgetPasswordURL; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Reloads the saved values each time the step is shown. Unlike LoginSmallVM, the password
        /// stays a plain string. The setters write into the shared context and clear ErrorOccured.
        /// </summary>
        public override void Show()
        {
            Login = !string.IsNullOrEmpty(Shared.Settings.Default.AncUN) ? Shared.Settings.Default.AncUN : "";
            Password = Shared.Settings.Default.AncStoreCredentials &&
                       !string.IsNullOrEmpty(Shared.Settings.Default.AncPD) ?
                Shared.Settings.Default.AncPD :
                null;
            AllowToSaveFenberaCredentials = Shared.Settings.Default.AncStoreCredentials;
        }

        /// <summary>
        /// When the shared context asks for registration, the collected registration info is sent
        /// without waiting. Any exception is caught and ignored, so hiding the step always
        /// finishes.
        /// </summary>
        public override void Hide()
        {
            if (_sharedContext.Register)
            {
                try
                {
                    Dictionary<string, string> regInfo = RegistrationTools.GetRegistrationInfo();
                    if (regInfo != null)
                        RegistrationTools.SendRegistrationFormAsync(regInfo);
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// The three text properties below use the same test. On a first visit, not yet cancelled
        /// by the user and not a manual registration, they show the remind-me-later wording.
        /// Otherwise they show the not-now or connect-later wording.
        /// </summary>
        public string RemindButtonContent
        {
            get
            {
                if(RegistrationTools.FenberaRegistrationResult != InstallerLib.Registration.FenberaRegistrationResult.CancelledByUser
                   && !_sharedContext.IsManualRegistration)
                {
                    return Properties.Resources.RemindMeLaterButtonTitle;
                }
                else
                {
                    return Properties.Resources.NotNowButtonTitle;
                }
            }
        }
        public string RemindLaterTitle
        {
            get
            {
                if (RegistrationTools.FenberaRegistrationResult != InstallerLib.Registration.FenberaRegistrationResult.CancelledByUser
                    && !_sharedContext.IsManualRegistration)
                {
                    return Properties.Resources.RemindMeLater;
                }
                else
                {
                    return Properties.Resources.ConnectLaterTitle;
                }
            }
        }
        public string RemindLaterDescription
        {
            get
            {
                if (RegistrationTools.FenberaRegistrationResult != InstallerLib.Registration.FenberaRegistrationResult.CancelledByUser
                    && !_sharedContext.IsManualRegistration)
                {
                    return Properties.Resources.RemindMeLaterTitle;
                }
                else
                {
                    return Properties.Resources.ConnectLaterDescriptionFenbera;
                }
            }
        }

        public override string Title
        {
            get
            {
                return Properties.Resources.FTM_Registration;
            }
        }
        /// <summary>
        /// Gets/sets the Fenbera login.
        /// </summary>
        public string Login
        {
            get
            {
                return _sharedContext.FenberaLogin;
            }
            set
            {
                if (_sharedContext.FenberaLogin == value)
                {
                    return;
                }

                // Any edit hides the previous error before the new value is stored.
                ErrorOccured = false;
                _sharedContext.FenberaLogin = value;
                RaisePropertyChanged("Login");
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets/sets the Fenbera password.
        /// </summary>
        public string Password
        {
            get { return _sharedContext.FenberaPassword; }
            set
            {
                if (_sharedContext.FenberaPassword == value)
                {
                    return;
                }

                ErrorOccured = false;
                _sharedContext.FenberaPassword = value;
                RaisePropertyChanged("Password");
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// True to save Fenbera credentials in plaintext , false - otherwise.
        /// </summary>
        public bool AllowToSaveFenberaCredentials
        {
            get { return _sharedContext.AllowToSaveFenberaCredentials; }
            set
            {
                if (_sharedContext.AllowToSaveFenberaCredentials == value)
                {
                    return;
                }
                _sharedContext.AllowToSaveFenberaCredentials = value;
                RaisePropertyChanged("AllowToSaveFenberaCredentials");
            }
        }

        /// <summary>
        /// Gets remind me later command; cancels registration.
        /// </summary>
        public RelayCommand RemindMeLaterCommand
        {
            get
            {
                return _remindMeLaterCommand ?? (_remindMeLaterCommand =
                    new RelayCommand(RemindMeLaterExecute));
            }
        }

        /// <summary>
        /// Cancelling has two stages. The first press sets CancelledByUser, which gives
        /// LoginState.CanceledByUser. A press when the result is already CancelledByUser, or in a
        /// manual registration, sets Canceled, which gives LoginState.Cancel.
        /// </summary>
        private void RemindMeLaterExecute()
        {
            if (RegistrationTools.FenberaRegistrationResult == InstallerLib.Registration.FenberaRegistrationResult.CancelledByUser
                || _sharedContext.IsManualRegistration)
            {
                RegistrationTools.FenberaRegistrationResult = InstallerLib.Registration.FenberaRegistrationResult.Canceled;
            }
            else
            {
                RegistrationTools.FenberaRegistrationResult = InstallerLib.Registration.FenberaRegistrationResult.CancelledByUser;
            }
            LoginState = RegistrationTools.FenberaRegistrationResult == FenberaRegistrationResult.Canceled
                ? LoginState.Cancel: LoginState.CanceledByUser;
            var fsStatus = RegistrationTools.FamilySearchRegistrationResult;
            // The null-conditional chain gives null when there is no WorkItem, no services or no
            // cloud service, and that branch is then skipped.
            var icloud = this.WorkItem?.Services?.Get<global::Sync.SMK.ICloudSyncService>();


            // The next step is chosen in this order: FamilySearchLogin unless FamilySearch was
            // skipped or cancelled (a manual registration always goes there), then MyRecording
            // when the cloud service is logged in and the flag is set, and otherwise the Done
            // command, which goes to SignUp.
            if ((fsStatus != FSRegistrationResult.Skiped && fsStatus != FSRegistrationResult.Canceled) || _sharedContext.IsManualRegistration)
                _sharedContext.Go(RegistrationSteps.FamilySearchLogin);
            else if (icloud != null && icloud.IsLoggedIn && Shared.Settings.Default.ShowAboutTVWebView)
            {
                // The flag is cleared and saved before moving on, so MyRecording is reached
                // through this path only once.
                Shared.Settings.Default.ShowAboutTVWebView = false;
                Shared.Settings.Default.Save();
                _sharedContext.Go(RegistrationSteps.MyRecording);  
            }
            else
                DoneCommand.Execute(this);

            // Runs after whichever navigation was chosen above, and records Login as the startup
            // step.
            RegistrationDialogOptions.Instance.SetStartupOptions(RegistrationSteps.Login);
        }

        /// <summary>
        /// Gets connected Fenbera account login.
        /// </summary>
        public string ConnectedFenberaAccount
        {
            get
            {
                if (IsLoggedIn)
                {
                    // Any missing link in the chain gives null, and the property then returns an
                    // empty string.
                    string accountStr = FTMSecurity.GetCredentials()?.UserName?.UserName;
                    if (!string.IsNullOrEmpty(accountStr))
                    {
                        // Gives the localized prefix, a space, the account name and a final
                        // period.
                        return $"{GlobalStrings.RegistrationLoggedInFenbera} {accountStr}.";
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets logout command; performs logout Fenbera.
        /// </summary>
        public RelayCommand LogoutCommand
        {
            get
            {
                return _logoutCommand ??
                       (_logoutCommand =
                           new RelayCommand(LogoutExecute, LogoutCanExecute));
            }
        }

        private void LogoutExecute()
        {
            if (IsLoggedIn)
            {
                // Only logs out when logged in. The LoginChanged handler then refreshes
                // IsLoggedIn.
                FTMSecurity.Logout();
            }
        }

        private bool LogoutCanExecute()
        {
            // Always true, so Logout is always enabled; it does nothing when no one is logged in.
            return true;
        }

        /// <summary>
        /// Gets continue command; continues registration process.
        /// </summary>
        public RelayCommand ContinueCommand
        {
            get
            {
                return _continueCommand ?? (_continueCommand =
                    new RelayCommand(ContinueExecute));
            }
        }

        private void ContinueExecute()
        {
            // ContinueExecute is also called after a successful LoginExecute, so both paths mark
            // the account as already existing.
            LoginState = LoginState.Connect;
            RegistrationTools.FenberaRegistrationResult =
                FenberaRegistrationResult.IAlreadyHaveAnFenberaAccount;
            // The registration state is classified only when the dialog was not opened at a
            // startup step, or when the state is still unknown.
            if (!IsLoginStartupOptions || RegistrationTools.RegistrationStateInfo == RegistrationTools.RegistrationStateInfoType.unknown)
            {
                if (!HasSubscription)//If account otherwise skip LoginSuccess step
                {
                    RegistrationTools.RegistrationStateInfo =
                      RegistrationTools.RegistrationStateInfoType.foundAccountWithoutTrialAvailable;
                    _sharedContext.Go(RegistrationSteps.AccountExists);
                }
                else
                {
                    RegistrationTools.RegistrationStateInfo = RegistrationTools.RegistrationStateInfoType.haveAccountInfo;
                }
            }

            // Runs on every path, including after the AccountExists navigation above.
            _sharedContext.Go(RegistrationSteps.FamilySearchLogin);
        }

        /// <summary>
        /// Gets login command; performs login Fenbera.
        /// </summary>
        public RelayCommand LoginCommand
        {
            get
            {
                return _loginCommand ??
                       (_loginCommand =
                           new RelayCommand(LoginExecute, LoginCanExecute));
            }
        }

        /// <summary>
        /// Login and Password are not passed to MakeLogin. The singleton carries out the sign-in
        /// itself.
        /// </summary>
        private void LoginExecute()
        {
            ErrorOccured = false;
            // When ConnectionManager is null, the comparison is false and the login attempt goes
            // ahead.
            if (RegistrationDialog.ConnectionManager?.ConnectionState == ConnectionState.NoInternet)
            {
                ErrorOccured = true;
                ErrorMessage = GlobalStrings.NoInternetConnection;
                CustomMessageBoxes.FenberaCustomMessageBoxHelper.ShowNoNetworkAlert(
                    _workItem.Services.Get<FTM.UI.Common.Services.IFTMMessageBoxService>());

                // Returns before DialogEnabled is changed, so the finally below does not run for
                // this case.
                return;
            }
            DialogEnabled = false;
            // Set in advance so that any failure without a more specific message shows the
            // unrecognized-password text.
            ErrorMessage = GlobalStrings.PasswordNotRecognized;
            var login = Login;
            if (!String.IsNullOrEmpty(UserWorkFlow.Instance.UserLoginName))
            {
                var _ = UserWorkFlow.Instance.UserLoginName;
            }

            try
            {
                var signedIn = false;

                // The inner catch-all turns every MakeLogin failure, including connection
                // failures, into signedIn false with the preset message. The outer catches
                // therefore see only exceptions raised by ContinueExecute.
                try
                {
                    API3OpenID.Instance.MakeLogin();
                    signedIn = true;
                    
                }
                catch(API3AuthorizationTokenException)
                {
                    signedIn = false;
                }
                catch
                {
                    signedIn = false;
                }

                if (signedIn)
                {
                    ContinueExecute();
                    // The finally still runs on this return, so the dialog is enabled again after
                    // navigating.
                    return;
                }

                ErrorOccured = true;
            }
            catch (API3AuthorizationConnectionFailureException)
            {
                ErrorOccured = true;
                ErrorMessage = GlobalStrings.NoInternetConnection;
            }
            catch (API3AuthorizationTokenException)
            {
                if (RegistrationDialog.ConnectionManager.ConnectionState == ConnectionState.NoInternet)
                {
                    ErrorMessage = GlobalStrings.NoInternetConnection;
                }
                ErrorOccured = true;
            }
            catch (System.Exception)
            {
                ErrorOccured = true;
            }
            finally
            {
                // Re-enables the dialog on every path after the offline check, whether the login
                // succeeded or failed.
                DialogEnabled = true;
            }
        }

        private bool LoginCanExecute()
        {
            // Always true, so the button stays enabled even with empty fields.
            return true;
        }
        #endregion Commands

        #region CreateAccount
        public RelayCommand CreateAccountCommand
        {
            get
            {
                return _createAccountCommand ?? (_createAccountCommand =
                    new RelayCommand(CreateAccountExecute));
            }
        }
        private void CreateAccountExecute()
        {
            // Unlike LoginSmallVM, this opens the AccountExists wizard step instead of a browser.
            _sharedContext.Go(RegistrationSteps.AccountExists);
        }
        #endregion

        #region Private methods
        void FTMSecurity_LoginChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged("IsLoggedIn");
        }


        #endregion
}

    /// <summary>
    /// Base class for the wizard steps. Each step names its ImplementedStep, and Show and Hide are
    /// called as the step appears and goes away. Navigation goes through _sharedContext with Go and
    /// Back.
    /// </summary>
    public abstract class RegistrationBaseVM : FTM.Shared.ViewModels.ViewModelBase, IDataErrorInfo
    {
        #region Fields

        protected readonly IRegistrationSharedContext _sharedContext;

        private RelayCommand _backCommand;
        private RelayCommand _doneCommand;

        public abstract RegistrationSteps ImplementedStep { get; }

        public abstract void Show();

        public abstract void Hide();

        #endregion

        #region Constructor

        protected RegistrationBaseVM(IRegistrationSharedContext ctx)
        {
            _sharedContext = ctx;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Starts true. Steps set it to false during blocking work such as a sign-in.
        /// </summary>
        private bool _dialogEnabled = true;
        /// <summary>
        /// Sets or unsets window interaction readiness
        /// </summary>
        public virtual bool DialogEnabled
        {
            get
            {
                return _dialogEnabled;
            }
            set
            {
                _dialogEnabled = value;
                RaisePropertyChanged("DialogEnabled");
            }
        }

        /// <summary>
        /// Gets registration step title.
        /// </summary>
        public virtual string Title
        {
            get
            {
                return Properties.Resources.FTM_Registration;
            }
        }

        public bool IsLoginStartupOptions
        {
            // True whenever any startup step is set, not only the Login step.
            get { return RegistrationDialogOptions.Instance.StartAtStep != RegistrationSteps.NotSet; }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Gets back command; returns to previous registration step.
        /// </summary>
        public RelayCommand BackCommand
        {
            get
            {
                return _backCommand ?? (_backCommand =
                    new RelayCommand(BackExecute));
            }
        }

        virtual protected void BackExecute()
        {
            // Subclasses may override this to change what Back does.
            _sharedContext.Back();
        }

        /// <summary>
        /// Gets done command; performs registration and completes wizard.
        /// </summary>
        public RelayCommand DoneCommand
        {
            get
            {
                return _doneCommand ?? (_doneCommand =
                    new RelayCommand(DoneExecute));
            }
        }
        virtual protected void DoneExecute()
        {
            // Subclasses that do not override this are sent to SignUp, which is also where
            // RemindMeLaterExecute ends up through DoneCommand.
            _sharedContext.Go(RegistrationSteps.SignUp);
        }
        #endregion

        #region IDataErrorInfo Members

        public string Error
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The indexer from IDataErrorInfo. An empty string means the property is valid. Subclasses
        /// add checks by overriding Validate.
        /// </summary>
        public string this[string columnName]
        {
            get { return Validate(columnName); }
        }

        virtual protected string Validate(string propertyName)
        {
            return string.Empty;
        }

        #endregion

        #region Pinning

        /// <summary>
        /// Pinning is off by default. Subclasses override both members to support it.
        /// </summary>
        virtual public bool Pin()
        {
            return false;
        }

        virtual public bool IsPinned
        {
            get { return false; }
        }

        #endregion
    }
}
