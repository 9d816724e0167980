/*
 * Drives a compact sign-in form. Login and Password start from the saved settings, and editing
 * either one clears the error and re-evaluates LoginCommand. SetConnectionManager must be called
 * before a login runs, because LoginExecute, GetStateOfConnectButton and GetErrorMessage all read
 * _manager's ConnectionState. LoginExecute checks the credentials on a background task, then
 * stores them and raises OnLoginSuccess, or shows an error. ConnectIsActive, CancelIsActive,
 * ErrorOccured and ErrorMessage drive the view, and both login and connectivity changes update
 * them.
 */
using FTM.Connectivity;
using FTM.Shared;
using FTM.UI.Extra.Properties;
using InstallerLib;
using InstallerLib.Registration;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Threading;
using WebServiceProxies;
using WebServiceProxies.API3.Exception;

namespace FTM.UI.Extra.Registration.ViewModels
{
    public class LoginSmallVM : BaseVM
    {
        private bool _errorOccured;
        private string _errorMessage;

        /// <summary>
        /// If this is null when the connection state changes, the handler in SetConnectionManager
        /// ignores the change, so set it before relying on offline and online updates.
        /// </summary>
        public Dispatcher Dispatcher { get; set; }

        public delegate void OnLoginFinished();
        public delegate void OnLoginCancelled();

        private void ShowNoInternetConnectionMessage()
        {
            ErrorOccured = true;
            ErrorMessage = GlobalStrings.NoInternetConnection;
        }

        public event OnLoginFinished OnLoginSuccess;
        public event OnLoginCancelled OnLoginCancel;

        ConnectionManager _manager;

        public void SetConnectionManager(ConnectionManager manager)
        {
            _manager = manager;
            // The handler is attached on every call and never removed, so each call adds one more
            // subscription on the given manager.
            _manager.ConnectionStateChangedEvent +=
            new ConnectionStateChangedEventHandler(delegate (object s, ConnectionStateChangedEventArgs arg)
            {
                if (Dispatcher == null)
                {
                    return;
                }

                // BeginInvoke queues the update on the dispatcher's thread, so the bound
                // properties are changed on that thread and not on the one that raised the event.
                Dispatcher.BeginInvoke((Action)delegate
                {
                    if (arg.CurrentState == ConnectionState.Offline)
                    {
                        ConnectIsActive = false;
                        ShowNoInternetConnectionMessage();
                    }
                    else
                    {
                        // Coming back online clears the flag but keeps the old ErrorMessage text;
                        // only ErrorOccured decides whether it is shown.
                        ConnectIsActive = true;
                        ErrorOccured = false;
                    }

                });
            });
        }

        public string ErrorMessage
        {
            get =>
                _errorMessage;
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        public bool ErrorOccured
        {
            get =>
                _errorOccured;
            set
            {
                _errorOccured = value;
                RaisePropertyChanged(() => ErrorOccured);
            }
        }

        string _fenberaLogin = "";
        string _fenberaPassword = "";
        private bool _allowToSaveFenberaCredentials;
        private bool _connectIsActive = true;
        private bool _cancelIsActive = true;

        /// <summary>
        /// A saved password is only loaded when a saved login also exists, so a password stored on
        /// its own is ignored.
        /// </summary>
        public LoginSmallVM()
        {
            if (!string.IsNullOrEmpty(Settings.Default.AncUN))
            {
                Login = Settings.Default.AncUN;
                if (!string.IsNullOrEmpty(Settings.Default.AncPD))
                {
                    Password = Settings.Default.AncPD;
                }
            }

            AllowToSaveFenberaCredentials = true;
        }

        public Uri ForgotURL => new Uri(string.Format(Resources.ForgotURL, Shared.Utils.GetLocalizedFenberaHost()));

        public string Login
        {
            get =>
                _fenberaLogin;
            set
            {
                // Returning on an unchanged value keeps a rebinding of the same text from clearing
                // a visible error.
                if (_fenberaLogin == value)
                {
                    return;
                }

                ErrorOccured = false;
                _fenberaLogin = value;
                RaisePropertyChanged(() => Login);
                // LoginCanExecute depends on both fields, so the command must be re-queried after
                // either one changes.
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public string Password
        {
            get =>
                _fenberaPassword;
            set
            {
                if (_fenberaPassword == value)
                {
                    return;
                }

                ErrorOccured = false;
                _fenberaPassword = value;
                RaisePropertyChanged(() => Password);
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public bool AllowToSaveFenberaCredentials
        {
            get =>
                _allowToSaveFenberaCredentials;
            set
            {
                if (_allowToSaveFenberaCredentials == value)
                {
                    return;
                }

                _allowToSaveFenberaCredentials = value;
                RaisePropertyChanged(() => AllowToSaveFenberaCredentials);
            }
        }

        private RelayCommand _cancelLogin;
        public RelayCommand DoCancelLogin =>
            _cancelLogin ?? (_cancelLogin = new RelayCommand(() => OnLoginCancel()));

        private RelayCommand _loginCommand;
        public RelayCommand LoginCommand => _loginCommand ?? (_loginCommand = new RelayCommand(LoginExecute, LoginCanExecute));

        /// <summary>
        /// This is true for every registration state except StartSubscription, including None and
        /// Trial.
        /// </summary>
        public bool DoesAccountNotExist => RegistrationTools.RegistrationStateInfo != RegistrationTools.RegistrationStateInfoType.StartSubscription;

        /// <summary>
        /// Ordinary hyphens are replaced by non-breaking hyphens, so the title cannot wrap at them.
        /// </summary>
        public string TrialText => Resources.LoginSmallTrialTitleNotWrapped.Replace("-", "‑");

        public bool CancelIsActive
        {
            get => _cancelIsActive;
            set
            {
                _cancelIsActive = value;
                RaisePropertyChanged(() => CancelIsActive);
            }
        }

        public bool ConnectIsActive
        {
            get => _connectIsActive;
            set
            {
                _connectIsActive = value;
                RaisePropertyChanged(() => ConnectIsActive);
            }
        }

        /// <summary>
        /// Both buttons are disabled for the whole attempt. Each exit path turns them back on,
        /// apart from Connect when offline.
        /// </summary>
        private async void LoginExecute()
        {
            ErrorOccured = false;
            ConnectIsActive = false;
            CancelIsActive = false;

            // The credentials are captured before the background work starts, so edits made during
            // the await do not change what is checked or saved.
            var uLogin = Login;
            var uPwd = Password;

            try
            {
                if (_manager.ConnectionState == ConnectionState.Offline)
                {
                    ShowNoInternetConnectionMessage();
                    // ConnectIsActive stays false here; the connection state handler turns it back
                    // on when the manager reports a state other than Offline.
                    CancelIsActive = true;
                    return;
                }

                // Inside the task every failure becomes false, except the connection failure,
                // which is rethrown and reaches the outer catch through the await.
                var result = await Task.Factory.StartNew(() =>
                {
                    bool isSuccess = false;
                    try
                    {
                        FTMSecurity.SetCredentials(uLogin, uPwd);
                        FTMSecurity.CheckSubscriptionStatus();
                        isSuccess = true;
                    }
                    catch (API3AuthorizationConnectionFailureException)
                    {
                        throw;
                    }
                    catch (Exception)
                    { }
                    return isSuccess;
                });

                EnableConnectAndCancel();
                if (result)
                {
                    Settings.Default.AncUN = uLogin;
                    // The login is always saved, but the password is replaced by an empty string
                    // unless saving is allowed, so the constructor will not prefill it.
                    Settings.Default.AncPD = AllowToSaveFenberaCredentials ? uPwd : string.Empty;
                    Settings.Default.Save();

                    // The state is only upgraded when it is neither Trial nor StartSubscription.
                    // For example, None becomes StartSubscription if FTMSecurity reports a
                    // subscription, and Trial otherwise.
                    if (RegistrationTools.RegistrationStateInfo != RegistrationTools.RegistrationStateInfoType.Trial &&
                        RegistrationTools.RegistrationStateInfo != RegistrationTools.RegistrationStateInfoType.StartSubscription)
                    {
                        RegistrationTools.RegistrationStateInfo = FTMSecurity.HasSubscription
                            ? RegistrationTools.RegistrationStateInfoType.StartSubscription
                            : RegistrationTools.RegistrationStateInfoType.Trial;
                    }

                    OnLoginSuccess();
                }
                else
                {
                    // A rejected check reads as an unrecognized password while online, and as no
                    // connection when the manager has gone offline in the meantime.
                    ErrorMessage = GetErrorMessage();
                    ConnectIsActive = GetStateOfConnectButton();
                    ErrorOccured = true;
                }
            }
            catch (API3AuthorizationConnectionFailureException)
            {
                ErrorMessage = GlobalStrings.NoInternetConnection;
                ErrorOccured = true;
                EnableConnectAndCancel();
            }
            catch (Exception)
            {
                // For any other failure no error text is shown; only the button states are
                // restored.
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
            return _manager.ConnectionState == ConnectionState.Offline ? false : true;
        }

        private string GetErrorMessage()
        {
            if (_manager.ConnectionState != ConnectionState.Offline)
            {
                return Resources.PasswordNotRecognized;
            }

            return GlobalStrings.NoInternetConnection;
        }
        /// <summary>
        /// Both fields must be non-empty; null counts as empty.
        /// </summary>
        private bool LoginCanExecute() => !string.IsNullOrEmpty(Login) && !string.IsNullOrEmpty(Password);

        private void CreateAccountExecute()
        {
            // Opens the trial link in the browser and does not change any state of this view
            // model.
            Utils.OpenUrlInBrowser(TrialUtils.GetTrialLink());
        }

        private RelayCommand _createAccountCommand;
        public RelayCommand CreateAccountCommand => _createAccountCommand ?? (_createAccountCommand = new RelayCommand(CreateAccountExecute));
    }
}
