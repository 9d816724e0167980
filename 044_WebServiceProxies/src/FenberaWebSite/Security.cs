/*
 * Keeps one process-wide website session in a static SecurityContext, guarded by a single-slot
 * semaphore that every read and write takes. Login and LoginAsync fetch the stored user name
 * credential, then sign in through TokenManager only if no context is stored once the semaphore is
 * held. Logout signs out and then clears the context, and ReLogin runs the two in turn. When
 * TokenManager returns a null token, a context holding it is still stored, and IsLoggedIn reports
 * it as false.
 */
using System.IdentityModel.Tokens;
using System.Threading;
using System.Threading.Tasks;
using FTM.Shared;
using WebServiceProxies.FenberaWebSite.Authorization;

namespace WebServiceProxies.FenberaWebSite
{
    public static class Security
    {
        private static SecurityContext _credentials;
        /// <summary>
        /// Not reentrant: code that holds it must not call IsLoggedIn, GetCredentials or any other
        /// member here, or it waits forever.
        /// </summary>
        private static readonly SemaphoreSlim SemaphoreSlim;
        private static readonly TokenManager TokenManager;

        static Security()
        {
            SemaphoreSlim = new SemaphoreSlim(1, 1);
            TokenManager = new TokenManager(new TokenProvider());
        }

        public static async Task LoginAsync()
        {
            // Fast path without the semaphore; only a context with a valid token skips the wait.
            if (_credentials is { IsValid: true }) { return; }

            // Read before the semaphore is taken; a throw here reaches the caller and leaves the
            // stored context untouched.
            var securityToken = FTMSecurity.GetCredentials().UserName;

            await SemaphoreSlim.WaitAsync();

            try
            {
                // Rechecked under the semaphore: a caller that waited while another signed in
                // returns here, and so does one that finds a context with an invalid token.
                if (_credentials != null) { return; }

                var token = await TokenManager.GetTokenAsync(securityToken);
                _credentials = new SecurityContext { AuthToken = token };
            }
            catch
            {
                _credentials = null;
            }
            finally
            {
                SemaphoreSlim.Release();
            }
        }

        public static void Login()
        {
            // Unlike LoginAsync, this returns before the semaphore whenever any context is stored,
            // valid or not.
            if (_credentials != null) { return; }

            var securityToken = FTMSecurity.GetCredentials().UserName;

            SemaphoreSlim.Wait();
            try
            {
                if (_credentials != null) { return; }

                var token = TokenManager.GetToken(securityToken);
                _credentials = new SecurityContext
                {
                    AuthToken = token
                };
            }
            catch
            {
                _credentials = null;
            }
            finally
            {
                SemaphoreSlim.Release();
            }
        }

        public static bool IsLoggedIn
        {
            get
            {
                // Blocks synchronously, even for async callers, until no login or logout holds the
                // semaphore.
                SemaphoreSlim.Wait();
                try
                {
                    return _credentials?.IsValid ?? false;
                }
                finally
                {
                    SemaphoreSlim.Release();
                }
            }
        }

        public static SecurityContext GetCredentials()
        {
            SemaphoreSlim.Wait();
            try
            {
                // Returns the shared object itself: a later Logout clears UserId on the Token the
                // caller holds, although the caller's reference stays set.
                return _credentials;
            }
            finally
            {
                SemaphoreSlim.Release();
            }
        }

        public static async Task LogoutAsync()
        {
            await SemaphoreSlim.WaitAsync();

            try
            {
                if (_credentials == null) { return; }

                var securityToken = _credentials.AuthToken;
                // The remote sign-out runs while the semaphore is held; if it throws, the context
                // stays stored and the exception reaches the caller.
                await TokenManager.LogoutAsync(securityToken);
                _credentials = null;
            }
            finally
            {
                SemaphoreSlim.Release();
            }
        }

        public static void Logout()
        {
            SemaphoreSlim.Wait();

            try
            {
                if (_credentials == null) { return; }

                var securityToken = _credentials.AuthToken;
                TokenManager.Logout(securityToken);
                _credentials = null;
            }
            finally
            {
                SemaphoreSlim.Release();
            }
        }

        public static async Task ReLoginAsync()
        {
            // Logout runs first because Login returns early whenever any context is stored.
            await LogoutAsync();
            await LoginAsync();
        }

        public static void ReLogin()
        {
            Logout();
            Login();
        }
    }
}
