/*
 * Drives the registration step where the user signs in to FamilySearch with a login and password
 * kept in the shared registration context. Show pre-fills both from saved settings, and each edit
 * clears the error flag and re-evaluates LoginCommand. A successful login stores the credentials,
 * records the registration result and moves the shared context to the next step. The remind button
 * instead walks a small state machine over RegistrationTools.FamilySearchRegistrationResult, sets
 * the dialog to start at the FamilySearch screen next time and closes through DoneCommand.
 */
using FTM.Shared;
using FTM.UI.Extra.Properties;
using InstallerLib;
using InstallerLib.Registration;
using WebServiceProxies.API3;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.FamilySearch;
using System;
using Settings = FTM.Shared.Settings;

namespace FTM.UI.Extra.Registration.ViewModels
{

    public class FSLoginVM : RegistrationBaseVM
    {
        private bool _errorOccurred;
        private RelayCommand _remindMeLaterCommand, _loginCommand, _createAccountCommand;
        private string _errorMessage = "";

        /// <summary>
        /// Holds the outcome picked by the remind and login commands: RemindMeLater, NotInterested
        /// or Connect.
        /// </summary>
        internal LoginState LoginState { get; set; }

        public override RegistrationSteps ImplementedStep => RegistrationSteps.FamilySearchLogin;

        public bool ErrorOccurred
        {
            get => _errorOccurred;
            set
            {
                _errorOccurred = value;
                RaisePropertyChanged(nameof(ErrorOccurred));
            }
        }

        public override string Title => Resources.FTM_Registration;

        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(nameof(ErrorMessage));
            }
        }

        public FSLoginVM(IRegistrationSharedContext c) : base(c)
        {
        }

        public Uri LearnMoreURL
        {
            get
            {
                return new Uri(Resources.FSAboutURL);
            }
        }

        public Uri ForgotLoginURL
        {
            get
            {
                return new Uri(Resources.FSLoginForgotUsernameURL);
            }
        }

        public Uri ForgotPasswordURL
        {
            get
            {
                return new Uri(Resources.FSLoginForgotPasswordURL);
            }
        }

        public override void Show()
        {
            // The saved password is restored only when a saved login exists.
            if (!string.IsNullOrEmpty(Settings.Default.FsUN))
            {
                Login = Settings.Default.FsUN;
                if (!string.IsNullOrEmpty(Settings.Default.FsPD))
                {
                    Password = Settings.Default.FsPD;
                }
            }
            AllowToSaveFamilySearchCredentials = true;
        }

        public override void Hide()
        {
        }

        public bool IsLoginStartupOptions
        {
            get
            {
                // True when the dialog was opened at a specific step; LoginExecute then jumps
                // straight to Complete.
                return RegistrationDialogOptions.Instance.StartAtStep != default(RegistrationSteps);
            }
        }

        /// <summary>
        /// Shows the not-interested caption once the user has already been reminded, or when
        /// registration was started manually; otherwise it offers remind-me-later.
        /// </summary>
        public string RemindButtonContent =>
            RegistrationTools.FamilySearchRegistrationResult != FSRegistrationResult.ClickedRegisterNow && !_sharedContext.IsManualRegistration ? 
                Resources.RemindMeLaterButtonTitle : 
                Resources.NotIntrestedButtonTitle;

        public string Login
        {
            get => _sharedContext.FamilySearchLogin;
            set
            {
                // Returning early on an unchanged value avoids clearing the error or raising
                // notifications when the view writes back the same text.
                if (_sharedContext.FamilySearchLogin == value) return;
                ErrorOccurred = false;
                _sharedContext.FamilySearchLogin = value;
                this.RaisePropertyChanged(() => Login);
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public string Password
        {
            get => _sharedContext.FamilySearchPassword;
            set
            {
                if (_sharedContext.FamilySearchPassword == value) return;
                ErrorOccurred = false;
                _sharedContext.FamilySearchPassword = value;
                this.RaisePropertyChanged(() => Password);
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public bool AllowToSaveFamilySearchCredentials
        {
            get => _sharedContext.AllowToSaveFamilySearchCredentials;
            set
            {
                if (_sharedContext.AllowToSaveFamilySearchCredentials == value) return;
                _sharedContext.AllowToSaveFamilySearchCredentials = value;
                this.RaisePropertyChanged(() => AllowToSaveFamilySearchCredentials);
            }
        }

        public RelayCommand RemindMeLaterCommand
        {
            get { return _remindMeLaterCommand ?? (_remindMeLaterCommand = new RelayCommand(RemindMeLaterExecute)); }
        }

        private void RemindMeLaterExecute()
        {
            // From ClickedRegisterNow or a manual registration the result moves to
            // ClickedDidntRegisterYet, giving NotInterested. From None it moves to
            // ClickedRegisterNow, giving RemindMeLater. Any other result in a non-manual run
            // leaves LoginState as it was.
            if (RegistrationTools.FamilySearchRegistrationResult == FSRegistrationResult.ClickedRegisterNow || _sharedContext.IsManualRegistration)
            {
                RegistrationTools.FamilySearchRegistrationResult = FSRegistrationResult.ClickedDidntRegisterYet;
            }
            if (RegistrationTools.FamilySearchRegistrationResult == FSRegistrationResult.None)
            {
                RegistrationTools.FamilySearchRegistrationResult = FSRegistrationResult.ClickedRegisterNow;
            }

            if (RegistrationTools.FamilySearchRegistrationResult == FSRegistrationResult.ClickedRegisterNow)
            {
                LoginState = LoginState.RemindMeLater;
            }
            else if (RegistrationTools.FamilySearchRegistrationResult == FSRegistrationResult.ClickedDidntRegisterYet)
            {
                LoginState = LoginState.NotInterested;
            }

            RegistrationDialogOptions.Instance.SetStartupOptions(RegistrationSteps.FamilySearchScreen);
            DoneCommand.Execute(this);
        }

        public RelayCommand LoginCommand
        {
            get { return _loginCommand ?? (_loginCommand = new RelayCommand(LoginExecute, LoginCanExecute)); }
        }

        private void LoginExecute()
        {
            ErrorOccurred = false;
            // This repeats LoginCanExecute because the command can still be executed directly.
            if (!string.IsNullOrEmpty(Login) && !string.IsNullOrEmpty(Password))
            {
                DialogEnabled = false;
                var un = Login;
                // A login name already known to UserWorkFlow overrides the one typed here.
                if (!string.IsNullOrEmpty(UserWorkFlow.Instance.UserLoginName))
                {
                    un = UserWorkFlow.Instance.UserLoginName;
                }
                try
                {

                    var un2 = un;
                    var pd = Password;
                    // If this throws, the state, settings and navigation below are all skipped and
                    // only the error message is set.
                    FamilySearchSecurity.SetCredentials(un2, pd);

                    LoginState = LoginState.Connect;
                    Settings.Default.FsUN = un2;
                    // The login is always saved, but the password only when saving credentials is
                    // allowed.
                    Settings.Default.FsPD = AllowToSaveFamilySearchCredentials ? pd : string.Empty;
                    Settings.Default.Save();
                    RegistrationTools.FamilySearchRegistrationResult = FSRegistrationResult.YesFamilysearch;
                    _sharedContext.Go(IsLoginStartupOptions ? RegistrationSteps.Complete : RegistrationSteps.LinkToFenberaAccount);
                }
                catch (API3AuthorizationConnectionFailureException)
                {
                    ErrorOccurred = true;
                    ErrorMessage = GlobalStrings.NoInternetConnection;
                }
                catch (API3AuthorizationTokenException)
                {
                    ErrorOccurred = true;
                    ErrorMessage = Resources.PasswordNotRecognized;
                }
                finally
                {
                    // Runs on success and on both handled failures, so the dialog is re-enabled in
                    // every case those paths reach.
                    DialogEnabled = true;
                }
            }
        }

        private bool LoginCanExecute()
        {
            return !string.IsNullOrEmpty(Login) && !string.IsNullOrEmpty(Password);
        }

        public RelayCommand CreateAccountCommand
        {
            get { return _createAccountCommand ?? (_createAccountCommand = new RelayCommand(CreateAccountExecute)); }
        }

        void CreateAccountExecute()
        {
            _sharedContext.Go(RegistrationSteps.LinkToFamilySearchAccount);
        }
    }
}
