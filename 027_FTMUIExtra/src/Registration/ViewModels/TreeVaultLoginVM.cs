/*
 * A view model for the TreeVault login step of a registration flow. When shown, it looks up the
 * account's subscription state through the cloud sync service and uses it to pick a LoginType,
 * which drives the split status text in the ConnectedTVAccountPart properties. The commands handle
 * signing in, creating an account with a generated password, logging out, opening sign-up and
 * password recovery pages, and deferring the step. Credentials live in the shared registration
 * context, and some are also written to persistent settings. A cancellation source shared by the
 * lookup and account creation is renewed on Show and cancelled on Hide or CancelBusyCommand.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Input;
using FTM.Connectivity;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Shared.Services;
using VELBELIO.Shared;
using Settings = FTM.Shared.Settings;
using FTM.UI.CustomMessageBoxes;
using FTM.UI.Common;
using FTM.UI.Common.Helpers;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVaultAccountManagerDialog;
using InstallerLib.Registration;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.LocationConfiguration;
using Sync.JALTALOR;
using Sync.SMK;
using Sync.SMK.Services;
using IJaltalorCloudTreeUploadService = Sync.SMK.ISmkCloudTreeUploadService;
using Sync.JALTALOR.SSO.Client;
using Sync.SMK.SSO.Client;
using Sync.JALTALOR.SSO.Model;
using Sync.JALTALOR.Utils;
using WebServiceProxies.API3.Exception;
using Error = Sync.JALTALOR.SSO.Model.Error;
using Point = System.Windows.Point;
using Resources = FTM.UI.Extra.Properties.Resources;
using ButtonInfo = FTM.Shared.Services.MessageBoxService.ButtonInfo;
using ButtonInfoClicked = FTM.Shared.Services.MessageBoxService.ButtonInfoClicked;
using Image = FTM.Shared.Services.MessageBoxService.Image;

namespace FTM.UI.Extra.Registration.ViewModels
{
    /// <summary>
    /// Implements the TreeVaultLogin registration step; the work item supplies the cloud sync,
    /// message box and transfer services used below.
    /// </summary>
    public class TreeVaultLoginVM : RegistrationBaseVM, IWorkItemDependency
    {
        private WorkItem _workItem;
        private bool _errorOccurred;
        private CancellationTokenSource _cancellationToken;
        private ICloudSyncService _cloudSyncService;
        /// <summary>
        /// Starts as an empty string so bindings never read null before the first error is
        /// reported.
        /// </summary>
        private string _errorMessage = "";
        /// <summary>
        /// Shared by UpdateLoginTypeAsync and CreateTVAccount, so cancelling it stops either call;
        /// Show replaces it with a fresh instance each time.
        /// </summary>
        private CancellationTokenSource _updateLoginTypeCts;

        /// <summary>
        /// Starts signalled and is reset for the length of one login-type lookup, so it works as a
        /// gate that lets only one lookup run at a time.
        /// </summary>
        private readonly AwaitableManualResetEventSlim _loginStateAwaiter =
            new AwaitableManualResetEventSlim(true, 128);

        /// <summary>
        /// Cached result of GetEmailVerificationData; it is filled only while null and nothing here
        /// clears it, so later lookups reuse the first result.
        /// </summary>
        private (bool? subscriptionGrantsAccessToAllFeatures,
            bool? SubscriptionAllowsAccess,
            bool? hasRegisteredTreesOnSsm,
            bool? canManageAccountUpgrade,
            bool? isAccountIsSubscribedInSSM,
            bool? isLegacyAccount,
            DateTime? expirationDate,
            string subscriptionName)? _emailVerificationData;

        #region Commands

        private RelayCommand _remindMeLaterCommand;

        private RelayCommand _logoutCommand;
        private RelayCommand _continueCommand;
        private RelayCommand _loginCommand;
        private RelayCommand _learnMoreCommand;
        private RelayCommand<Window> _forgotPasswordCommand;

        #endregion Commands

        /// <summary>
        /// The cancellation source is created before the work item is assigned, because the
        /// WorkItem setter resolves the cloud sync service that the lookups depend on.
        /// </summary>
        public TreeVaultLoginVM(IRegistrationSharedContext c, WorkItem workItem) : base(c)
        {
            _updateLoginTypeCts = new CancellationTokenSource();
            WorkItem = workItem;
        }

        /// <summary>
        /// The setter runs both from the constructor and when the container injects the dependency,
        /// and each time it re-resolves the cloud sync service; a null work item leaves the service
        /// null.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            get { return _workItem; }
            set
            {
                _workItem = value;
                _cloudSyncService = value?.Services?.Get<ICloudSyncService>();
            }
        }

        internal LoginState LoginState { get; set; }

        public virtual bool ShowLogOutButton => false;

        /// <summary>
        /// Both conditions must hold: a service that reports logged in but has an empty UserEmail
        /// still counts as logged out here.
        /// </summary>
        public bool IsLoggedIn => ((_cloudSyncService as ICloudSyncService)?.IsLoggedIn ?? false) &&
                                  !string.IsNullOrEmpty((_cloudSyncService as ICloudSyncService)?.UserEmail);

        public bool AllowAutoGeneration => LoginType == TVLoginType.TrialButNeverCreated;

        public bool ShowGenPass => true;

        public string StarredText => GlobalStrings.Minimum8CharacterIncludingANumberAnUppercaseLetterAndALowercaseLetter;

        /// <summary>
        /// The setter also raises AllowAutoGeneration because that value is derived from LoginType;
        /// IsDefaultMode is raised separately at the end of the lookup.
        /// </summary>
        public TVLoginType LoginType
        {
            get { return Get<TVLoginType>(); }
            set
            {
                Set(value);
                RaisePropertyChanged(nameof(AllowAutoGeneration));
            }
        }

        public override string Title
        {
            get
            {
                if (IsPinned) return GlobalStrings.TreeVaultLoginTitle;
                else return base.Title;
            }
        }

        /// <summary>
        /// Fire-and-forget lookup that maps the email verification data to a LoginType and then
        /// refreshes Login and the status text. Every return inside the try block still passes
        /// through finally, so Login, the notifications, IsBusy and the gate are always restored.
        /// </summary>
        private async void UpdateLoginTypeAsync()
        {
            // A lookup is already in progress; returning here instead of queueing keeps calls from
            // stacking up behind the gate.
            if (!_loginStateAwaiter.IsSet)
            {
                return;
            }

            // The signed-in email takes precedence; otherwise the registration email from
            // AccountID is checked.
            string accountToCheck = !string.IsNullOrEmpty(_cloudSyncService?.UserEmail)
                ? _cloudSyncService.UserEmail
                : AccountID;

            try
            {
                // Set before awaiting so CurrentCheckingAccountID shows the account being checked
                // for as long as the lookup runs.
                CheckingAccount = accountToCheck;

                await _loginStateAwaiter;

                // Closes the gate right after passing it, so a second call made during the awaits
                // below returns early at the IsSet check.
                _loginStateAwaiter.Reset();

                IsBusy = true;

                // Only the first lookup calls the service; both branches send the same token, so
                // CancelBusyCommand, Show and Hide can stop the request.
                if (_emailVerificationData == null)
                {
                    if (IsLoggedIn)
                    {
                        _emailVerificationData =
                            await _cloudSyncService.GetEmailVerificationData(_cloudSyncService.UserEmail,
                                _updateLoginTypeCts.Token);
                    }
                    else
                    {
                        _emailVerificationData =
                            await _cloudSyncService.GetEmailVerificationData(accountToCheck, _updateLoginTypeCts.Token);
                    }
                }
                
                // If the service hands back null, .Value throws InvalidOperationException, and the
                // bare catch below turns that into the Default type.
                var (isSubscribed, subscriptionAllowsAccess, hasRegisteredTreesOnSsm, canManageAccountUpgrade, isAccountIsSubscribedInSSM, isLegacyAccount, expirationDate, subscriptionName) =
                        _emailVerificationData.Value;

                // Trace: subscribed and subscribed in SSM with access gives PaidAccount, and
                // without access gives TrialButNeverCreated; access while not subscribed in SSM
                // gives TrialButExpired; neither gives Default when logged in and
                // TrialButNeverCreated otherwise.
                if (isSubscribed == true) // subscribed user
                {
                    if (isAccountIsSubscribedInSSM == true)
                    {
                        LoginType = subscriptionAllowsAccess == true
                            ? TVLoginType.PaidAccount
                            : TVLoginType.TrialButNeverCreated;
                        return;
                    }
                    if (subscriptionAllowsAccess == true && isAccountIsSubscribedInSSM == false)
                    {
                        LoginType = TVLoginType.TrialButExpired;
                        return;
                    }
                    if (subscriptionAllowsAccess == false && isAccountIsSubscribedInSSM == false)
                    {
                        LoginType = IsLoggedIn
                            ? TVLoginType.Default
                            : TVLoginType.TrialButNeverCreated;
                        return;
                    }
                }
                else if(!IsPinned)
                {
                    // For an account that is not subscribed and a step that is not pinned, the
                    // finally block then clears Login instead of filling it with the checked
                    // account.
                    accountToCheck = string.Empty;
                }

                // Reached when isSubscribed is not true, or when a null flag matches none of the
                // cases above, for example isAccountIsSubscribedInSSM being null.
                LoginType = TVLoginType.Default; // default type, no assumption can be made
            }
            catch (OperationCanceledException)
            {

                // Cancellation from CancelBusyCommand, Show or Hide lands here and leaves the
                // neutral Default layout.
                LoginType = TVLoginType.Default; // default type, no assumption can be made
            }
            catch
            {
                LoginType = TVLoginType.Default; // default type, no assumption can be made
            }
            finally
            {
                // Login always receives the account that was checked, or an empty string as set
                // above, and the status parts are re-raised because they read LoginType and the
                // cached data.
                Login = accountToCheck;
                RaisePropertyChanged(nameof(ConnectedTVAccountPart1));
                RaisePropertyChanged(nameof(ConnectedTVAccountPart2));
                RaisePropertyChanged(nameof(ConnectedTVAccountPart3));
                RaisePropertyChanged(nameof(IsDefaultMode));

                IsBusy = false;

                // Reopening the gate lets the next Show start a new lookup.
                _loginStateAwaiter.Set();

                // Clearing this makes CurrentCheckingAccountID fall back to AccountID.
                CheckingAccount = null;
            }
        }

        /// <summary>
        /// While a lookup runs this shows the account being checked; at all other times it shows
        /// the registration email.
        /// </summary>
        public string CurrentCheckingAccountID => string.IsNullOrWhiteSpace(CheckingAccount)
            ? AccountID
            : CheckingAccount;

        public string CheckingAccount
        {
            get => Get<string>();
            set
            {
                Set(value);
                RaisePropertyChanged(nameof(CurrentCheckingAccountID));
            }
        }

        /// <summary>
        /// Registers a new account from the stored registration answers and GeneratedPassword,
        /// returning true on success and false for a country that cannot be mapped, missing values,
        /// or any thrown error, including cancellation through the shared token.
        /// </summary>
        public async Task<bool> CreateTVAccount()
        {
            try
            {
                RegistrationTools.GetRegistrationInfo().TryGetValue("t_firstname", out var firstName);
                RegistrationTools.GetRegistrationInfo().TryGetValue("t_lastname", out var lastName);
                RegistrationTools.GetRegistrationInfo().TryGetValue("l_country", out var country);
                RegistrationTools.GetRegistrationInfo().TryGetValue("l_state", out var state);
                RegistrationTools.GetRegistrationInfo().TryGetValue("t_country_other", out var countryOther);

                // A country name with no ISO code stops creation before any request is made.
                string countryCode = ISO3166Utils.GetCountryISOByCountryName(country);
                if (countryCode == null)
                    return false;
                if (AccountID == null || GeneratedPassword == null)
                    return false;

                // The other-country text is sent only when the code is "OTHER", and a missing
                // state is sent as an empty string.
                await _cloudSyncService.SSORegisterAsync(AccountID,
                    firstName,
                    lastName,
                    GeneratedPassword,
                    (DateTime?)null,
                    countryCode,
                    state ?? string.Empty,
                    (countryCode == "OTHER" ? countryOther : string.Empty),
                    "EN",
                    _updateLoginTypeCts.Token);

                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool IsBusy
        {
            get { return Get<bool>(); }
            private set { Set(value); }
        }

        public bool IsFailedToCreateTVAcc
        {
            get { return Get<bool>(); }
            private set { Set(value); }
        }

        public bool ErrorOccurred
        {
            get => _errorOccurred;
            set
            {
                _errorOccurred = value;
                RaisePropertyChanged(nameof(ErrorOccurred));
            }
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(nameof(ErrorMessage));
            }
        }

        public override RegistrationSteps ImplementedStep => RegistrationSteps.TreeVaultLogin;

        /// <summary>
        /// This and the next two properties use the same test: the "remind me later" wording
        /// appears only on the first automatic pass of an unpinned step, and every other case gets
        /// the "not now" or "activate later" wording.
        /// </summary>
        public string RemindButtonContent
        {
            get
            {
                if (RegistrationTools.TreeVaultRegistrationResult != TVRegistrationResult.LaterActivated
                    && !_sharedContext.IsManualRegistration && !IsPinned)
                {
                    return Resources.RemindMeLaterButtonTitle;
                }

                return Resources.NotNowButtonTitle;
            }
        }

        public string RemindLaterTitle
        {
            get
            {
                if (RegistrationTools.TreeVaultRegistrationResult != TVRegistrationResult.LaterActivated
                    && !_sharedContext.IsManualRegistration && !IsPinned)
                {
                    return Resources.RemindMeLater;
                }

                return Resources.ActivateLaterTitle;
            }
        }

        public string RemindLaterDescription
        {
            get
            {
                if (RegistrationTools.TreeVaultRegistrationResult != TVRegistrationResult.LaterActivated
                    && !_sharedContext.IsManualRegistration && !IsPinned)
                {
                    return Resources.TVAccountRemindLater;
                }

                return Resources.ActivateLaterDescriptionTV;
            }
        }

        public virtual string TVLoginStepHeader => Resources.TVLoginStepHeaderText;

        /// <summary>
        /// Stored in the shared context so other steps see the same value; the equality check
        /// avoids redundant notifications, and any change clears the error and re-evaluates
        /// LoginCommand.
        /// </summary>
        public string Login
        {
            get => _sharedContext.TreeVaultLogin;
            set
            {
                if (_sharedContext.TreeVaultLogin == value) return;
                ErrorOccurred = false;
                _sharedContext.TreeVaultLogin = value;
                RaisePropertyChanged(nameof(Login));
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Reads the "t_email" registration answer; when the registration info is null or lacks the
        /// key, the result is an empty string rather than null.
        /// </summary>
        public string AccountID =>
            RegistrationTools.GetRegistrationInfo()?.TryGetValue("t_email", out var val) == true
                ? val
                : string.Empty;

        public string Password
        {
            get => _sharedContext.TreeVaultPassword;
            set
            {
                if (_sharedContext.TreeVaultPassword == value) return;
                ErrorOccurred = false;
                _sharedContext.TreeVaultPassword = value;
                RaisePropertyChanged(nameof(Password));
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public string GeneratedPassword
        {
            get => Get<string>();
            set
            {
                Set(value);
                CreateAndLoginCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Writes the choice to both the shared context and Settings.Default in one assignment, so
        /// the saved setting always matches the current session.
        /// </summary>
        public bool AllowToSaveTreeVaultCredentials
        {
            get => _sharedContext.AllowToSaveTreeVaultCredentials;
            set
            {
                if (_sharedContext.AllowToSaveTreeVaultCredentials == value) return;
                Settings.Default.TreeVaultStoreCredentional = _sharedContext.AllowToSaveTreeVaultCredentials = value;
                RaisePropertyChanged(nameof(AllowToSaveTreeVaultCredentials));
            }
        }

        /// <summary>
        /// The first part of a status sentence built from Parts 1 to 3. When logged in it follows
        /// the profile service, checking trial with a known expiry first and then a titled
        /// subscription; when logged out it follows LoginType.
        /// </summary>
        public string ConnectedTVAccountPart1
        {
            get
            {
                if (IsLoggedIn)
                {
                    var currentUserProfileService = _cloudSyncService?.GetUserProfileService();
                    if (currentUserProfileService?.IsTrialAccount == true &&
                        _emailVerificationData?.expirationDate != null)
                        return GlobalStrings.RegistrationLoggedInTVTrial;
                    
                    if (currentUserProfileService?.IsTrialAccount == false &&
                        !string.IsNullOrEmpty(currentUserProfileService?.UserSubscriptionTitle))
                    {
                        return
                            GlobalStrings
                                .RegistrationLoggedInTVSubscribedPart1; // subscribed user
                    }
                }
                else
                {
                    // LoginType is read once so the switch works on a single value even if a
                    // lookup changes it meanwhile.
                    var currentLoginType = LoginType;

                    switch (currentLoginType)
                    {
                        case TVLoginType.Default:
                            return TVLoginStepHeader; // maintain default look
                        case TVLoginType.TrialButExpired:
                            return GlobalStrings.RegistrationLoggedInTVTrial;
                        case TVLoginType.PaidAccount:
                            return GlobalStrings
                                .RegistrationLoggedInTVSubscribedPart1; // subscribed user
                        case TVLoginType.TrialButNeverCreated:
                            return GlobalStrings.RegistrationNotCreatedPart1; // the account is not even registered
                        // Any value outside the four known enum values throws here rather than
                        // falling through to an empty string.
                        default:
                            throw new
                                ArgumentOutOfRangeException();
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// The middle part of the sentence: the trial expiry date as a full English month name and
        /// four-digit year, or the subscription title or name.
        /// </summary>
        public string ConnectedTVAccountPart2
        {
            get
            {
                if (IsLoggedIn)
                {
                    var currentUserProfileService = _cloudSyncService?.GetUserProfileService();
                    if (currentUserProfileService?.IsTrialAccount == true &&
                        _emailVerificationData?.expirationDate != null)
                    {
                        return _emailVerificationData?.expirationDate?.ToString("MMMM yyyy", CultureInfo.InvariantCulture);
                    }
                    
                    if (currentUserProfileService?.IsTrialAccount == false &&
                        !string.IsNullOrEmpty(currentUserProfileService?.UserSubscriptionTitle))
                    {
                        return
                            currentUserProfileService
                                .UserSubscriptionTitle; // subscribed user
                    }
                }
                else
                {
                    var currentLoginType = LoginType;

                    switch (currentLoginType)
                    {
                        case TVLoginType.Default:
                            return string.Empty; // maintain default look

                        case TVLoginType.PaidAccount:
                            // A trailing space is added when a name is present, so a name "X"
                            // yields "X " before Part3; with no name the part is empty.
                            return _emailVerificationData?.subscriptionName == null
                                ? string.Empty
                                : _emailVerificationData?.subscriptionName + " ";
                        
                        case TVLoginType.TrialButExpired:
                        case TVLoginType.TrialButNeverCreated:
                            return _emailVerificationData?.expirationDate?.ToString("MMMM yyyy", CultureInfo.InvariantCulture)
                                   ?? string.Empty;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// The closing part of the sentence; the logged-out variants append the extra
        /// RegistrationNotLoggedInTVSubscribedPart3 text that the logged-in ones leave out.
        /// </summary>
        public string ConnectedTVAccountPart3
        {
            get
            {
                if (IsLoggedIn)
                {
                    var currentUserProfileService = _cloudSyncService?.GetUserProfileService();
                    if (currentUserProfileService?.IsTrialAccount == true &&
                        _emailVerificationData?.expirationDate != null)
                        return GlobalStrings.Dot + " " + GlobalStrings.SoYouAreAllSet;
                    
                    if (currentUserProfileService?.IsTrialAccount == false &&
                        !string.IsNullOrEmpty(currentUserProfileService?.UserSubscriptionTitle))
                        return " " + GlobalStrings.RegistrationLoggedInTVSubscribedPart2;
                }
                else
                {
                    var currentLoginType = LoginType;

                    switch (currentLoginType)
                    {
                        case TVLoginType.Default:
                             return string.Empty; // maintain default look
                        case TVLoginType.TrialButExpired:
                        case TVLoginType.TrialButNeverCreated:
                            return GlobalStrings.Dot + " " + GlobalStrings.SoYouAreAllSet + " " + GlobalStrings.RegistrationNotLoggedInTVSubscribedPart3;
                        case TVLoginType.PaidAccount:
                            return GlobalStrings.RegistrationLoggedInTVSubscribedPart2 + " " + GlobalStrings.RegistrationNotLoggedInTVSubscribedPart3;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Parts 4 and 5 give a separate "logged in as" line and the email; both stay empty unless
        /// logged in with a non-empty email.
        /// </summary>
        public string ConnectedTVAccountPart4 =>
            IsLoggedIn && !string.IsNullOrEmpty(_cloudSyncService?.UserEmail) ?
                GlobalStrings.RegistrationLoggedInTV :
                string.Empty;

        public string ConnectedTVAccountPart5 =>
            IsLoggedIn && _cloudSyncService?.UserEmail is {} email && !string.IsNullOrEmpty(email) ?
                email :
                string.Empty;

        public bool IsDefaultMode => LoginType == TVLoginType.Default;

        /// <summary>
        /// Read-only to bindings; Pin is the only place that sets it, through SetIsPinned.
        /// </summary>
        public override bool IsPinned => Get<bool>();
        void SetIsPinned(bool value) => Set(value, nameof(IsPinned));

        #region Commands

        public RelayCommand RemindMeLaterCommand =>
            _remindMeLaterCommand ?? (_remindMeLaterCommand = new RelayCommand(RemindMeLaterExecute));

        /// <summary>
        /// Advances TreeVaultRegistrationResult: LaterActivated, or any manual registration, moves
        /// to RemindMeLater; NotSet moves to LaterActivated; other results stay as they are. It
        /// then picks the next step.
        /// </summary>
        protected virtual void RemindMeLaterExecute()
        {
            if (RegistrationTools.TreeVaultRegistrationResult == TVRegistrationResult.LaterActivated
                || _sharedContext.IsManualRegistration)
                RegistrationTools.TreeVaultRegistrationResult = TVRegistrationResult.RemindMeLater;
            else if (RegistrationTools.TreeVaultRegistrationResult == TVRegistrationResult.NotSet)
                RegistrationTools.TreeVaultRegistrationResult = TVRegistrationResult.LaterActivated;

            // LoginState follows the result after the update above.
            LoginState = RegistrationTools.TreeVaultRegistrationResult == TVRegistrationResult.NotSet
                ? LoginState.TreeVaultLoginNotSet
                : LoginState.ActivateLater;
            RegistrationTools.TreeVaultAccountActivated = (int)TVAccountActivated.NotSet;
            // In the automatic startup flow it moves on to the first service sign-in whose result
            // is still NotSet or LaterActivated, first the Fenbera sign-in and then FamilySearch,
            // and otherwise finishes.
            if (!_sharedContext.IsManualRegistration && IsLoginStartupOptions)
            {
                var fenberaRegistrationResult = RegistrationTools.FenberaRegistrationResult;
                var fsRegistrationResult = RegistrationTools.FamilySearchRegistrationResult;
                if (fenberaRegistrationResult == FenberaRegistrationResult.NotSet ||
                    fenberaRegistrationResult == FenberaRegistrationResult.LaterActivated)
                {
                    _sharedContext.Go(RegistrationSteps.FenberaSignIn);
                }
                else if (fsRegistrationResult == FSRegistrationResult.NotSet ||
                         fsRegistrationResult == FSRegistrationResult.LaterActivated)
                {
                        _sharedContext.Go(RegistrationSteps.FamilySearchSignIn);
                }
                else
                {
                        _sharedContext.Go(RegistrationSteps.Done);
                }
            }
            else
            {
                // Outside the startup flow, a pinned step ends the dialog, and an unpinned one
                // returns to the hub.
                if (!IsPinned)
                {
                    _sharedContext.Go(RegistrationSteps.HubStep);
                }
                else
                {
                    _sharedContext.Go(RegistrationSteps.Done);
                }
            }

            // Runs on every path, after navigation has been requested.
            RegistrationDialogOptions.Instance.SetStartupOptions(RegistrationSteps.TreeVaultLogin);
        }

        public RelayCommand LogoutCommand =>
            _logoutCommand ?? (_logoutCommand = new RelayCommand(LogoutExecute, LogoutCanExecute));

        /// <summary>
        /// Logs out only when online and no tree upload or download is running; during a transfer
        /// it shows an explanatory box and stays logged in.
        /// </summary>
        async void LogoutExecute()
        {
            if (RegistrationDialog.ConnectionManager.ConnectionState == ConnectionState.Disconnected)
            {
                ErrorOccurred = true;
                ErrorMessage = GlobalStrings.NoInternetConnection;
                return;
            }

            if (IsLoggedIn)
            {
                if (_workItem.Services.Get<IJaltalorCloudTreeUploadService>()?.IsUploading == true)
                {
                    DisplayLogoutWhileUploadMessageBox();
                }
                else if (_workItem.Services.Get<ITreeDownloadAggregatorService>()?.HasAnyDownloads == true)
                {
                    DisplayLogoutWhileDownloadMessageBox();
                }
                else
                {
                    try
                    {
                        // A failed logout is ignored, and IsLoggedIn is raised either way so the
                        // view re-reads the service state.
                        await _cloudSyncService.SSOLogoutAsync(CancellationToken.None);
                    }
                    catch
                    {
                        // Ignored
                    }

                    RaisePropertyChanged(nameof(IsLoggedIn));
                }
            }
        }

        bool LogoutCanExecute()
        {
            return true;
        }

        public RelayCommand ContinueCommand =>
            _continueCommand ?? (_continueCommand = new RelayCommand(ContinueExecute));

        /// <summary>
        /// Marks the account as activated and logged in and hides the about web view, then hands
        /// over to OnAfterLogin for navigation.
        /// </summary>
        void ContinueExecute()
        {
            LoginState = LoginState.Connect;
            RegistrationTools.TreeVaultAccountActivated = (int)TVAccountActivated.AccountActivated;
            RegistrationTools.TreeVaultRegistrationResult = TVRegistrationResult.LoggedIn;
            Settings.Default.ShowAboutTVWebView = false;
            OnAfterLogin();
        }

        /// <summary>
        /// Replacing GeneratedPassword also re-evaluates CreateAndLoginCommand through the property
        /// setter.
        /// </summary>
        public RelayCommand GenerateNewPassCommand =>
            CreateCommand(() => GeneratedPassword = Utils.GenerateString(8, 8));

        public RelayCommand CreateAndLoginCommand =>
            CreateCommand(CreateAndLoginExecute, CreateAndLoginCanExecute);

        /// <summary>
        /// Needs a non-blank generated password and a registration email that passes
        /// Utils.IsValidMail.
        /// </summary>
        private bool CreateAndLoginCanExecute()
        {
            return !string.IsNullOrWhiteSpace(GeneratedPassword) &&
                   !string.IsNullOrWhiteSpace(AccountID) &&
                   Utils.IsValidMail(AccountID);
        }

        /// <summary>
        /// Create-and-sign-in flow: the terms dialog must be accepted, then the account is created,
        /// and on success the new credentials are copied into Login and Password before
        /// LoginExecute runs.
        /// </summary>
        private async void CreateAndLoginExecute()
        {
            try
            {
                if (!ShowLicenseAgreementDialog())
                    return;
                if (await CreateTVAccount())
                {
                    IsFailedToCreateTVAcc = false;
                    Login = AccountID;
                    Password = GeneratedPassword;
                    // Switching to Default turns off AllowAutoGeneration, so LoginExecute reads
                    // Login and Password, which now hold AccountID and GeneratedPassword.
                    LoginType = TVLoginType.Default;
                    LoginExecute();
                }
                else
                {
                    IsFailedToCreateTVAcc = true;
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Shows the terms dialog with a read-terms button, agree and cancel; any error while
        /// building or showing it counts as not accepted.
        /// </summary>
        private bool ShowLicenseAgreementDialog()
        {
            try
            {
                ButtonInfo agree = FTM.Shared.Helpers.MessageBoxPredefinedButtonInfoFactory.CreateAgree((ButtonInfoClicked)null, ButtonInfo.HorizontalAlignment.Left);
                ButtonInfo cancel = FTM.Shared.Helpers.MessageBoxPredefinedButtonInfoFactory.CreateCancel((ButtonInfoClicked)null, ButtonInfo.HorizontalAlignment.Left);
                ButtonInfo btnInfo = FTM.Shared.Helpers.MessageBoxButtonFactory.CreateButton(GlobalStrings.ReadTermsAndConditions, (ButtonInfoClicked)((box, index) => Utils.OpenUrlInBrowser(LocationProvider.Current.TreeVaultTermsURL.AbsoluteUri)), ButtonInfo.HorizontalAlignment.Center);
                int? result = CustomMessageBoxHelper.CreateStandardDialog((IMessageBoxService)_workItem.Services.Get<IFTMMessageBoxService>(), GlobalStrings.ProductName, GlobalStrings.AgreeToTermsAndConditionsToProceed, GlobalStrings.ToCompleteTheCreationOfYourFreeTreeVaultAccount, Image.Information, new ButtonInfo[3]
                {
                  btnInfo,
                  agree,
                  cancel
                }, agree, cancel, true).ShowDialog();
                // 1 is agree's position in the button array, after the read-terms button at 0, so
                // only that button returns true.
                return result == 1;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public RelayCommand LoginCommand =>
            _loginCommand ?? (_loginCommand = new RelayCommand(LoginExecute, LoginCanExecute));

        bool LoginCanExecute()
        {
            return !string.IsNullOrWhiteSpace(Password) && !string.IsNullOrWhiteSpace(Login) &&
                   Utils.IsValidMail(Login);
        }

        /// <summary>
        /// Signs in with the typed credentials, or with the registration email and generated
        /// password on the auto-generation path. On success it saves credentials as chosen and
        /// continues; on failure it maps the exception to an inline message or a dialog.
        /// </summary>
        async void LoginExecute()
        {
            if (RegistrationDialog.ConnectionManager.ConnectionState == ConnectionState.Disconnected)
            {
                ErrorOccurred = true;
                ErrorMessage = GlobalStrings.NoInternetConnection;
                return;
            }

            ErrorOccurred = false;
            // LoginCanExecute is checked again because LoginExecute is also called directly from
            // CreateAndLoginExecute; DialogEnabled false means a sign-in is already running.
            if (_cloudSyncService != null && LoginCommand.CanExecute(null) && DialogEnabled)
            {
                if (_workItem.Services.Get<IJaltalorCloudTreeUploadService>()?.IsUploading == true)
                {
                    DisplayLogoutWhileUploadMessageBox();
                }
                else if (_workItem.Services.Get<ITreeDownloadAggregatorService>()?.HasAnyDownloads == true)
                {
                    DisplayLogoutWhileDownloadMessageBox();
                }
                else
                {
                    try
                    {
                        {
                            // The dialog is disabled for the duration of the request, and finally
                            // re-enables it on every path.
                            DialogEnabled = false;
                            _cancellationToken = new CancellationTokenSource();
                            LoginCommand.RaiseCanExecuteChanged();
                            var login = AllowAutoGeneration ? AccountID : Login;
                            var pass = AllowAutoGeneration ? GeneratedPassword : Password;
                            
                            await _cloudSyncService.SSOLoginAsync(login, pass, _cancellationToken.Token);
                            
                            // With saving turned off, both SCldUN and SCldPD are overwritten with
                            // empty strings, so credentials saved earlier are cleared.
                            Settings.Default.SCldUN = AllowToSaveTreeVaultCredentials ? login : "";
                            Settings.Default.SCldPD = AllowToSaveTreeVaultCredentials ? pass : string.Empty;
                            Settings.Default.Save();
                            ContinueExecute();
                        }
                    }
                    catch (API3AuthorizationConnectionFailureException)
                    {
                        //failed to respond to request
                        ErrorOccurred = true;
                        ErrorMessage = GlobalStrings.NoInternetConnection;
                    }
                    catch (Exception ex) when (ex.HasCertificateTrustFailure())
                    {
                        // Certificate trust failures get their own short message before the
                        // broader filters below can match.
                        ErrorOccurred = true;
                        ErrorMessage = GlobalStrings.CertificateValidationFailed_Short;
                    }
                    catch (Exception ex)
                    when (!(ex is HttpApiException aex && (aex.ErrorCode == 400 || ExceptionToUserMessageAdapter.IsServerUnavailableFromException(aex))))
                    {
                        // Catches every exception except an HttpApiException with code 400 or a
                        // server-unavailable one; those fall to the last catch. This path shows
                        // only the dialog and leaves ErrorOccurred unset.
                        NoConnServerMessageBox();
                    }
                    catch (Exception exc)
                    {
                        var processed = false;
                        // Only the 400 and server-unavailable HTTP errors reach this block; losing
                        // the connection overrides any server detail.
                        if (RegistrationDialog.ConnectionManager.ConnectionState != ConnectionState.Connected)
                        {
                            ErrorMessage = GlobalStrings.NoInternetConnection;
                            processed = true;
                        }
                        else
                        {
                            if (exc is HttpApiException apiException)
                            {
                                if (apiException.IsServerUnavailableFromException())
                                {
                                    // Server unavailable: the adapter shows its own message, with
                                    // the callback opening the assistance page.
                                    ExceptionToUserMessageAdapter.Process(exc, (msgBox, btnIndex) =>
                                        Utils.OpenUrlInBrowser(LocationProvider.Current.TreeVaultAssistanceURL.AbsoluteUri));
                                    processed = true;
                                }
                                else if (apiException.ErrorContent is Error error)
                                {
                                    // Wrong credentials and a locked account are recognised from
                                    // the error body; any other code falls through to the generic
                                    // message below.
                                    if (error.Code == global::Sync.JALTALOR.SSO.Model.Error.CodeEnum.InvalidUsernameOrPassword)
                                    {
                                        ErrorMessage = GlobalStrings.EmailOrPasswordNotRecognized;
                                        processed = true;
                                    }
                                    else if (error.Code == global::Sync.JALTALOR.SSO.Model.Error.CodeEnum.UserHasBeenLockedByNOK)
                                    {
                                        ProcessUserHasBeenLockedByNOKError();
                                        processed = true;
                                    }
                                }
                            }
                        }

                        if (!processed)
                        {
                            ErrorMessage = GlobalStrings.EmailOrPasswordNotRecognized;
                        }
                        ErrorOccurred = true;
                    }
                    finally
                    {
                        // Re-enabling here and raising CanExecuteChanged restores the login button
                        // after success or any failure.
                        DialogEnabled = true;
                        LoginCommand.RaiseCanExecuteChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Virtual so that subclasses can change what follows a login; unpinned steps continue to
        /// the TreeVaultInfo step and a pinned step ends the dialog.
        /// </summary>
        protected virtual void OnAfterLogin()
        {
            if (!IsPinned)
                _sharedContext.Go(RegistrationSteps.TreeVaultInfo);
            else
                DoneExecute();
        }

        private void DisplayLogoutWhileUploadMessageBox()
        {
            CustomMessageBoxHelper.CreateStandardDialog((IMessageBoxService)_workItem.Services.Get<IFTMMessageBoxService>(), GlobalStrings.TreeVaultCloudServices, GlobalStrings.UploadingTreeToTreeVault, GlobalStrings.TreeVault_LogoutWhileUpload, Image.Information, Process.GetCurrentProcess().MainWindowHandle).ShowDialog();
        }

        private void DisplayLogoutWhileDownloadMessageBox()
        {
            CustomMessageBoxHelper.CreateStandardDialog((IMessageBoxService)_workItem.Services.Get<IFTMMessageBoxService>(), GlobalStrings.TreeVaultCloudServices, GlobalStrings.DownloadingTreeFromTreeVault, GlobalStrings.TreeVault_LogoutWhileDownload, Image.Information, Process.GetCurrentProcess().MainWindowHandle).ShowDialog();
        }

        /// <summary>
        /// Assistance is the default button, and the dialog is owned by the process main window.
        /// </summary>
        void NoConnServerMessageBox()
        {
            ButtonInfo getAssistance = FTMTreeVaultMessageBoxPredefinedButtonInfoFactory.CreateGetAssistance();
            ButtonInfo cancel = FTM.Shared.Helpers.MessageBoxPredefinedButtonInfoFactory.CreateCancel((ButtonInfoClicked)null, ButtonInfo.HorizontalAlignment.Left);

            ((IMessageBoxService)_workItem.Services.Get<IFTMMessageBoxService>())
                .CreateStandardDialog(GlobalStrings.TreeVaultCloudServices,
                    GlobalStrings.CannotConnectToTreeVault,
                    GlobalStrings.CannotConnectToTreeVaultCloudServicesText + GlobalStrings.FamilyTreeMakerSupport + ".", Image.Information,
                    new ButtonInfo[2]
                    {
                        getAssistance, cancel
                    }, getAssistance, Process.GetCurrentProcess().MainWindowHandle).ShowDialog();
        }

        /// <summary>
        /// The message is formatted with the login, the live chat label and the live chat URL, and
        /// the dialog is owned by the active window.
        /// </summary>
        private void ProcessUserHasBeenLockedByNOKError()
        {
            ButtonInfo openLiveChatButtonInfo = FTM.Shared.Helpers.MessageBoxPredefinedButtonInfoFactory.CreateOpenUriButton(GlobalStrings.GetSyncAssistance,
                LocationProvider.Current.TreeVaultNOKCannotLoginGetAssistance, ButtonInfo.HorizontalAlignment.Left);

            ButtonInfo cancelButtonInfo = FTM.Shared.Helpers.MessageBoxPredefinedButtonInfoFactory.CreateCancel((ButtonInfoClicked)null, ButtonInfo.HorizontalAlignment.Left);

            ((IMessageBoxService)_workItem.Services.Get<IFTMMessageBoxService>())
                .CreateStandardDialog(GlobalStrings.TreeVaultCloudServices,
                GlobalStrings.CannotLoginToTVAccount,
                string.Format(GlobalStrings.UserHasBeenLockedByNOKMessage, Login, GlobalStrings.TreeVaultLiveChat,
                    LocationProvider.Current.TreeVaultNOKCannotLoginLiveChat.AbsoluteUri), Image.Error,
                new ButtonInfo[2] { openLiveChatButtonInfo, cancelButtonInfo }, openLiveChatButtonInfo,
                Win32API.GetActiveWindow()).ShowDialog();
        }

        public ICommand CopyPassCommand => CreateCommand(CopyPassExecute);

        /// <summary>
        /// Clipboard.SetText throws on null; GeneratedPassword is filled in Show before this
        /// command is reachable from the view.
        /// </summary>
        void CopyPassExecute()
        {
            Clipboard.SetText(GeneratedPassword);
        }

        public RelayCommand LearnMoreCommand =>
            _learnMoreCommand ?? (_learnMoreCommand = new RelayCommand(LearnMoreExecute));

        /// <summary>
        /// Opens the sign-up page prefilled from the registration answers, and ends the dialog when
        /// the step is pinned.
        /// </summary>
        private void LearnMoreExecute()
        {
            var uri = new Uri(
                new Uri(HttpConfiguration.Default.BasePath),
                LocationProvider.Current.TreeVaultSignUpPath);

            string registerUrl = uri.AbsoluteUri;

            Utils.OpenUrlInBrowser(ParamsForCreateAccount(registerUrl));

            if (IsPinned)
                DoneExecute();
        }

        /// <summary>
        /// Adds the registration answers as query parameters and returns the bare URL when the
        /// registration info is missing or any value fails to encode.
        /// </summary>
        private string ParamsForCreateAccount(string url)
        {
            var registrationInfo = RegistrationTools.GetRegistrationInfo();

            if (registrationInfo != null)
            {
                registrationInfo.TryGetValue("t_firstname", out var firstName);
                registrationInfo.TryGetValue("t_lastname", out var lastName);
                registrationInfo.TryGetValue("t_email", out var email);
                registrationInfo.TryGetValue("l_country", out var country);
                registrationInfo.TryGetValue("l_state", out var state);
                registrationInfo.TryGetValue("t_country_other", out var countryOther);
                var sb = new StringBuilder(url);
                // Uri.EscapeUriString throws on null, so a missing first name, last name or
                // country jumps to the catch and the partly built query is dropped.
                try
                {
                    sb.AppendFormat("?firstName={0}", Uri.EscapeUriString(firstName));
                    sb.AppendFormat("&lastName={0}", Uri.EscapeUriString(lastName));
                    // The email goes through HttpUtility.UrlEncode, which returns null for null,
                    // so a missing email becomes an empty parameter rather than an error.
                    sb.AppendFormat("&email={0}", HttpUtility.UrlEncode(email));
                    sb.AppendFormat("&country={0}", Uri.EscapeUriString(country));
                    if (!string.IsNullOrEmpty(state))
                    {
                        sb.AppendFormat("&state={0}", Uri.EscapeUriString(state));
                    }

                    if (!string.IsNullOrEmpty(countryOther))
                    {
                        sb.AppendFormat("&countryOther={0}", Uri.EscapeUriString(countryOther));
                    }

                    return sb.ToString();
                }
                catch (Exception)
                {
                }
            }

            return url;
        }

        public RelayCommand<Window> ForgotPasswordCommand =>
            _forgotPasswordCommand ?? (_forgotPasswordCommand = new RelayCommand<Window>(ForgotPasswordCommandExecuted));

        /// <summary>
        /// Signed in users get the account manager dialog owned by the given window, and everyone
        /// else gets the password recovery page in a browser. Any missing service or error ends the
        /// command silently.
        /// </summary>
        private void ForgotPasswordCommandExecuted(Window w)
        {
            try
            {
                if (_cloudSyncService is not {} cloudSync || WorkItem?.Services?.Get<ICloudSyncManagementService>() is not { } syncManagementService || RegistrationDialog.ConnectionManager == null)
                {
                    return;
                }

                var currentView = cloudSync.IsLoggedIn
                    ? TreeVaultAccountManager.TreeVaultManagerView.AccountSummary
                    : TreeVaultAccountManager.TreeVaultManagerView.AccountRecovery;

                if (currentView == TreeVaultAccountManager.TreeVaultManagerView.AccountSummary)
                {
                    var dialog = new TreeVaultAccountManager(WorkItem, currentView, Login) {Owner = w};
                    dialog.ShowDialog();
                }
                else
                {
                    // An empty or blank URL from the service opens nothing.
                    string url = syncManagementService.GetRestorePasswordUrl(Login);
                    if (!string.IsNullOrWhiteSpace(url))
                    {
                        // The "&" separator for a non-blank Login relies on the returned URL
                        // already having a query; with no login, for example, the result is the
                        // URL followed by "?viewer=browser".
                        var hasLogin = !string.IsNullOrWhiteSpace(Login);

                        string appendChar = "&";

                        if (!hasLogin)
                        {
                            appendChar = "?";
                        }
                        url += appendChar + "viewer=browser" ;  
                        Utils.OpenUrlInBrowser(url);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        #endregion Commands

        public ICommand CancelBusyCommand => CreateCommand(CancelBusyExecute);

        /// <summary>
        /// Cancels the current lookup or account creation; the lookup's catch then falls back to
        /// the Default type.
        /// </summary>
        private void CancelBusyExecute()
        {
            _updateLoginTypeCts?.Cancel();
        }


        /// <summary>
        /// Each showing renews the cancellation source, so a lookup from an earlier showing is
        /// cancelled, then it starts a new lookup and a new generated password and restores or
        /// clears the credentials.
        /// </summary>
        public override void Show()
        {
            _updateLoginTypeCts?.Cancel();
            _updateLoginTypeCts?.Dispose();
            _updateLoginTypeCts = new CancellationTokenSource();

            // Not awaited; the finally block of the lookup also writes Login, so which value stays
            // depends on when that block runs compared with the lines below.
            UpdateLoginTypeAsync();

            GeneratedPassword = Utils.GenerateString(8, 8);

            // With storing turned off both fields are cleared; otherwise the saved SCldUN and
            // SCldPD values are restored along with the checkbox.
            if (!Settings.Default.TreeVaultStoreCredentional)
            {
                Login = Password = string.Empty;
            }
            else
            {
                Login = Settings.Default.SCldUN;
                Password = Settings.Default.SCldPD;
                AllowToSaveTreeVaultCredentials = Settings.Default.TreeVaultStoreCredentional;
            }
        }

        /// <summary>
        /// Cancels only when not already cancelled; the source is kept, and the next Show disposes
        /// and replaces it.
        /// </summary>
        public override void Hide()
        {
            if (_updateLoginTypeCts?.IsCancellationRequested == false)
            {
                _updateLoginTypeCts?.Cancel();
            }
        }

        /// <summary>
        /// Pinning changes the title, remind wording and navigation throughout; it always succeeds.
        /// </summary>
        public override bool Pin()
        {
            SetIsPinned(true);
            return true;
        }
    }
}
