/*
 * Holds process-wide FamilySearch login state: one shared SecurityContext guarded by a lock, a
 * token manager, and guest credentials used whenever no usable token exists. Most entry points
 * first call EnsureInit, which runs Initialize once to load the saved user name and token and
 * fetch an auth token, or waits on a pending init task. A login goes through the token manager,
 * then ServerLogin stores the new context, LoginChanged is raised and EstablishCredentials checks
 * the result, prompting through Login when only guest credentials remain. Failed fetches fall back
 * to guest credentials and surface as authorization exceptions.
 */
using System;
using System.IdentityModel.Tokens;
using System.Net;
using System.Security.Authentication;
using System.Threading.Tasks;
using FTM.Shared;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.FamilySearch.Authorization;

namespace WebServiceProxies.FamilySearch
{
    public static class FamilySearchSecurity
    {
        #region Members

        /// <summary>
        /// Current login context, read under syncObj by the getters. It is null until Initialize
        /// assigns guest or user credentials, and is later replaced by SetCredentials, ServerLogin
        /// and the fallbacks to guest.
        /// </summary>
        private static SecurityContext _credentials;
        private static readonly object syncObj = new object();
        /// <summary>
        /// Guest user name and password. IsAnonymousUser compares against both, so any context
        /// built from these strings counts as guest.
        /// </summary>
        private const string defaultUserName = "guest";
        private const string defaultPassword = "1234";
        /// <summary>
        /// Created in Initialize. It fetches and drops tokens, and it is given the login and logout
        /// dialogs used by Login and Logout.
        /// </summary>
        private static FsTokenManager _tokenManager;
        /// <summary>
        /// When set, EnsureInit waits on this task instead of running Initialize itself, and
        /// InitializeUsingDialog waits on it before initializing.
        /// </summary>
        private static Task _taskSecInitialize;
        /// <summary>
        /// Set only at the end of a completed Initialize. Once it is true, EnsureInit returns at
        /// once and InitializeUsingDialog only installs a dialog factory.
        /// </summary>
        private static volatile bool _isFirstInitOccured = false;

        /// <summary>
        /// Guest context with no auth token, so IsValid, IsLoggedIn and IsRegistrant are all false
        /// for it. It is the fallback whenever a login fails or is cleared.
        /// </summary>
        public static readonly SecurityContext DefaultCredentials = new SecurityContext(new UserNameSecurityToken(defaultUserName, defaultPassword), null);

        /// <summary>
        /// When true and no dialog factory is given, Initialize returns before fetching a token and
        /// leaves the init flag unset, so a later call can initialize with a dialog.
        /// </summary>
        private static bool _needUIForInitialize = false;

        public static bool NeedUIForInitialize
        {   get { return _needUIForInitialize; }    }
        
        /// <summary>
        /// Builds the token manager and chooses the starting credentials. It uses guest when no
        /// user name is saved in settings or the saved token lacks an access token. Otherwise it
        /// uses the saved user name and password with a token fetched from the manager. Both
        /// callers hold syncObj.
        /// </summary>
        private static void Initialize(Func<IOpenIDLoginDialog> getLoginDialogFunc = null)
        {
            var oidService = new FSOpenIdTokenProvider(new FsRegistryTokenDataService());
            _tokenManager = new FsTokenManager(oidService);
            bool needToRecreateToken = String.IsNullOrEmpty(FTM.Shared.Settings.Default.FsUN);

            if (!needToRecreateToken)
            {
                IAPI3Token token = oidService.LoadToken();
                needToRecreateToken = token == null || token.AccessToken == null;
            }
            
            if(needToRecreateToken)
            {
                _credentials = DefaultCredentials;
            }
            else
            {
                UserNameSecurityToken userNameToken = new UserNameSecurityToken(FTM.Shared.Settings.Default.FsUN, FTM.Shared.Settings.Default.FsPD);

                // A supplied dialog factory is handed to the token manager before the token fetch
                // below.
                if (getLoginDialogFunc != null)
                {
                    _tokenManager.SetOpenIDLoginDialog(getLoginDialogFunc);
                }
                else if (_needUIForInitialize)
                {
                    //need to show login dialog
                    return;
                }


                try
                {
                    // Any failure of this fetch leaves the user as guest instead of propagating,
                    // so initialization still completes and sets the flag.
                    IAPI3Token authToken = _tokenManager.GetToken(userNameToken);
                    _credentials = new SecurityContext(userNameToken, authToken);
                }
                catch
                {
                    _credentials = DefaultCredentials;
                }
            }

            _isFirstInitOccured = true;

        }


        /// <summary>
        /// True only when a context exists and its auth token has a non-empty access token. Token
        /// timing is not checked here, unlike SecurityContext.IsValid.
        /// </summary>
        public static bool IsLoggedIn
        {
            get
            {
                EnsureInit();
                lock (syncObj)
                {
                    if (_credentials != null)
                    {
                        if (_credentials.AuthToken == null || String.IsNullOrEmpty(_credentials.AuthToken.AccessToken))
                        {
                            return false;
                        }

                        return true;
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Gives the same result as IsLoggedIn: a non-null auth token with a non-empty access
        /// token.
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

                    return false;
                }
            }
        }

        /// <summary>
        /// Returns the shared context itself. A later replacement is seen only by calling again.
        /// </summary>
        public static SecurityContext GetCredentials()
        {
            EnsureInit();
            lock (syncObj)
            {
                return _credentials;
            }
        }

        /// <summary>
        /// Replaces the context and raises LoginChanged after the lock is released. Passing the
        /// current instance returns without raising the event, and null stands for guest
        /// credentials.
        /// </summary>
        public static void SetCredentials(SecurityContext value)
        {
            EnsureInit();
            lock (syncObj)
            {
                if (_credentials == value)
                    return;

                if(value == null)
                {
                    _credentials = DefaultCredentials;
                }
                else
                {
                    _credentials = value;
                }
            }
            OnLoginChanged();
        }

        /// <summary>
        /// Logs in by user name and password. An empty login with no dialog switches to guest.
        /// Otherwise a new token is fetched only when the current context is invalid or its user
        /// name or password differ, so repeating a valid login skips the server. In every path that
        /// does not throw, LoginChanged is raised and EstablishCredentials runs with prompting as
        /// allowPrompt says.
        /// </summary>
        public static void SetCredentials(string login, string password, IOpenIDLoginDialog dialog = null, bool allowPrompt = true)
        {
            EnsureInit();

            if (string.IsNullOrEmpty(login) && dialog == null)
            {
                _credentials = DefaultCredentials;
            }
            else if (!_credentials.IsValid || !_credentials.UserName.UserName.Equals(login) || !_credentials.UserName.Password.Equals(password)) 
            {
                // The context is replaced before the fetch and has no auth token, so a failed
                // fetch leaves it invalid.
                _credentials = !string.IsNullOrEmpty(login) ? new SecurityContext(new UserNameSecurityToken(login, password), null) : DefaultCredentials;
                    
                WebException connectFailureException = null;
                IAPI3Token token = null;

                try
                {
                    token = _tokenManager.GetToken(login, password);
                }
                catch (WebException wex)
                {
                    // Only connection-level failures are kept, so they can be rethrown as a
                    // connection-failure exception. Other web errors end as the generic token
                    // exception.
                    if (wex.Status == WebExceptionStatus.ConnectFailure ||
                        wex.Status == WebExceptionStatus.NameResolutionFailure ||
                        wex.Status == WebExceptionStatus.ReceiveFailure ||
                        wex.Status == WebExceptionStatus.TrustFailure)
                    {
                        connectFailureException = wex;
                    }
                }
                catch (Exception ex)
                {
                    // Applies the same check to a web failure wrapped as the inner exception of an
                    // AggregateException.
                    if (ex is AggregateException)
                    {
                        var webException = ex.InnerException as WebException;

                        if (webException != null && (webException.Status == WebExceptionStatus.NameResolutionFailure || 
                            webException.Status == WebExceptionStatus.ConnectFailure ||
                            webException.Status == WebExceptionStatus.ReceiveFailure ||
                            (webException.Status == WebExceptionStatus.TrustFailure)))
                        {
                            connectFailureException = webException;
                        }
                    }

                    token = null;
                }

                if (token == null)
                {
                    if (_credentials?.IsValid ?? false)
                    {
                        return;
                    }
                }

                if (token == null)
                {

                    // For example, a NameResolutionFailure gives
                    // API3AuthorizationConnectionFailureException with its message. Any other
                    // failure, or a null token, gives API3AuthorizationTokenException.
                    if (connectFailureException != null)
                        throw new API3AuthorizationConnectionFailureException(connectFailureException.Message);
                    throw new API3AuthorizationTokenException("Authorization token exception");
                }

                // With no login given, a display name is built from the token's given and family
                // names and saved as the settings user name, which Initialize checks on the next
                // start.
                if (string.IsNullOrEmpty(login))
                {
                    var fsToken = token as FsToken;

                    if (fsToken != null)
                    {
                        login = fsToken.user_givenName + " " + fsToken.user_familyName;
 
                        Settings.Default.FsUN = login;
                        Settings.Default.Save();
                    }
                }


                ServerLogin(new UserNameSecurityToken(login, password), token);
            }

            OnLoginChanged();
            // establish user credentials 
            EstablishCredentials(false, allowPrompt);
        }

        /// <summary>
        /// Fetches a fresh token for the given user and stores it, returning true on success. Any
        /// failure logs out to guest. When useRelogin is set it then prompts through Login and
        /// throws API3AuthorizationCancelledException if that leaves no login. After a failure the
        /// result is false even when the relogin succeeds.
        /// </summary>
        public static bool UpdateCredentials(UserNameSecurityToken securityToken, bool useRelogin = false)
        {            
            try
            {
                EnsureInit();

                // try to query token from server
                IAPI3Token authToken = _tokenManager.GetToken(securityToken);

                if (authToken == null)
                {
                   throw new API3AuthorizationTokenException("Authorization token exception");
                }

                ServerLogin(securityToken, authToken);
                return true;
            }
            catch
            {
                // If something gets wrong while updating credentials, Logout current user and try to relogin current
                Logout();

                if (useRelogin)
                {
                    if (!Login()) // prompt user for credentials
                        throw new API3AuthorizationCancelledException("Login user cancelled");
                }
            }

            return false;
        }

        /// <summary>
        /// Works like UpdateCredentials but passes true as the token manager's second argument, and
        /// after a failure it always prompts through Login. A failed fetch first drops the
        /// manager's token state, then the outer handler performs the full Logout.
        /// </summary>
        public static bool RefreshAuthToken(UserNameSecurityToken securityToken)
        {
            try
            {
                EnsureInit();

                // try to query token from server
                IAPI3Token authToken = null;
                try
                {
                    authToken = _tokenManager.GetToken(securityToken, true);
                }
                catch
                {
                    _tokenManager.Logout();
                    authToken = null;
                }

                if (authToken == null)
                {
                    throw new API3AuthorizationTokenException("Authorization token exception");
                }

                ServerLogin(securityToken, authToken);
                return true;
            }
            catch
            {
				Logout();
                // If something gets wrong while refreshing credentials, prompt user for credentials
                if (!Login())
                {
                    throw new API3AuthorizationCancelledException("Login user cancelled");
                }
            }

            return false;
        }

        /// <summary>
        /// Compares strings, not references, so a context rebuilt from the guest name and password
        /// counts as anonymous too.
        /// </summary>
        private static bool IsAnonymousUser(SecurityContext ctx)
        {
            return ctx.UserName.UserName == defaultUserName && ctx.UserName.Password == defaultPassword;
        }

        /// <summary>
        /// Guest Log in
        /// </summary>
        /// <param name="allowAnonymous"></param>
        /// The purpose of the function is to ensure if credentials are valid
        /// there are three possible ways that we can have:
        /// #1 User logged in with his credentials
        /// #2 User is guest without any login and password
        /// #3 We have no where way to get users credentials and prompt for login and  password
        /// To Achieve that first, we need to check for invalid credentials if are not - do nothing
        /// then check if credentials are valid but do not have authentication token (_credentials.IsValid)
        /// then try to log in with credentials and server will check whether they are valid
        public static void EstablishCredentials(bool allowAnonymous, bool allowPrompt = true)
        {
            // Ensures the shared context is usable. A guest context triggers a Login prompt when
            // anonymous use is not allowed and prompting is on. An invalid context is rebuilt from
            // its stored user name with no token.
            EnsureInit();

            // We need to create a loop since we might need to relogin twice or
            // log in as a guest and then relogin with the current credentials
            int loopCount = 0;
            while (true)
            {
                try
                {
                    SecurityContext securityContext = null;

                    lock (syncObj)
                    {
                        // Snapshot taken under the lock. The checks below use this copy even if
                        // another thread replaces the context.
                        securityContext = _credentials;
                    }

                    // if we reach this point under anonymous user and guest login is prompted
                    if (!allowAnonymous && IsAnonymousUser(securityContext) && allowPrompt)
                    {
                        // prompt to login with credentials
                        Login();
                    }
                    else if (!securityContext.IsValid)
                    {
                        // relogin with current credentials
                        ServerLogin(securityContext.UserName, null);
                    }

                    break;
                }
                catch
                {
                    // Falling back to guest before retrying means the second pass sees the guest
                    // context, which prompts through Login when anonymous use is not allowed and
                    // prompting is on.
                    lock (syncObj)
                    {
                        _credentials = DefaultCredentials;
                    }

                    // For example, a first failure resets to guest and leaves loopCount at 1, so
                    // the loop retries. A second failure sees 1 > 0 and throws
                    // AuthenticationException.
                    if (loopCount++ > 0)
                    {
                        throw new AuthenticationException();
                    }
                }
            }
        }

        #endregion
        /// <summary>
        /// Starts with a no-op handler, so raising it never hits a null delegate.
        /// </summary>
        public static event Action<InstallerLib.Registration.RegistrationSteps> OnDisplayRegistrationDialog = _ => { return; };

        #region UI

        /// <summary>
        /// Show login dialog with authorize and register buttons
        /// </summary>
        /// <returns></returns>
        public static bool Login()
        {
            // Handlers run synchronously before IsLoggedIn is read below, so the result reflects
            // whatever login they completed.
            OnDisplayRegistrationDialog(InstallerLib.Registration.RegistrationSteps.LoginAttempt);
            if (!_tokenManager.HaveOpenIDLoginDialog())
            {
                // With no login dialog at the token manager, the flag records that a login is
                // still wanted; NeedLoginOnSetOpenIdDialog reports it.
                _needLoginOnSetOpenIdDialog = true;
            }
            return IsLoggedIn;

        }

        /// <summary>
        /// Check if can login the user without prompting for UI
        /// Meaning if saved credentials are valid, ressurect those.
        /// </summary>   
        /// <returns></returns>
        public static bool CanLogin()
        {
            // Calls EnsureInit first, so _credentials is set before it is read.
            EnsureInit();
            // A context without a valid token cannot be revived without a prompt, so no login is
            // attempted.
            if (!_credentials.IsValid)
            {
                return false;
            }

            return Login();
        }

        private static bool _needLoginOnSetOpenIdDialog;
        public static bool NeedLoginOnSetOpenIdDialog()
        {
            return _needLoginOnSetOpenIdDialog;
        }
        /// <summary>
        /// Starts with a no-op handler, so Logout can raise it without a null check.
        /// </summary>
        public static event Action OnDisplayLogoutDialogOnly = () => { return; };
        
        /// <summary>
        /// Log out current user from server
        /// </summary>
        public static void Logout()
        {
            EnsureInit();
            // Order: credentials go to guest first (raising LoginChanged), then the logout-dialog
            // event fires, then the token manager drops its tokens.
            SetCredentials(DefaultCredentials);
            OnDisplayLogoutDialogOnly();
            _tokenManager.Logout();
        }
        /// <summary>
        /// Only registers a non-null logout dialog with the token manager. It does not clear
        /// credentials or raise events.
        /// </summary>
        internal static void LogoutWithDialog(IOpenIDLogoutDialog dialog)
        {
            if (dialog != null)
                _tokenManager.SetOpenIDLogoutDialog(dialog);
        }

        public static event EventHandler LoginChanged;

        /// <summary>
        /// Handler exceptions are swallowed so a failing subscriber cannot break a login or logout.
        /// A throwing handler still stops the handlers after it in the invocation list.
        /// </summary>
        private static void OnLoginChanged()
        {
            try
            {
                if (LoginChanged != null)
                    LoginChanged.Invoke(null, EventArgs.Empty);
            }
            catch
            {
            }
        }
        #endregion UI

        /// <summary>
        /// Stores a new context pairing the user-name token with the auth token. A null token makes
        /// the context invalid, which EstablishCredentials relies on when it rebuilds one.
        /// </summary>
        private static void ServerLogin(UserNameSecurityToken usernameToken, IAPI3Token token)
        {
            EnsureInit();
            _credentials = new SecurityContext(usernameToken, token);
        }

        /// <summary>
        /// Runs Initialize at most once. It returns at once after a completed init, waits on a
        /// pending init task if one is set, and otherwise initializes on the calling thread under
        /// the lock.
        /// </summary>
        public static void EnsureInit()
        {
            Task taskInit = null;
            lock (syncObj)
            {
                if (_isFirstInitOccured)
                    return;

                taskInit = _taskSecInitialize;
            }

            if (taskInit != null)
            {
                taskInit.Wait();
                return; //init done in UI thread
            }

            // Initialize runs under syncObj, so another thread entering EnsureInit blocks at the
            // first lock until it ends, then sees the flag and returns.
            lock (syncObj)
                Initialize();
        }

        /// <summary>
        /// Initializes with a login dialog factory, or only installs the factory when already
        /// initialized or when an auth token exists. If the resulting token is an FsToken, the
        /// user's name is saved, LoginChanged is raised and EstablishCredentials runs with
        /// prompting on.
        /// </summary>
        public static void InitializeUsingDialog( Func<IOpenIDLoginDialog> getLoginDialogFunc = null)
        {
            lock (syncObj)
            {
                if (!_isFirstInitOccured&&_credentials?.AuthToken==null )
                {
                    if (_taskSecInitialize != null)
                        _taskSecInitialize.Wait();

                    Initialize(getLoginDialogFunc);
                }
                else if (_tokenManager != null && getLoginDialogFunc != null)
                {
                    _tokenManager.SetOpenIDLoginDialog(getLoginDialogFunc);
                }
            }

            var fsToken = _credentials.AuthToken as FsToken;

            if (fsToken != null)
            {
                // For example, a given name with an empty family name saves the given name
                // followed by a space. When both names are empty the saved name is left unchanged.
                if (!string.IsNullOrEmpty(fsToken.user_givenName) || !string.IsNullOrEmpty(fsToken.user_familyName))
                {
                    var login = fsToken.user_givenName + " " + fsToken.user_familyName;

                    Settings.Default.FsUN = login;
                    Settings.Default.Save();
                }
                
                OnLoginChanged();

                EstablishCredentials(false,true);
            }
        }
    }

}
