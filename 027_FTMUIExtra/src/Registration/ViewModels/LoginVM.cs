/*
 * Handles the account sign-in step of the registration wizard. The credentials live in the shared
 * context, so other steps see them. Login runs through API3OpenID in an embedded browser dialog
 * and not through the typed Login and Password. On success it sets the registration state and
 * moves the wizard on to FamilySearch login or the thank-you step. LoginState records whether the
 * user connected or declined, and RegistrationDialogVM reads it when this step is left. Hide sends
 * the registration form when the shared context asks for registration.
 */
using FTM.Common.CEF;
using FTM.UI.Extra.Properties;
using FTM.UI.Extra.Registration.Views;
using InstallerLib.Registration;
using System;
using System.Linq.Expressions;
using static FTM.UI.Extra.Registration.ViewModels.RegistrationDialogVM;
using FTM.Shared;
using FTM.Connectivity;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.API3.Exception;
using WebServiceProxies;


namespace FTM.UI.Extra.Registration.ViewModels
{
    public class LoginVM : RegistrationBaseVM
    {
        /// <summary>
        /// Starts as None and becomes Connect after a successful login or a remind-later choice; a
        /// remind-later choice becomes NotNow when the saved result is NotIntrested.
        /// </summary>
        internal LoginState LoginState { get; set; }

        public override RegistrationSteps ImplementedStep => RegistrationSteps.Login;

        public LoginVM(IRegistrationSharedContext c) : base(c)
        {
            LoginState = LoginState.None;
        }

        protected bool _passwordNotRecognized;

        public bool PasswordNotRecognized
        {
            get =>
                _passwordNotRecognized;
            set
            {
                _passwordNotRecognized = value;
                RaisePropertyChanged(() => PasswordNotRecognized);
            }
        }

        public Uri FenberaURL => new Uri(TrialUtils.GetTrialLink());
        public Uri LearnMoreURL => new Uri(TrialUtils.GetTrialLink());
        public Uri ForgotURL => new Uri(string.Format(Resources.ForgotURL, Shared.Utils.GetLocalizedFenberaHost()));

        /// <summary>
        /// Called each time this step becomes current, so a saved login is written into the shared
        /// context again each time. A saved password is only used together with a saved login.
        /// </summary>
        public override void Show()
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

        public override void Hide()
        {
            // Only failures raised while the form is gathered or the send is started are caught
            // here. The send call is not awaited, so later failures do not reach this catch.
            if (_sharedContext.Register)
            {
                try
                {
                    var pairs = RegistrationTools.GetRegistrationInfo();
                    if (pairs != null)
                    {
                        RegistrationTools.SendRegistrationFormAsync(pairs);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public bool IsLoginStartupOptions => RegistrationDialogOptions.Instance.OnStartup == RegistrationSteps.Login;

        public string RemindButtonContent
        {
            get
            {
                // The decline label is chosen when the dialog starts on Login, when any
                // registration state is already set, or when registration is manual; only a first
                // automatic prompt offers the remind-later label.
                return IsLoginStartupOptions ||
                       RegistrationTools.RegistrationStateInfo != RegistrationTools.RegistrationStateInfoType.None ||
                       _sharedContext.IsManualRegistration
                    ? Resources.NotIntrestedButtonTitle
                    : Resources.RemindMeLaterButtonTitle;
            }
        }

        public override string Title => Resources.FTM_Registration;

        public string Login
        {
            get =>
                _sharedContext.FenberaLogin;
            set
            {
                // The early return keeps PasswordNotRecognized from being cleared when the same
                // value is bound again.
                if (_sharedContext.FenberaLogin == value)
                {
                    return;
                }

                PasswordNotRecognized = false;
                _sharedContext.FenberaLogin = value;
                RaisePropertyChanged(() => Login);
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public string Password
        {
            get =>
                _sharedContext.FenberaPassword;
            set
            {
                if (_sharedContext.FenberaPassword == value)
                {
                    return;
                }

                PasswordNotRecognized = false;
                _sharedContext.FenberaPassword = value;
                RaisePropertyChanged(() => Password);
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public bool AllowToSaveFenberaCredentials
        {
            get =>
                _sharedContext.AllowToSaveFenberaCredentials;
            set
            {
                if (_sharedContext.AllowToSaveFenberaCredentials == value)
                {
                    return;
                }

                _sharedContext.AllowToSaveFenberaCredentials = value;
                RaisePropertyChanged(() => AllowToSaveFenberaCredentials);
            }
        }

        private RelayCommand _remindMeLaterCommand;
        public RelayCommand RemindMeLaterCommand => _remindMeLaterCommand ?? (_remindMeLaterCommand = new RelayCommand(RemindMeLaterExecute));

        private void RemindMeLaterExecute()
        {
            // A finished or manual registration is downgraded to Later, so the prompt can come
            // back.
            if (RegistrationTools.SavedRegistrationResult == RegistrationResult.ThankYou ||
                _sharedContext.IsManualRegistration)
            {
                RegistrationTools.SavedRegistrationResult = RegistrationResult.Later;
            }

            LoginState = RegistrationTools.SavedRegistrationResult == RegistrationResult.NotIntrested
                ? LoginState.NotNow
                : LoginState.Connect;

            var fsRegResult = RegistrationTools.FamilySearchRegistrationResult;

            // Because && binds tighter than ||, this reads as: either no FamilySearch decision has
            // been made and FamilySearch is not logged in, or registration is manual. In both
            // cases FamilySearch login is offered; otherwise Done is run.
            if (fsRegResult != FSRegistrationResult.NotIntrested &&
                fsRegResult != FSRegistrationResult.ThankYou &&
                !WebServiceProxies.FamilySearch.FamilySearchSecurity.IsLoggedIn ||
                _sharedContext.IsManualRegistration)
            {
                _sharedContext.Go(RegistrationSteps.FSLogin);
            }
            else
            {
                DoneCommand.Execute(this);
            }

            // Login is passed to SetStartupOptions; IsLoginStartupOptions compares
            // RegistrationDialogOptions.Instance.OnStartup with Login.
            RegistrationDialogOptions.Instance.SetStartupOptions(RegistrationSteps.Login);
        }

        private RelayCommand _loginCommand;

        public RelayCommand LoginCommand => _loginCommand ?? (_loginCommand = new RelayCommand(LoginExecute, LoginCanExecute));

        private void LoginExecute()
        {
            PasswordNotRecognized = false;

            var connection = RegistrationDialog.ConnectionManager;
            // With no connection manager the comparison is false, so login is still attempted.
            if (connection?.ConnectionState == ConnectionState.Offline)
            {
                CustomMessageBox.ShowUnifiedNoInternetDialog();
                return;
            }

            // The dialog stays disabled for the whole blocking login, and the finally block turns
            // it back on whatever happens.
            DialogEnabled = false;
            try
            {
                var logined = false;
                var cef = new CEFDialogWithContextView();
                // Any failure inside MakeLogin only leaves logined false, with no message.
                // PasswordNotRecognized is set only when the steps after a successful login throw.
                try
                {
                    API3OpenID.Instance.MakeLogin(cef);
                    logined = true;
                }
                catch (API3AuthorizationTokenException)
                {
                    logined = false;
                }
                catch
                {
                    logined = false;
                }

                if (logined)
                {
                    LoginState = LoginState.Connect;

                    // The subscription state is set unless the dialog started on Login with a
                    // state already recorded.
                    if (!IsLoginStartupOptions || RegistrationTools.RegistrationStateInfo == RegistrationTools.RegistrationStateInfoType.None)
                    {
                        if (!FTMSecurity.HasSubscription)
                        {
                            RegistrationTools.RegistrationStateInfo = RegistrationTools.RegistrationStateInfoType.Trial;
                            // Go(Trial) opens the trial link in the browser and returns without
                            // changing step, so execution goes on to the FamilySearch choice
                            // below.
                            _sharedContext.Go(RegistrationSteps.Trial);
                        }
                        else
                        {
                            RegistrationTools.RegistrationStateInfo = RegistrationTools.RegistrationStateInfoType.StartSubscription;
                        }
                    }

                    var fsRegResult = RegistrationTools.FamilySearchRegistrationResult;
                    // Because && binds tighter than ||, FamilySearch login is shown either when
                    // manual, or when FamilySearch is not logged in and the dialog did not start
                    // on Login or the FamilySearch result is None or Later. Otherwise the
                    // thank-you step is shown.
                    if ((!IsLoginStartupOptions || fsRegResult == FSRegistrationResult.None ||
                         fsRegResult == FSRegistrationResult.Later) &&
                        !WebServiceProxies.FamilySearch.FamilySearchSecurity.IsLoggedIn ||
                        _sharedContext.IsManualRegistration)
                    {
                        _sharedContext.Go(RegistrationSteps.FSLogin);
                    }
                    else
                    {
                        _sharedContext.Go(RegistrationSteps.ThankYou);
                    }

                    RegistrationDialogOptions.Instance.CreateStartupDefaultOptions();
                }
            }
            catch (API3AuthorizationTokenException)
            {
                PasswordNotRecognized = true;
            }
            catch (Exception)
            {
                PasswordNotRecognized = true;
            }
            finally
            {
                DialogEnabled = true;
            }
        }

        /// <summary>
        /// Always true: LoginExecute does not read the typed credentials.
        /// </summary>
        private bool LoginCanExecute() => true;

        private void CreateAccountExecute()
        {
            _sharedContext.Go(RegistrationSteps.Trial);
        }

        private RelayCommand _createAccountCommand;
        public RelayCommand CreateAccountCommand => _createAccountCommand ?? (_createAccountCommand = new RelayCommand(CreateAccountExecute));
    }
}
