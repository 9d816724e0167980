/*
 * Keeps the process-wide login state for the service proxies: one shared security context, a token
 * manager, and flags that record whether initialization has finished. Initialization runs once,
 * either in the background through InitializeAsync or on the calling thread through
 * InitializeUsingDialog or EnsureInit. Nearly every public member calls EnsureInit first, so it
 * blocks until the first initialization is done. Logins get tokens from the token manager and
 * store them as a new context. Login and logout dialogs are not shown here; the code raises events
 * that the UI handles, and it raises LoginChanged whenever the credentials change.
 */
using FTM.Shared;
using TaldaTor.Shared;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Net;
using System.Security.Authentication;
using System.Threading.Tasks;
using System.Windows.Forms;
using WebServiceProxies.API3.Authorization;
using InstallerLib.Registration;
using API3 = WebServiceProxies.API3;

namespace WebServiceProxies
{
    public static class FTMSecurity
    {
        #region Member Variables and Constructors
        /// <summary>
        /// The context currently in use; when no login is available it holds DefaultCredentials,
        /// never null after initialization.
        /// </summary>
        private static FTMSecurityContext _credentials;
        /// <summary>
        /// Guards the credentials and the initialization handle, though a few writers below set
        /// fields without it.
        /// </summary>
        private static readonly object syncObj = new object();
        private const string defaultUserName = "OhanaClient";
        private const string defaultPassword = "<default-client-password>";
        private static API3TokenManager _api3TokenManager = null;
        /// <summary>
        /// Handle to the running background initialization; it is null when no task is running.
        /// </summary>
        static Task _taskSecInitialize = null;
        /// <summary>
        /// Volatile so that WasInited and EnsureInit see the flag set by the background task; it
        /// becomes true only once an initialization finishes without needing UI.
        /// </summary>
        static volatile bool _isFirstInitOccured = false;
        static bool _loginEnabled = true;
        public static readonly FTMSecurityContext DefaultCredentials;
        /// <summary>
        /// Set by the token manager when a stored login cannot be renewed without showing UI.
        /// </summary>
        private static bool _needUIForInitialize = false;
        private static bool? _hasSubscription = false;

        /// <summary>
        /// Occurs when login changed.
        /// </summary>
        public static event EventHandler LoginChanged;

        /// <summary>
        /// Gets a value indicating whether [need UI for initialize].
        /// </summary>
        /// <value><c>true</c> if UI needed for initialise; otherwise, <c>false</c>.</value>
        public static bool NeedUIForInitialize
        {
            get
            {
                return _needUIForInitialize;
            }
        }

        /// <summary>
        /// The default context has no auth token, so it is never IsValid and never counts as logged
        /// in.
        /// </summary>
        static FTMSecurity()
        {
            DefaultCredentials = new FTMSecurityContext(new System.IdentityModel.Tokens.UserNameSecurityToken(defaultUserName, defaultPassword), null);
        }

        /// <summary>
        /// Builds a fresh token manager and picks the starting credentials. Without a stored user
        /// name or stored access token it falls back to the anonymous defaults. Otherwise it tries
        /// to get a token for the saved user name and password.
        /// </summary>
        private static void Initialize(Func<IOpenIDLoginDialog> getLoginDialogFunc = null)
        {
            API3OpenIDTokenProvider webOpenIDTokenProvider = new API3OpenIDTokenProvider(new RegistryTokenDataService());

            _api3TokenManager = new API3TokenManager(webOpenIDTokenProvider);
            _hasSubscription = false;
            // bDone here means "use defaults": it becomes true when no user name was saved or the
            // saved token has no access token.
            var bDone = string.IsNullOrEmpty(Settings.Default.AncUN); 
            if( !bDone)
            {
                var token = webOpenIDTokenProvider.LoadToken();
                bDone = (token == null || token.AccessToken == null);
            }

            // try using credentials from the settings, if no such, then set the credentials to defaults
            if( bDone )
            {
                _credentials = DefaultCredentials;
            }
            else
            {
                System.IdentityModel.Tokens.UserNameSecurityToken userNameSecToken = new System.IdentityModel.Tokens.UserNameSecurityToken(Settings.Default.AncUN, Settings.Default.AncPD);

                // A dialog supplier lets the token manager prompt for the login when it needs to.
                if (getLoginDialogFunc != null)
                {
                    _api3TokenManager.SetAPI3LoginDialog(getLoginDialogFunc);
                }
                else if( _needUIForInitialize)
                {
                    // With no dialog and UI already known to be needed, this returns without
                    // changing the credentials or setting the init flag, so later EnsureInit calls
                    // repeat this check.
                    return;
                }

                try
                {
                    // The token manager reports through the out flag whether a dialog would be
                    // needed, and that result decides below whether initialization counts as
                    // finished.
                    IAPI3Token token = _api3TokenManager.GetToken(userNameSecToken, out _needUIForInitialize, false);

                    _credentials = new FTMSecurityContext(userNameSecToken, token);
                    CheckSubscriptionStatus();
                }
                catch
                {
                    // Any failure during token retrieval or the subscription check drops back to
                    // the anonymous defaults.
                    _credentials = DefaultCredentials;
                }
                finally
                {
                     // When a dialog was offered, the need-for-UI flag is cleared, so this path
                     // always counts as finished.
                     if (getLoginDialogFunc != null)
                    {
                        _needUIForInitialize = false;
                    }
                }
            }
            if( !_needUIForInitialize)
            {
                _isFirstInitOccured = true;
            }
        }

        /// <summary>
        /// Starts at most one background initialization, and only when none has finished, none is
        /// running and no auth token is present.
        /// </summary>
        public static void InitializeAsync( )
        {
            lock( syncObj)
            {
                if( _isFirstInitOccured == false)
                {
                    if( _credentials?.AuthToken == null && _taskSecInitialize == null)
                    {
                        _taskSecInitialize = System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            Initialize();                            
                            // The task takes the lock before clearing its own handle, which is why
                            // InitializeUsingDialog must release the lock while it waits.
                            lock (syncObj)
                            {
                                _taskSecInitialize = null;
                            }
                        }).IgnoreExceptions();
                    }
                }
            }
        }

        /// <summary>
        /// Read without the lock; it relies on the field being volatile.
        /// </summary>
        public static bool WasInited
        {
            get
            {
                return _isFirstInitOccured;
            }
        }

        /// <summary>
        /// Initializes security, using the given login dialog when a login is needed.
        /// </summary>
        /// <param name="getLoginDialogFunc">Provides the login dialog used to obtain a token.</param>
        public static void InitializeUsingDialog(Func<IOpenIDLoginDialog> getLoginDialogFunc = null)
        {
            lock( syncObj)
            {
                if ( _isFirstInitOccured == false && _credentials?.AuthToken == null)
                {
                    // The background task has to take syncObj before it can finish, so the lock is
                    // released while waiting for it and taken back before Initialize runs; holding
                    // it would leave both threads waiting on each other.
                    if (_taskSecInitialize != null)  // wait for background initialize task to complete
                    {
                        var task = _taskSecInitialize;
                        System.Threading.Monitor.Exit(syncObj);
                        try
                        {
                            task.Wait();
                        }
                        finally
                        {
                            System.Threading.Monitor.Enter(syncObj);
                        }
                    }
                    // This runs even after a background run, so a supplied dialog can now prompt
                    // for a login the background run could not finish.
                    Initialize(getLoginDialogFunc);
                }
                else
                {
                    // When initialization has already happened, only the dialog supplier is
                    // registered for later token requests.
                    if (_api3TokenManager != null && getLoginDialogFunc != null)
                    {
                        _api3TokenManager.SetAPI3LoginDialog(getLoginDialogFunc);
                    }
                }
            }

            // save user name 
            var api3Token = _credentials.AuthToken as API3Token;
            // Only a full token object with name fields triggers saving the name, raising
            // LoginChanged and the credential check.
            if( api3Token != null)
            {
                if( !string.IsNullOrEmpty(api3Token.user_givenName) || !string.IsNullOrEmpty(api3Token.user_familyName))
                {
                    // If one name part is empty the saved name keeps the space, for example a
                    // given name alone is saved with a trailing space.
                    var userName = api3Token.user_givenName + " " + api3Token.user_familyName;
                    Settings.Default.AncUN = userName;
                    Settings.Default.Save();
                }
                OnLoginChanged();
                EstablishCredentials(false);
            }            
        }

        /// <summary>
        /// Returns true only when a token can still be obtained for the current non-default user;
        /// any exception counts as false.
        /// </summary>
        public static bool UpdateCredentialsWithCurrentContext()
        {
            IAPI3Token token = null;
            try
            {
                EnsureInit();
                // The == test is a reference check on the token object, so only the default
                // context's own user token is skipped.
                token = _credentials.UserName == DefaultCredentials.UserName ? null : _api3TokenManager.GetToken(_credentials.UserName, false);
            }
            catch
            {
                token = null;
            }
            
            return (token != null);
        }

        #endregion

        #region Properties and Methods

        /// <summary>
        /// Checks if login credentials are specified
        /// </summary>
        /// <returns>True if login credentials are defined</returns>
        public static bool IsLoggedIn
        {
            get
            {
                EnsureInit();
                lock (syncObj)
                {
                    if (_credentials != null)
                    {
                        // A context whose token has an empty access token is treated the same as
                        // having no token.
                        if (_credentials.AuthToken == null || string.IsNullOrEmpty(_credentials.AuthToken.AccessToken))
                        {
                            return false;
                        }

                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Uses the same test as IsLoggedIn: a context with a non-empty access token.
        /// </summary>
        public static bool IsRegistrant
        {
            get
            {
                EnsureInit();
                lock (syncObj)
                {
                    if (_credentials != null && _credentials.AuthToken != null)
                    {
                        return !string.IsNullOrEmpty(_credentials.AuthToken.AccessToken);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Gets current login credentials
        /// </summary>
        /// <returns>Login credentials</returns>
        public static FTMSecurityContext GetCredentials()
        {
            EnsureInit();
            lock (syncObj)
            {
                return _credentials;
            }
        }

        /// <summary>
        /// Sets login credentials to be used
        /// </summary>
        public static void SetCredentials(FTMSecurityContext value)
        {
            EnsureInit();
            lock (syncObj)
            {
                // Setting the same instance again does nothing and raises no LoginChanged.
                if( _credentials == value)
                {
                    return;
                }
                // Passing null resets to the anonymous defaults rather than storing null.
                _credentials = value ?? DefaultCredentials;
            }

            OnLoginChanged();
        }

        /// <summary>
        /// Logs in with a user name and password. An empty login with resetToDefaultOnly set only
        /// switches to the defaults. Otherwise a new token is requested unless the current context
        /// is valid and has the same user name and password.
        /// </summary>
        public static void SetCredentials(string login, string password, bool resetToDefaultOnly = true)
        {
            EnsureInit();
            if (String.IsNullOrEmpty(login) && resetToDefaultOnly)
            {
                _credentials = DefaultCredentials;
            }
            else if (!_credentials.IsValid ||
                     !_credentials.UserName.UserName.Equals(login) ||
                     !_credentials.UserName.Password.Equals(password))
            {
                // Only name-resolution and connect failures are remembered so that a connection
                // error can be told apart from a rejected login.
                WebException connectionFailed = null;
                IAPI3Token newToken = null;

                try
                {
                    newToken = _api3TokenManager.GetToken(login, password);
                }
                catch( WebException webException)
                {
                    if( webException.Status == WebExceptionStatus.NameResolutionFailure ||
                        webException.Status == WebExceptionStatus.ConnectFailure)
                    {
                        connectionFailed = webException;
                    }
                }
                catch (Exception ex)
                {
                    // An AggregateException is unwrapped one level to find a WebException of the
                    // same two kinds; every other failure only clears the token.
                    if( ex is AggregateException)
                    {
                        var webEx = ex.InnerException as WebException;
                        if( webEx != null &&
                            (webEx.Status == WebExceptionStatus.NameResolutionFailure ||
                            webEx.Status == WebExceptionStatus.ConnectFailure))
                        {
                            connectionFailed = webEx;
                        }
                    }
                    newToken = null;
                }

                // A failed request keeps any still valid current login and returns early, raising
                // no LoginChanged and skipping the credential check.
                if (newToken == null)
                {
                    if (_credentials?.IsValid == true)
                    {
                        return;
                    }
                }

                // The subscription state is cleared for the new login; it is filled again by
                // CheckSubscriptionStatus.
                _hasSubscription = false;

                if ( newToken == null)
                {
                    if( connectionFailed != null)
                    {
                        throw new API3.Exception.API3AuthorizationConnectionFailureException(connectionFailed.Message);
                    }
                    else
                    {
                        throw new API3.Exception.API3AuthorizationTokenException("Authorization token exception");
                    }
                }

                // With no login name given, for example when resetToDefaultOnly is false, the name
                // is built from the token's given and family names and saved.
                if ( string.IsNullOrEmpty(login))
                {
                    var api3Token = newToken as API3Token;
                    if( api3Token != null)
                    {
                        login = api3Token.user_givenName + " " + api3Token.user_familyName;
                        FTM.Shared.Settings.Default.AncUN = login;
                        FTM.Shared.Settings.Default.Save();
                    }
                }
                
                ServerLogin(new UserNameSecurityToken(login, password), newToken);
            }

            // This also runs when the credentials were unchanged or were reset to the defaults.
            OnLoginChanged();
            EstablishCredentials(false);
        }

        /// <summary>
        /// Returns true after storing a new token for the given user. On any failure it logs out
        /// and shows the login prompt. It returns false if that prompt ends logged in and throws a
        /// cancellation exception if it does not.
        /// </summary>
        public static bool UpdateCredentials(UserNameSecurityToken securityToken, bool forceRefreshToken )
        {
            try
            {
                // validate credentials
                IAPI3Token token = null;
                EnsureInit();

                    // Passing the default context's own user token gives no token, which is then
                    // treated as a failure.
                    token = securityToken == DefaultCredentials.UserName ? null : _api3TokenManager.GetToken(securityToken, forceRefreshToken);
                    _hasSubscription = false;

                    if (token == null)
                    {
                        throw new API3.Exception.API3AuthorizationTokenException("Authorization token exception");
                    }
                    ServerLogin(securityToken, token);
                
                return true;
                
            }
            catch
            {
                // The catch also handles the token exception thrown just above, so a missing token
                // leads to the same logout and prompt.
                Logout();
                if (!Login())
                {
                    throw new API3.Exception.API3AuthorizationCancelledException("Login user cancelled");
                }
            }
            return false;
        }

        /// <summary>
        /// Both the user name and the password must match the defaults.
        /// </summary>
        private static bool IsAnonymousUser(FTMSecurityContext ctx)
        {
            return (ctx.UserName.UserName == defaultUserName && ctx.UserName.Password == defaultPassword);
        }

        /// <summary>
        /// Establishes login credentials. If the current user is anonymous and anonymous access is not allowed, calls login;
        /// if the credentials are not valid, logs in again with the current user name.
        /// On repeated failure resets to default credentials and throws an AuthenticationException.
        /// </summary>
        public static void EstablishCredentials(bool allowAnonymous, bool allowPrompt = true )
        {
            // Makes sure usable credentials are in place. An anonymous user is sent to Login when
            // that is not allowed and prompting is enabled; an invalid login is replaced with a
            // context that has no token. The first failure resets to the defaults and tries once
            // more; a second failure throws AuthenticationException.
            EnsureInit();

            // For example, a first failure moves retryIndex from 0 to 1 and loops again, and a
            // second failure finds 1 greater than 0 and throws.
            int retryIndex = 0;
            while (true)
            {
                try
                {
                    FTMSecurityContext current = null;
                    lock (syncObj)
                    {
                        current = _credentials;
                    }

                    // Do not allow access for anonymous users (we can't track them)
                    if (!allowAnonymous && IsAnonymousUser(current) && allowPrompt)
                    {
                        Login();
                    }
                    else if (!current.IsValid)
                    {
                        // This keeps the user name but stores no token, so the new context is not
                        // valid either.
                        ServerLogin(current.UserName, null);
                    }

                    break;
                }
                catch
                {
                    lock (syncObj)
                    {
                        // reset to default credentials
                        _credentials = DefaultCredentials;
                    }

                    if (retryIndex++ > 0)
                    {
                        throw new AuthenticationException();
                    }
                }
            }
        }

        #endregion

        #region Connection Methods

        /// <summary>
        /// Occurs when registration dialog has to be shown.
        /// </summary>
        public static event Action<RegistrationSteps> OnDisplayRegistrationDialog = _ => { };

        /// <summary>
        /// Occurs when login dialog in invoked.
        /// </summary>
        public static event Action OnDisplayLoginDialogOnly = () => { };

        /// <summary>
        /// Occurs when logout dialog in invoked.
        /// </summary>
        public static event Action OnDisplayLogoutDialogOnly = () => { };

        /// <summary>
        /// Checks if login is enabled.
        /// </summary>
        /// <returns>True if login is enabled</returns>
        public static bool IsEnabledLoginDialog
        {
            get
            {
                return _loginEnabled;
            }
        }

        /// <summary>
        /// Disables login.
        /// No login displayed after this if no credentials are available
        /// </summary>
        public static void DisableLoginDialog()
        {
            _loginEnabled = false;
        }

        /// <summary>
        /// Enables login.
        /// Login is enabled by default
        /// </summary>
        public static void EnableLoginDialog()
        {
            _loginEnabled = true;
        }

        /// <summary>
        /// Displays login window.
        /// </summary>
        /// <returns>True if login was sucessful</returns>
        public static bool Login(bool showLoginFromRegistration = false)
        {
            // When login is disabled no event is raised and the current state is reported as it
            // is.
            if (_loginEnabled)
            {
                if (!showLoginFromRegistration)
                {
                    // go to the login window from discrete button.
                    OnDisplayLoginDialogOnly();
                }
                else
                {
                    // get here via registration flow.
                    OnDisplayRegistrationDialog(RegistrationSteps.Welcome);
                }
            }

            // Handlers run synchronously here, so the result reflects whatever login they
            // completed.
            return IsLoggedIn;
        }

        /// <summary>
        /// Launches the login window during the registration flow.
        /// </summary>
        public static bool LoginFromRegistrationFlow()
        {
            return Login(showLoginFromRegistration: true);
        }

        /// <summary>
        /// Displays logout window.
        /// </summary>
        public static void Logout()
        {
            EnsureInit();

            // Clearing the credentials first raises LoginChanged before the logout event and
            // before the token manager logs out.
            SetCredentials(DefaultCredentials);

            OnDisplayLogoutDialogOnly();

            _api3TokenManager.Logout();
        }

        /// <summary>
        /// Only registers the dialog with the token manager and does not log out.
        /// </summary>
        internal static void LogoutWithDialog(IOpenIDLogoutDialog dialog)
        {
            if (dialog != null)
            {
                _api3TokenManager.SetAPI3LogoutDialog(dialog);
            }
        }

        /// <summary>
        /// Exceptions from LoginChanged handlers or from tracing are swallowed so that a login
        /// change never fails because of a listener.
        /// </summary>
        private static void OnLoginChanged()
        {
            try
            {
                if (LoginChanged != null)
                {
                    LoginChanged(null, EventArgs.Empty);
                }
                // A trace event with id 9 is written each time the state changes to logged out.
                if (!IsLoggedIn)
                {
                    Utils.InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 9, "Sync.LoggedOut");
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Shows login form.
        /// </summary>
        /// <returns>Current security token if user typied login and password</returns>
        private static UserNameSecurityToken LoginWithRetry(bool attemptRetry)
        {
            // The first open form is used as the dialog parent, and the call is moved to its UI
            // thread when needed.
            Form parentForm = Application.OpenForms[0];
            if (parentForm.InvokeRequired)
            {
                return (UserNameSecurityToken)parentForm.Invoke(new Func<Form, bool, UserNameSecurityToken>(ShowLogin), new object[] { parentForm, attemptRetry });
            }

            return ShowLogin(parentForm, attemptRetry);
        }

        /// <summary>
        /// Shows login form.
        /// </summary>
        /// <returns>Current security token if user typied login and password</returns>
        private static UserNameSecurityToken ShowLogin(Form parentForm, bool retryLogin)
        {
            // Returns null when the dialog is not confirmed with OK.
            UserNameSecurityToken userNameSecurityToken = null;
            LoginViewModel loginModel = new LoginViewModel
            {
                Title = Properties.Resources.LoginTitle_Fenbera,
                Description = Properties.Resources.LoginDescription_Fenbera,
                Username = Settings.Default.AncUN,
                Password = Settings.Default.AncPD,
                RememberPassword = true,
                IsRetry = retryLogin,
                Logo = Properties.Resources.fenbera_logo
            };
            LoginForm loginForm = new LoginForm(loginModel);

            using (loginForm)
            {
                if (loginForm.ShowDialog(parentForm) == DialogResult.OK)
                {
                    userNameSecurityToken = new UserNameSecurityToken(loginModel.Username, loginModel.Password);
                    Settings.Default.AncUN = loginModel.Username;
                    // The password is kept in settings only when the user asks to remember it;
                    // otherwise an empty string is stored.
                    Settings.Default.AncPD = loginModel.RememberPassword ? loginModel.Password : string.Empty;
                }
            }

            return userNameSecurityToken;
        }

        /// <summary>
        /// Replaces the shared context directly, without the lock and without raising LoginChanged.
        /// </summary>
        private static void ServerLogin(UserNameSecurityToken usernameToken, IAPI3Token token)
        {
            EnsureInit();
            _credentials = new FTMSecurityContext(usernameToken, token);
        }

        /// <summary>
        /// Returns straight away once initialization has finished. If a background initialization
        /// is running it waits for that task and returns even if the task left the flag unset.
        /// Otherwise it runs Initialize on this thread while holding the lock.
        /// </summary>
        public static void EnsureInit()
        {
            Task task = null;
            lock( syncObj)
            {
                if( _isFirstInitOccured )
                {
                    return;
                }
                // The task handle is read under the lock but waited on outside it, because the
                // task needs the lock to clear its handle.
                task = _taskSecInitialize;
            }

            if( task != null)
            {
                task.Wait();
                return;
            }

            lock (syncObj)
            {
                Initialize();
            }
        }
        #endregion
        #region Account Capabilities

        public static bool HasSubscription
        {
            get
            {
                // A user without login or without a user id never counts as subscribed, and no
                // service call is made.
                if( IsLoggedIn == false || string.IsNullOrEmpty( _credentials.AuthToken.UserId))
                {
                    return false;
                }
                // A status is fetched only when none is stored; a stored false is returned without
                // asking again.
                if( !_hasSubscription.HasValue)
                {
                    CheckSubscriptionStatus();
                }
                return _hasSubscription.GetValueOrDefault(false);
            }
        }
        /// <summary>
        /// Checks subscription status
        /// </summary>
        public static void CheckSubscriptionStatus()
        {
            // Starts from false so that a missing token manager or a failed call both count as no
            // subscription.
            _hasSubscription = false;
            try
            {
                if (_api3TokenManager != null)
                {
                    _hasSubscription = _api3TokenManager.HasSubscription(_credentials.AuthToken);
                }
            }
            catch
            {
                _hasSubscription = false;
            }
        }

        public static IList<IDictionary<string,string>> GetSubscriptionInfo()
        {
            // Any failure or a missing token manager returns this empty list rather than null.
            IList<IDictionary<string, string>> items = new List<IDictionary<string, string>>();
            try
            {
                if( _api3TokenManager != null)
                {
                    items = _api3TokenManager.GetSubscriptionInfo(_credentials.AuthToken);
                }
            }
            catch
            {

            }

            return items;
        }
        #endregion
    }
}
