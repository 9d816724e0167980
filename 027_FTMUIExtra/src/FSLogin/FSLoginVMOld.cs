/*
 * View model behind a credential login form: it holds the login and password, tracks whether the
 * login command may run, and reports failures through INotifyDataErrorInfo. The constructor
 * preloads its fields from Shared.Settings. SetConnectionManager must be called afterwards,
 * because LoginFSAction reads the manager without a null check. LoginFSAction runs
 * FamilySearchSecurity.SetCredentials on a worker task; on success it saves the settings and
 * raises OnLoginSuccess, and on failure it adds an error. Connection changes from the manager are
 * passed through Dispatcher and toggle ConnectIsActive and the no-connection error, and every
 * setter that affects CanDoLoginFS re-queries the login command.
 */
using FTM.Connectivity;
using FTM.Shared;
using FTM.Shared.Controls.WPFValidation;
using FTM.Shared.Helpers;
using FTM.Shared.ViewModels;
using TaldaTor.Shared.LocationConfiguration;
using System;
using System.Collections;
using System.ComponentModel;
using System.Security;
using System.Threading.Tasks;
using System.Windows.Threading;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.FamilySearch;

namespace FTM.UI.Extra.FSLogin
{
    public class FSLoginVMOld : ViewModelBase, INotifyDataErrorInfo
    {
        private string _login;

        private SecureString _password;

        private bool _agreeWithTermsOfUse;
        private bool _allowToSaveFSCredentials;

        private ConnectionManager _manager;

        public delegate void OnLoginFinished();

        public delegate void OnLoginCancelled();

        public event OnLoginFinished OnLoginSuccess;

        public event OnLoginCancelled OnLoginCancel;

        /// <summary>
        /// Connection events that arrive while this is null are ignored, not queued.
        /// </summary>
        public Dispatcher Dispatcher { get; set; }

        /// <summary>
        /// The handler posts its work with BeginInvoke, so the properties change on the
        /// dispatcher's thread after the event has returned. Disconnected disables Connect and
        /// shows NoInternetConnection; any other state enables Connect and clears the error.
        /// </summary>
        public void SetConnectionManager(ConnectionManager manager)
        {
            this._manager = manager;
            this._manager.ConnectionStateChangedEvent += delegate (object s, ConnectionStateChangedEventArgs arg)
            {
                if (this.Dispatcher == null)
                {
                    return;
                }
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    if (arg.CurrentState == ConnectionState.Disconnected)
                    {
                        this.ConnectIsActive = false;
                        // Errors under the null key are entity-level in INotifyDataErrorInfo;
                        // clearing that key first leaves only the no-connection message there.
                        this._notifyDataErrorInfoImpl.ClearError(null);
                        this._notifyDataErrorInfoImpl.AddError(null, GlobalStrings.NoInternetConnection);
                        DoLoginFS.RaiseCanExecuteChanged();
                    }
                    else
                    {
                        this.ConnectIsActive = true;
                        this._notifyDataErrorInfoImpl.ClearError(null);
                    }
                }));
            };
        }

        private bool _connectIsActive = true;
        private bool _cancelIsActive = true;
        /// <summary>
        /// A public field rather than a property, so changing it raises no notification; it decides
        /// whether a successful login also calls AutoSearchFSDialog.ShowDialogOnce.
        /// </summary>
        public bool CanShowAutoSearch = true;

        public FSLoginVMOld()
        {
            // Forwards the error store's change notices as this object's ErrorsChanged, with this
            // object as sender, so bindings see them.
            this._notifyDataErrorInfoImpl = new NotifyDataErrorInfoImpl(delegate (object sender, DataErrorsChangedEventArgs e)
            {
                EventHandler<DataErrorsChangedEventArgs> errorsChanged = this.ErrorsChanged;
                if (errorsChanged != null)
                {
                    errorsChanged(this, e);
                }
            });
            this.Login = ((!string.IsNullOrEmpty(Shared.Settings.Default.FsUN)) ? Shared.Settings.Default.FsUN : "");
            // The saved password is restored only when FsStoreCredentials is set and FsPD is
            // non-empty; otherwise Password stays null, which keeps the login command disabled.
            this.Password = ((Shared.Settings.Default.FsStoreCredentials && !string.IsNullOrEmpty(Shared.Settings.Default.FsPD)) ? Shared.Helpers.SecureStringHelper.StringToSecureString(FTM.Shared.Settings.Default.FsPD) : null);
            this.SaveCredentials = FTM.Shared.Settings.Default.FsStoreCredentials;
        }

        public string Login
        {
            get
            {
                return this._login;
            }
            set
            {
                this._login = value;
                base.RaisePropertyChanged("Login");
                this.DoLoginFS.RaiseCanExecuteChanged();
            }
        }

        public SecureString Password
        {
            get
            {
                return this._password;
            }
            set
            {
                this._password = value;
                base.RaisePropertyChanged("Password");
                this.DoLoginFS.RaiseCanExecuteChanged();
            }
        }

        public Uri FSTermsOfUseLink
        {
            get
            {
                return new Uri(Properties.Resources.FSTermsURL);
            }
        }

        public Uri FSForgotUsernameLink
        {
            get
            {
                return LocationProvider.Current.RegistrationFSForgetUsernameWebPageURL;
            }
        }

        public Uri FSForgetPasswordLink
        {
            get
            {
                return LocationProvider.Current.RegistrationFSForgetPasswordWebPageURL;
            }
        }

        public Uri FSNewAccountLink
        {
            get
            {
                return LocationProvider.Current.RegistrationFamilySearchWebPageURL;
            }
        }

        /// <summary>
        /// Ticking the box enables Connect and unticking it disables Connect, because the setter
        /// copies the value straight into ConnectIsActive.
        /// </summary>
        public bool AgreeWithTerms
        {
            get
            {
                return this._agreeWithTermsOfUse;
            }
            set
            {
                this._agreeWithTermsOfUse = value;
                this.ConnectIsActive = this._agreeWithTermsOfUse;
                base.RaisePropertyChanged("AgreeWithTerms");
            }
        }

        public bool CancelIsActive
        {
            get
            {
                return this._cancelIsActive;
            }
            set
            {
                this._cancelIsActive = value;
                base.RaisePropertyChanged("CancelIsActive");
            }
        }

        public bool ConnectIsActive
        {
            get
            {
                return this._connectIsActive;
            }
            set
            {
                this._connectIsActive = value;
                base.RaisePropertyChanged("ConnectIsActive");
                this.DoLoginFS.RaiseCanExecuteChanged();
            }
        }

        public bool SaveCredentials
        {
            get
            {
                return this._allowToSaveFSCredentials;
            }
            set
            {
                this._allowToSaveFSCredentials = value;
                base.RaisePropertyChanged("SaveCredentials");
            }
        }

        private RelayCommand _cancelLogin;

        public RelayCommand DoCancelLogin
        {
            get
            {
                return this._cancelLogin ?? (this._cancelLogin = new RelayCommand(delegate
                {
                    // Copied to a local before the call so that a handler removed in the meantime
                    // cannot lead to a call on null.
                    FSLoginVMOld.OnLoginCancelled onLoginCancel = this.OnLoginCancel;
                    onLoginCancel?.Invoke();
                }));
            }
        }

        private RelayCommand _doLoginFS;

        public RelayCommand DoLoginFS
        {
            get
            {
                return this._doLoginFS ?? (this._doLoginFS = new RelayCommand(new Action(this.LoginFSAction), new Func<bool>(this.CanDoLoginFS)));
            }
        }

        /// <summary>
        /// Example: login "a", a one-character password and ConnectIsActive true allow login. An
        /// empty login, a null or empty password, or an attempt already under way (ConnectIsActive
        /// false) does not.
        /// </summary>
        private bool CanDoLoginFS()
        {
            return !string.IsNullOrEmpty(this.Login) && this.Password != null && this.Password.Length > 0 && this.ConnectIsActive;
        }

        /// <summary>
        /// Declared async void, so the RelayCommand cannot await it and failures must be handled
        /// inside. Disabling Connect and Cancel first blocks a second attempt, and a cancel, while
        /// one is running.
        /// </summary>
        private async void LoginFSAction()
        {
            bool noInternetConnection;
            this.ConnectIsActive = false;
            this.CancelIsActive = false;
            this._notifyDataErrorInfoImpl.ClearAllErrors();
            string uLogin = this.Login;
            // Turned into a plain string because SetCredentials takes strings; the worker lambda
            // captures this copy.
            string uPwd = SecureStringHelper.DangerousSecureStringToString(this.Password);
            try
            {
                // Only Disconnected is refused up front; any other state goes on to attempt the
                // login.
                if (this._manager.ConnectionState == ConnectionState.Disconnected)
                {
                    this._notifyDataErrorInfoImpl.AddError(null, GlobalStrings.NoInternetConnection);
                    this.ConnectIsActive = true;
                    this.CancelIsActive = true;
                }
                else
                {
                    noInternetConnection = false;
                    // SetCredentials returning without throwing counts as success.
                    // API3AuthorizationConnectionFailureException is recorded as a lost connection
                    // through the captured noInternetConnection, and any other exception counts as
                    // rejected credentials.
                    bool isSuccess = await Task.Factory.StartNew(delegate
                    {
                        bool flag = false;
                        try
                        {
                            FamilySearchSecurity.SetCredentials(uLogin, uPwd, null, true);
                            flag = true;
                        }
                        catch (API3AuthorizationConnectionFailureException)
                        {
                            noInternetConnection = true;
                        }
                        catch (Exception)
                        {
                        }
                        return flag;
                    });
                    // Both buttons are re-enabled once the task ends, however it ended, before the
                    // result is handled.
                    this.ConnectIsActive = true;
                    this.CancelIsActive = true;
                    if (isSuccess)
                    {
                        Shared.Settings.Default.FsUN = uLogin;
                        // The password is saved only when SaveCredentials is ticked; otherwise
                        // FsPD is blanked, so any previously saved password is removed.
                        Shared.Settings.Default.FsPD = this.SaveCredentials ? uPwd : string.Empty;
                        Shared.Settings.Default.FsStoreCredentials = this.SaveCredentials;
                        Shared.Settings.Default.Save();
                        if (this.CanShowAutoSearch)
                        {
                            AutoSearchFSDialog.ShowDialogOnce(null);
                        }
                        this.OnLoginSuccess();
                    }
                    else
                    {
                        if (noInternetConnection)
                        {
                            this._notifyDataErrorInfoImpl.AddError(null, GlobalStrings.NoInternetConnection);
                        }
                        else
                        {
                            // Keyed to "Password" so that a binding on that property shows the
                            // rejection next to the field.
                            this._notifyDataErrorInfoImpl.AddError("Password", GlobalStrings.PasswordNotRecognized);
                        }
                    }
                }
            }
            catch
            {
                // Any exception escaping the steps above is swallowed here, and Connect is
                // re-enabled.
                this.ConnectIsActive = true;
            }
        }

        /// <summary>
        /// Raised through the handler passed to NotifyDataErrorInfoImpl in the constructor.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors
        {
            get
            {
                return this._notifyDataErrorInfoImpl.HasErrors;
            }
        }

        public IEnumerable GetErrors(string propertyName)
        {
            return this._notifyDataErrorInfoImpl.GetErrors(propertyName);
        }

        private readonly NotifyDataErrorInfoImpl _notifyDataErrorInfoImpl;
    }
}
