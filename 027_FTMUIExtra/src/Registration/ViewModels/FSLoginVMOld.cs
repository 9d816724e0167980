/*
 * Drives the FamilySearch sign-in step of the registration dialog: it fills the form from saved
 * settings, signs in on a background task, and routes to the next step. Login, password and the
 * save-credentials choice live in the shared registration context, not in this object, so other
 * steps see the same values. A successful sign-in saves the credentials to Settings, marks the
 * FamilySearch result as Connect and moves to TreeVaultLogin. The remind-later command rewrites
 * the stored FamilySearch result, then either moves to TreeVaultLogin or finishes through
 * DoneCommand. Failures set ErrorOccurred and ErrorMessage for the view.
 */
using FTM.Connectivity;
using FTM.Shared;

using InstallerLib;
using InstallerLib.Registration;

using Microsoft.Practices.CompositeUI;

using TaldaTor.Shared.LocationConfiguration;

using System;
using System.Threading.Tasks;

using WebServiceProxies.API3.Exception;
using WebServiceProxies.FamilySearch;

namespace FTM.UI.Extra.Registration.ViewModels
{
    public class FSLoginVMOld : RegistrationBaseVM, IWorkItemDependency
    {
        #region Properties

        private bool _errorOccurred;
        /// <summary>
        /// Display properties
        /// </summary>        
        internal LoginState LoginState { get; set; }

        public override RegistrationSteps ImplementedStep
        {
            get { return RegistrationSteps.FSLogin; }
        }

        private WorkItem _workItem;
        public WorkItem WorkItem
        {
            get { return _workItem; }
            set { _workItem = value; }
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

        public override string Title
        {
            get { return Properties.Resources.FTM_Registration; }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; RaisePropertyChanged("ErrorMessage"); }
        }
        private string _errorMessage = "";

        #endregion

        public FSLoginVMOld(IRegistrationSharedContext c, Microsoft.Practices.CompositeUI.WorkItem workItem) : base(c)
        {
            WorkItem = workItem;
        }

        #region Urls

        /// <summary>
        /// Each URL is read from LocationProvider.Current on every get, so it follows the active
        /// location configuration.
        /// </summary>
        public Uri LearnMoreURL { get { return LocationProvider.Current.RegistrationFSLearnMoreWebPageURL; } }

        public Uri ForgotLoginURL { get { return LocationProvider.Current.RegistrationFSForgetUsernameWebPageURL; } }

        public Uri ForgotPasswordURL { get { return LocationProvider.Current.RegistrationFSForgetPasswordWebPageURL; } }

        #endregion

        public override void Show()
        {
            // Always prefills the stored username when one exists. The password is prefilled only
            // when the user chose to store credentials and a non-empty one is saved; otherwise
            // Password becomes null, which keeps LoginCommand disabled.
            Login = !string.IsNullOrEmpty(Settings.Default.FsUN) ? Settings.Default.FsUN : "";
            Password = Settings.Default.FsStoreCredentials && !string.IsNullOrEmpty(Settings.Default.FsPD) ? Settings.Default.FsPD : null;
            AllowToSaveFamilySearchCredentials = Settings.Default.FsStoreCredentials;
        }

        public override void Hide()
        {

        }

        #region Remind Later button

        public string RemindButtonContent
        {
            get
            {
                // The first time the step is offered outside manual registration, the button reads
                // as remind me later; once the user has deferred, or registration is manual, it
                // reads as not now. The title and description below use the same test, so all
                // three texts switch together.
                if (RegistrationTools.FamilySearchRegistrationResult != FSRegistrationResult.Remindmelater && !_sharedContext.IsManualRegistration)
                {
                    return Properties.Resources.RemindMeLaterButtonTitle;
                }

                return Properties.Resources.NotNowButtonTitle;
            }
        }

        public string RemindLaterTitle
        {
            get
            {
                if (RegistrationTools.FamilySearchRegistrationResult != FSRegistrationResult.Remindmelater && !_sharedContext.IsManualRegistration)
                {
                    return Properties.Resources.RemindMeLater;
                }

                return Properties.Resources.ConnectLaterTitle;
            }
        }

        public string RemindLaterDescription
        {
            get
            {
                if (RegistrationTools.FamilySearchRegistrationResult != FSRegistrationResult.Remindmelater && !_sharedContext.IsManualRegistration)
                {
                    return Properties.Resources.FSAccountRemindLater;
                }

                return Properties.Resources.ConnectLaterDescriptionFS;

            }
        }

        #endregion

        #region Login

        public string Login
        {
            get { return _sharedContext.FamilySearchLogin; }
            set
            {
                // Returning early on an unchanged value avoids clearing ErrorOccurred and raising
                // notifications when the binding writes back the same text.
                if (_sharedContext.FamilySearchLogin == value)
                {
                    return;
                }

                // Any edit hides the previous error, and RaiseCanExecuteChanged re-runs
                // LoginCanExecute so the Login button follows whether both fields are filled.
                ErrorOccurred = false;
                _sharedContext.FamilySearchLogin = value;
                this.RaisePropertyChanged("Login");
                this.LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public string Password
        {
            get { return _sharedContext.FamilySearchPassword; }
            set
            {
                if (_sharedContext.FamilySearchPassword == value)
                {
                    return;
                }

                ErrorOccurred = false;
                _sharedContext.FamilySearchPassword = value;
                this.RaisePropertyChanged("Password");
                this.LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public bool AllowToSaveFamilySearchCredentials
        {
            get { return _sharedContext.AllowToSaveFamilySearchCredentials; }
            set
            {
                if (_sharedContext.AllowToSaveFamilySearchCredentials == value) return;
                _sharedContext.AllowToSaveFamilySearchCredentials = value;
                RaisePropertyChanged("AllowToSaveFamilySearchCredentials");
            }
        }

        #endregion


        #region RemindMeLaterCommand

        private RelayCommand _remindMeLaterCommand;

        public RelayCommand RemindMeLaterCommand
        {
            get { return _remindMeLaterCommand ?? (_remindMeLaterCommand = new RelayCommand(this.RemindMeLaterExecute)); }
        }


        /// <summary>
        /// Moves the stored FamilySearch result one step on each deferral: Cancel becomes
        /// Remindmelater, and Remindmelater, or any deferral during manual registration, becomes
        /// NotInterested. The first test must run before the second; reversed, a Cancel would be
        /// promoted to Remindmelater and then to NotInterested in the same call. Example: not
        /// manual with result Cancel gives Remindmelater and LoginState.RemindMeLater; pressing
        /// again on a later launch gives NotInterested.
        /// </summary>
        private void RemindMeLaterExecute()
        {
            //Set startupoptions to TreeVaultStatus The next time win registration is launched
            if (RegistrationTools.FamilySearchRegistrationResult == FSRegistrationResult.Remindmelater || _sharedContext.IsManualRegistration)
            {
                RegistrationTools.FamilySearchRegistrationResult = FSRegistrationResult.NotInterested;
            }

            if (RegistrationTools.FamilySearchRegistrationResult == FSRegistrationResult.Cancel)
                RegistrationTools.FamilySearchRegistrationResult = FSRegistrationResult.Remindmelater;

            // Any other result, such as Connect, leaves LoginState as it was.
            if(RegistrationTools.FamilySearchRegistrationResult ==FSRegistrationResult.Remindmelater)
                LoginState = LoginState.RemindMeLater;
            else if(RegistrationTools.FamilySearchRegistrationResult==FSRegistrationResult.NotInterested)
                LoginState = LoginState.NotInterested;

            // Whatever result was stored, the next launch of the registration dialog starts at
            // TreeVaultStatus.
            RegistrationDialogOptions.Instance.SetStartupOptions(RegistrationSteps.TreeVaultStatus);
            
         
            var fenberaResult=RegistrationTools.FenberaRegistrationResult;
            var cloudSyncService = this.WorkItem?.Services?.Get<global::Sync.SMK.ICloudSyncService>();
        
            // A Fenbera result of Login continues to TreeVaultLogin; every other value ends the
            // dialog through DoneCommand.
            if (fenberaResult == FenberaRegistrationResult.Login)
            {
                _sharedContext.Go(RegistrationSteps.TreeVaultLogin);
            }
            else 
            {
                this.DoneCommand.Execute(this);
            }
        }

        #endregion

        #region LoginCommand

        private RelayCommand _loginCommand;

        public RelayCommand LoginCommand
        {
            get { return _loginCommand ?? (_loginCommand = new RelayCommand(this.LoginExecute, this.LoginCanExecute)); }
        }

        /// <summary>
        /// The method is async void because it backs a command. After DialogEnabled is cleared, the
        /// finally block restores it on every exit, including both handled failures.
        /// </summary>
        private async void LoginExecute()
        {
            FTM.Connectivity.ConnectionState state = RegistrationDialog.ConnectionManager.ConnectionState;

            // A known offline state stops here before any network call and reports no connection.
            if (state == FTM.Connectivity.ConnectionState.Offline)
            {
                this.ErrorOccurred = true;
                ErrorMessage = GlobalStrings.NoInternetConnection;
                return;
            }


            this.ErrorOccurred = false;

            // This repeats the LoginCanExecute test. The return comes before DialogEnabled is
            // cleared, so this exit needs no restore.
            if (string.IsNullOrEmpty(this.Login) || string.IsNullOrEmpty(this.Password)) return;

            this.DialogEnabled = false;

            String originLogin = this.Login;

            // A user login name already known to UserWorkFlow takes precedence over the typed
            // login, so that name is both sent and saved as FsUN.
            if (!string.IsNullOrEmpty(UserWorkFlow.Instance.UserLoginName))
            {
                originLogin = UserWorkFlow.Instance.UserLoginName;
            }

            // log on to FamilySearch
            try
            {
                // Copying into locals gives the background task a fixed snapshot, because the
                // properties read the shared context, which can change while the task runs.
                string uLogin = originLogin;
                string uPwd = this.Password;

                //Async. call to security login
                await Task.Factory.StartNew(() =>
                 {
                  // This runs on a thread-pool thread so the UI stays responsive. An exception
                  // thrown here is rethrown by the await and reaches the catch blocks below.
                  FamilySearchSecurity.SetCredentials( uLogin, uPwd, null, true);
                 });
                

                this.LoginState = LoginState.Connect;
                Settings.Default.FsUN = uLogin;
                // The password is kept only when saving is allowed; otherwise an empty string
                // overwrites any stored one. FsStoreCredentials records the choice that Show reads
                // back.
                Settings.Default.FsPD = this.AllowToSaveFamilySearchCredentials ? uPwd : "";
                Settings.Default.FsStoreCredentials = this.AllowToSaveFamilySearchCredentials;
                Settings.Default.Save();

                RegistrationTools.FamilySearchRegistrationResult = FSRegistrationResult.Connect;
                _sharedContext.Go(RegistrationSteps.TreeVaultLogin);
                return;
            }
            catch (API3AuthorizationConnectionFailureException) 
            {
                ErrorOccurred = true;
                ErrorMessage = GlobalStrings.NoInternetConnection;
                return;
            }
            catch (API3AuthorizationTokenException)
            {
                // A token failure can come from lost connectivity, so the connection state is
                // checked again to choose between the no-connection and password-not-recognized
                // messages.
                bool isOffline = RegistrationDialog.ConnectionManager.ConnectionState == FTM.Connectivity.ConnectionState.Offline;
                ErrorMessage = isOffline ? GlobalStrings.NoInternetConnection : GlobalStrings.PasswordNotRecognized;
                ErrorOccurred = true;
                return;

            }
            finally
            {
                this.DialogEnabled = true;
            }
            
        }

        /// <summary>
        /// Both fields must be non-empty. The Login and Password setters raise CanExecuteChanged,
        /// so this is re-evaluated on each edit.
        /// </summary>
        private bool LoginCanExecute()
        {
            return ((!string.IsNullOrEmpty(this.Login)) && (!string.IsNullOrEmpty(this.Password)));
        }

        #endregion

        #region CreateAccountCommand

        private RelayCommand _createAccountCommand;


        public RelayCommand CreateAccountCommand
        {
            get { return _createAccountCommand ?? (_createAccountCommand = new RelayCommand(this.CreateAccountExecute)); }
        }

        private void CreateAccountExecute()
        {
            _sharedContext.Go(RegistrationSteps.FamilySearchCreateAccount);
        }
        #endregion

    }
}
