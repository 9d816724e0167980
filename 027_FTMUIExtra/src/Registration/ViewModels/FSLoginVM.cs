/*
 * Runs the registration step where the user signs in to the FamilySearch account through a
 * WebView2 dialog, or puts the sign-in off. Login, Password and AllowToSaveFamilySearchCredentials
 * are kept in the shared registration context rather than in this object, so other steps read the
 * same values; Show refills them from Settings.Default. A sign-in that returns without an
 * exception goes through ContinueExecute, which records Connect and moves the context to
 * AttachDevice. The remind-later path rewrites the static
 * RegistrationTools.FamilySearchRegistrationResult and then picks the next step from the separate
 * Fenbera result.
 */
using System;
using InstallerLib.Registration;
using TaldaTor.Shared.LocationConfiguration;
using Sync.JALTALOR;
using Sync.SMK;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.API3.Authorization;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI;
using FTM.UI.Extra.Registration.Views;
using FTM.Shared;

namespace FTM.UI.Extra.Registration.ViewModels
{
    public class FSLoginVM : RegistrationBaseVM, IWorkItemDependency
    {
        /// <summary>
        /// Backs ErrorOccurred; cleared whenever Login or Password actually changes value.
        /// </summary>
        private bool _errorOccurred;

        private WorkItem _workItem;

        private RelayCommand _remindMeLaterCommand;

        private RelayCommand _logoutCommand;

        private RelayCommand _continueCommand;

        private RelayCommand _loginCommand;

        private RelayCommand _createAccountCommand;

        /// <summary>
        /// Outcome chosen on this step: Connect from ContinueExecute, RemindMeLater or
        /// NotInterested from RemindMeLaterExecute.
        /// </summary>
        internal LoginState LoginState { get; set; }

        public override RegistrationSteps ImplementedStep => RegistrationSteps.UserConnection;

        public WorkItem WorkItem
        {
            get { return _workItem; }
            set
            {
                _workItem = value;
            }
        }

        /// <summary>
        /// Reads static security state, so every instance reports the same value; it has no backing
        /// field, and its change notification comes only from the LoginChanged handler.
        /// </summary>
        public bool IsLoggedIn
        {
            get { return WebServiceProxies.FamilySearch.FamilySearchSecurity.IsLoggedIn; }
        }

        public bool ErrorOccurred
        {
            get { return _errorOccurred; }
            set
            {
                _errorOccurred = value;
                RaisePropertyChanged("ErrorOccurred");
            }
        }

        public override string Title => FTM.UI.Extra.Properties.Resources.FTM_Registration;

        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }

            set
            {
                _errorMessage = value;
                RaisePropertyChanged("ErrorMessage");
            }
        }

        private string _errorMessage = "";

        public FSLoginVM(IRegistrationSharedContext c, WorkItem workItem) : base(c)
        {
            this.WorkItem = workItem;
            // Forwards the static LoginChanged event so bound views requery IsLoggedIn.
            WebServiceProxies.FamilySearch.FamilySearchSecurity.LoginChanged += FamilySearchSecurity_LoginChanged;
        }

        private void FamilySearchSecurity_LoginChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged("IsLoggedIn");
        }

        public Uri LearnMoreURL
        {
            get { return LocationProvider.Current.RegistrationFSLearnMoreWebPageURL; }
        }

        public Uri ForgotLoginURL
        {
            get { return LocationProvider.Current.RegistrationFSForgetUsernameWebPageURL; }
        }

        public Uri ForgotPasswordURL
        {
            get { return LocationProvider.Current.RegistrationFSForgetPasswordWebPageURL; }
        }

        public override void Show()
        {
            // Login falls back to an empty string when no name is stored, while Password is
            // restored only when FsStoreCredentials is set and a stored value exists, otherwise
            // null. Both go through the setters, so a changed value also clears ErrorOccurred and
            // refreshes LoginCommand.
            Login = (!string.IsNullOrEmpty(Settings.Default.FsUN)) ? Settings.Default.FsUN : "";
            Password = (Settings.Default.FsStoreCredentials && !string.IsNullOrEmpty(Settings.Default.FsPD)) ? Settings.Default.FsPD : null;
            AllowToSaveFamilySearchCredentials = Settings.Default.FsStoreCredentials;
        }

        public override void Hide()
        {
        }

        /// <summary>
        /// The three Remind* texts share one condition, the same one that RemindMeLaterExecute
        /// tests first: if the result is already Login or registration was started manually, the
        /// "not now" / "connect later" wording is used, otherwise the "remind me later" wording.
        /// </summary>
        public string RemindButtonContent => (RegistrationTools.FamilySearchRegistrationResult == FSRegistrationResult.Login || _sharedContext.IsManualRegistration)  ? FTM.UI.Extra.Properties.Resources.NotNowButtonTitle : FTM.UI.Extra.Properties.Resources.RemindMeLaterButtonTitle;

        public string RemindLaterTitle => (RegistrationTools.FamilySearchRegistrationResult == FSRegistrationResult.Login || _sharedContext.IsManualRegistration) ? FTM.UI.Extra.Properties.Resources.ConnectLaterTitle : FTM.UI.Extra.Properties.Resources.RemindMeLater;

        public string RemindLaterDescription => (RegistrationTools.FamilySearchRegistrationResult == FSRegistrationResult.Login || _sharedContext.IsManualRegistration) ? FTM.UI.Extra.Properties.Resources.ConnectLaterDescriptionFS : FTM.UI.Extra.Properties.Resources.FSAccountRemindLater;

        public string Login
        {
            get
            {
                return _sharedContext.FamilySearchLogin;
            }
            set
            {
                // The equality check suppresses redundant notifications and keeps an existing
                // error visible when the value has not changed.
                if (_sharedContext.FamilySearchLogin == value) return;
                ErrorOccurred = false;
                _sharedContext.FamilySearchLogin = value;
                RaisePropertyChanged("Login");
                // Reading LoginCommand here also creates it on first use.
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public string Password
        {
            get
            {
                return _sharedContext.FamilySearchPassword;
            }
            set
            {
                if (_sharedContext.FamilySearchPassword == value) return;
                ErrorOccurred = false;
                _sharedContext.FamilySearchPassword = value;
                RaisePropertyChanged("Password");
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public bool AllowToSaveFamilySearchCredentials
        {
            get
            {
                return _sharedContext.AllowToSaveFamilySearchCredentials;
            }
            set
            {
                if (_sharedContext.AllowToSaveFamilySearchCredentials == value) return;
                _sharedContext.AllowToSaveFamilySearchCredentials = value;
                RaisePropertyChanged("AllowToSaveFamilySearchCredentials");
            }
        }

        public RelayCommand RemindMeLaterCommand => _remindMeLaterCommand ?? (_remindMeLaterCommand = new RelayCommand(RemindMeLaterExecute));
        
        /// <summary>
        /// Rewrites the shared result, then maps it to LoginState. Example: first visit, not
        /// manual, result Undefined, so it becomes Login and LoginState becomes RemindMeLater. Next
        /// visit: the result is Login, so it becomes RememberLater and LoginState becomes
        /// NotInterested. Any other result, such as Connect, leaves LoginState as it was.
        /// </summary>
        private void RemindMeLaterExecute()
        {
            if(_sharedContext.IsManualRegistration || RegistrationTools.FamilySearchRegistrationResult == FSRegistrationResult.Login)
            {
                RegistrationTools.FamilySearchRegistrationResult = FSRegistrationResult.RememberLater;
            }
            
            if (RegistrationTools.FamilySearchRegistrationResult == FSRegistrationResult.Undefined)
            {
                RegistrationTools.FamilySearchRegistrationResult = FSRegistrationResult.Login;
            }

            if (RegistrationTools.FamilySearchRegistrationResult == FSRegistrationResult.Login)
            {
                LoginState = LoginState.RemindMeLater;
            }
            else if (RegistrationTools.FamilySearchRegistrationResult == FSRegistrationResult.RememberLater)
            {
                LoginState = LoginState.NotInterested;
            }

            // Stores EnterTreeVaultCode as the startup step in the RegistrationDialogOptions
            // singleton, whichever branch follows.
            RegistrationDialogOptions.Instance.SetStartupOptions(RegistrationSteps.EnterTreeVaultCode);

            FenberaRegistrationResult result = InstallerLib.Registration.RegistrationTools.FenberaRegistrationResult;

            ICloudSyncService iCloudSyncService = WorkItem?.Services?.Get<ICloudSyncService>();

            // The next step depends on the separate Fenbera result: attach the device if it is
            // Login, otherwise end the wizard.
            if (result == FenberaRegistrationResult.Login)
            {
                _sharedContext.Go(RegistrationSteps.AttachDevice);
            }
            else
            {
                DoneCommand.Execute(this);
            }
        }

        public string ConnectedFamilySearchAccount
        {
            get
            {
                // Returns the localized prefix, a space, the user name and a period (for user
                // "abc": "<prefix> abc."), or an empty string when logged out or when the
                // credentials or the user name are missing.
                if (IsLoggedIn)
                {
                    string user = WebServiceProxies.FamilySearch.FamilySearchSecurity.GetCredentials()?.UserName?.UserName;
                    if (!string.IsNullOrEmpty(user))
                    {
                        return FTM.Shared.GlobalStrings.RegistrationLoggedInFS + " " + user + ".";
                    }
                }

                return string.Empty;
            }
        }

        public RelayCommand LogoutCommand => _logoutCommand ?? (_logoutCommand = new RelayCommand(LogoutExecute, LogoutCanExecute));
        
        private void LogoutExecute()
        {
            // Logout is called only when a session exists.
            if (IsLoggedIn)
            {
                WebServiceProxies.FamilySearch.FamilySearchSecurity.Logout();
            }
        }

        private bool LogoutCanExecute()
        {
            return true;
        }

        public RelayCommand ContinueCommand => _continueCommand ?? (_continueCommand = new RelayCommand(ContinueExecute));
        
        /// <summary>
        /// Besides its own command, this runs after a browser sign-in in LoginExecute returns
        /// normally.
        /// </summary>
        private void ContinueExecute()
        {
            LoginState = LoginState.Connect;
            RegistrationTools.FamilySearchRegistrationResult = FSRegistrationResult.Connect;
            _sharedContext.Go(RegistrationSteps.AttachDevice);
        }

        public RelayCommand LoginCommand => _loginCommand ?? (_loginCommand = new RelayCommand(LoginExecute));

        private void LoginExecute()
        {
            // The offline check comes before the try block, so this early return leaves
            // DialogEnabled untouched.
            if (RegistrationDialog.ConnectionManager.ConnectionState == Connectivity.ConnectionState.Disconnected)
            {
                ErrorOccurred = true;
                ErrorMessage = FTM.Shared.GlobalStrings.NoInternetConnection;
                return;
            }

            ErrorOccurred = false;
            try
            {
                bool needResetPassword = false;

                WV2DialogWithContextView browser = new WV2DialogWithContextView();

                try
                {
                    // MakeLogin drives the sign-in inside the dialog view. Any exception it throws
                    // is caught just below and leaves the flag false, so the user stays on this
                    // step without ErrorOccurred being set.
                    WebServiceProxies.FamilySearch.Authorization.FSOpenID.Instance.MakeLogin(browser);
                    needResetPassword = true;
                }
                catch (API3AuthorizationTokenException)
                {
                    needResetPassword = false;
                }
                catch (Exception)
                {
                    needResetPassword = false;
                }

                // Only a MakeLogin call that returns without throwing advances to AttachDevice.
                if (needResetPassword)
                {
                    ContinueExecute();
                }
            }
            catch (System.Exception )
            {
                ErrorOccurred = true;
            }
            finally
            {
                // Re-enables the dialog after every attempt that got past the connection check.
                DialogEnabled = true;
            }
        }

        public RelayCommand CreateAccountCommand => _createAccountCommand ?? (_createAccountCommand = new RelayCommand(CreateAccountExecute));
        
        private void CreateAccountExecute()
        {
            // Hands control to the account-creation step of the shared context.
            _sharedContext.Go(RegistrationSteps.FamilySearchCreateAccount);
        }
    }
}
