/*
 * The view model behind the FamilySearch sign-in form. The constructor prefills login details from
 * settings. SetConnectionManager must be called before a login runs, because LoginExecute reads
 * _manager; it also toggles ConnectIsActive and a form-level error as the connection state
 * changes. LoginExecute disables the buttons, checks the connection and verifies credentials on a
 * background task. On success it saves settings, may show the one-time auto-search dialog and
 * raises OnLoginSuccess; on failure it reports errors through INotifyDataErrorInfo.
 * ConnectIsActive is shared by the terms checkbox, the connection handler and the login flow, and
 * it is LoginCommand's only can-execute condition.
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
using FTM.UI.Extra.Properties;
using Settings = FTM.Shared.Settings;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.FamilySearch;

namespace FTM.UI.Extra.FSLogin
{
    public class FSLoginVM : ViewModelBase, INotifyDataErrorInfo
    {
        public delegate void OnLoginCancelled();
        public event OnLoginCancelled OnLoginCancel;
        public delegate void OnLoginFinished();
        public event OnLoginFinished OnLoginSuccess;
        public Dispatcher Dispatcher { get; set; }

        /// <summary>
        /// Each call adds another handler to the manager's event. Events that arrive while
        /// Dispatcher is null are dropped.
        /// </summary>
        public void SetConnectionManager( ConnectionManager manager )
        {
            _manager = manager;
            _manager.ConnectionStateChangedEvent += new ConnectionStateChangedEventHandler( delegate( object s, ConnectionStateChangedEventArgs arg )
                {
                    if (Dispatcher == null)
                        return;

                    // The work is queued on the dispatcher so that property changes and errors are
                    // applied on that dispatcher's thread.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (arg.CurrentState == ConnectionState.SeppDisconnected)
                        {
                            ConnectIsActive = false;
                            // A null property name means an error for the whole form. It is
                            // cleared first so repeated disconnect events leave a single message.
                            _notifyDataErrorInfoImpl.ClearError((string)null);
                            _notifyDataErrorInfoImpl.AddError((string)null, GlobalStrings.NoInternetConnection);
                            LoginCommand.RaiseCanExecuteChanged();
                        }
                        else
                        {
                            // Any state other than SeppDisconnected sets ConnectIsActive to true,
                            // whatever AgreeWithTerms holds.
                            ConnectIsActive = true;
                            _notifyDataErrorInfoImpl.ClearError((string)null);
                        }
                    }));
                } );
        }

        /// <summary>
        /// This starts true, so LoginCommand is enabled until AgreeWithTerms or a connection event
        /// changes it.
        /// </summary>
        bool _connectIsActive = true;
        /// <summary>
        /// When this is false, a successful login skips the one-time auto-search dialog.
        /// </summary>
        public bool CanShowAutoSearch = true;

        bool _cancelIsActive = true;

        string _login;
        SecureString _password;
        bool _agreeWithTermsOfUse;
        bool _allowToSaveFSCredentials;
        FTM.Connectivity.ConnectionManager _manager;

        public FSLoginVM()
        {
            // Error changes from the helper are raised again with this view model as the sender.
            _notifyDataErrorInfoImpl = new NotifyDataErrorInfoImpl((sender, e) => ErrorsChanged?.Invoke(this, e));

            // A null or empty stored user name becomes an empty string.
            Login = !string.IsNullOrEmpty(Settings.Default.FsUN) ? Settings.Default.FsUN : "";
            // The stored password is loaded only when the store-credentials setting is on;
            // otherwise Password stays null.
            Password = Settings.Default.FsStoreCredentials && !string.IsNullOrEmpty( Settings.Default.FsPD ) ? SecureStringHelper.StringToSecureString( Settings.Default.FsPD ) : null;
            SaveCredentials = Settings.Default.FsStoreCredentials;
        }



        public string Login
        {
            get
            {
                return _login;
            }
            set
            {
                _login = value;
                RaisePropertyChanged( "Login" );
                // LoginCommand is re-queried here, but LoginCanExecute reads only ConnectIsActive.
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public SecureString Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                RaisePropertyChanged( "Password" );
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public Uri FSTermsOfUseLink
        {
            get
            {
                return new Uri( Resources.FSTermsURL );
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

        public bool AgreeWithTerms
        {
            get
            {
                return _agreeWithTermsOfUse;
            }
            set
            {
                _agreeWithTermsOfUse = value;
                // Ticking the terms checkbox enables connecting, and unticking it disables
                // connecting.
                ConnectIsActive = _agreeWithTermsOfUse;
                RaisePropertyChanged( "AgreeWithTerms" );
            }
        }

        public bool CancelIsActive
        {
            get
            {
                return _cancelIsActive;
            }
            set
            {
                _cancelIsActive = value;
                RaisePropertyChanged( "CancelIsActive" );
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
                RaisePropertyChanged( "ConnectIsActive" );
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public bool SaveCredentials
        {
            get
            {
                return _allowToSaveFSCredentials;
            }
            set
            {
                _allowToSaveFSCredentials = value;
                RaisePropertyChanged( "SaveCredentials" );
            }
        }

        RelayCommand _cancelLogin;
        public RelayCommand DoCancelLogin
        {
            get
            {
                // The command is created on first access and then reused. It only raises
                // OnLoginCancel.
                return _cancelLogin ?? (_cancelLogin = new RelayCommand(() => { OnLoginCancel?.Invoke(); }));
            }
        }

        public RelayCommand LoginCommand
        {
            get
            {
                return
                    Get<RelayCommand>()
                    ?? CreateCommand(LoginExecute, LoginCanExecute);
            }
        }

        /// <summary>
        /// Empty login or password fields do not disable the command; only ConnectIsActive does.
        /// </summary>
        private bool LoginCanExecute()
        {
            return ConnectIsActive;
        }

        private async void LoginExecute()
        {
            // Both buttons are disabled before any work, so a second click cannot start a parallel
            // attempt.
            ConnectIsActive = false;
            CancelIsActive = false;

            _notifyDataErrorInfoImpl.ClearAllErrors();

            // Local copies are captured so the background task does not read the bound properties.
            var login = Login;
            // The password is turned into a plain string for the credentials call and for optional
            // storage.
            var password = SecureStringHelper.DangerousSecureStringToString( Password );

            try
            {
                // If the connection is already down, the method stops early and re-enables both
                // buttons.
                if (_manager.ConnectionState == ConnectionState.SeppDisconnected)
                {
                    _notifyDataErrorInfoImpl.AddError(null, GlobalStrings.NoInternetConnection);
                    ConnectIsActive = true;
                    CancelIsActive = true;
                    return;
                }

                var noInternetConnection = false;
                // The credentials call runs on a task so the UI stays responsive. The result is
                // true only when SetCredentials returns without throwing. A connection-failure
                // exception marks the attempt as a missing connection, and any other exception
                // counts as unrecognized credentials.
                var result = await Task.Factory.StartNew(() =>
                {
                    var ret = false;

                    try
                    {
                        FamilySearchSecurity.SetCredentials(login, password);
                        ret = true;
                    }
                    catch (API3AuthorizationConnectionFailureException )
                    {
                        noInternetConnection = true;
                    }
                    catch (Exception ) { }
                    return ret;
                });

                // Both buttons are re-enabled before the branch, so success and failure both leave
                // the form usable.
                ConnectIsActive = true;
                CancelIsActive = true;

                if (result)
                {
                    Settings.Default.FsUN = login;
                    // The user name is always saved. The password is stored only when
                    // SaveCredentials is set; otherwise the stored password is cleared.
                    Settings.Default.FsPD = SaveCredentials ? password : string.Empty;
                    Settings.Default.FsStoreCredentials = SaveCredentials;
                    Settings.Default.Save();

                    if (CanShowAutoSearch)
                    {
                        // ShowDialogOnce is modal, so OnLoginSuccess is raised only after that
                        // dialog closes.
                        AutoSearchFSDialog.ShowDialogOnce(null);
                    }

                    OnLoginSuccess( );
                }
                else
                {
                    if (noInternetConnection)
                    {
                        _notifyDataErrorInfoImpl.AddError(null, GlobalStrings.NoInternetConnection);
                    }
                    else
                    {
                        // Tying the error to "Password" shows it beside the password field, not as
                        // a form-level error.
                        _notifyDataErrorInfoImpl.AddError("Password", GlobalStrings.PasswordNotRecognized);
                    }
                }
            }
            catch
            {
                // Any exception from the steps above re-enables connecting, while CancelIsActive
                // is left as it was.
                ConnectIsActive = true;
            }
        }







        /// <summary>
        /// It stores the errors behind HasErrors, GetErrors and ErrorsChanged.
        /// </summary>
        readonly NotifyDataErrorInfoImpl _notifyDataErrorInfoImpl;

        /// <summary>
        /// Gets whether this view model has any triggered errors in it.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                return _notifyDataErrorInfoImpl.HasErrors;
            }
        }

        /// <summary>
        /// Gets the error list for some property that notifies data errors.
        /// </summary>
        /// <param name="propertyName">The property name to be passed.</param>
        /// <returns>The error list.</returns>
        public IEnumerable GetErrors(string propertyName)
        {
            // A null name returns the form-level errors added by the connection handler and the
            // login flow.
            return _notifyDataErrorInfoImpl.GetErrors(propertyName);
        }

        /// <summary>
        /// Executes on error state changed.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    }
}
