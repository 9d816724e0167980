/*
 * Adapts a UserNameSecurityToken to TokenProvider's sign-in calls. The public GetToken and
 * GetTokenAsync return null for a null credential. They also turn any exception from the provider
 * into a null result after a logout call. Logout and LogoutAsync forward directly, so their
 * exceptions reach the caller.
 */
using System.IdentityModel.Tokens;
using System.Threading.Tasks;

namespace WebServiceProxies.FenberaWebSite.Authorization
{
    public class TokenManager
    {
        private readonly TokenProvider _tokenProvider;

        public TokenManager(TokenProvider provider)
        {
            _tokenProvider = provider;
        }

        /// <summary>
        /// Callers get null for a missing credential, a blank user name or password, a non-200/201
        /// reply, or any thrown error, and cannot tell these cases apart.
        /// </summary>
        public Token GetToken(UserNameSecurityToken securityToken)
        {
            if (securityToken == null)
            {
                return null;
            }

            try
            {
                return GetToken(securityToken.UserName, securityToken.Password);
            }
            catch
            {
                Logout(null);
                return null;
            }
        }

        public async Task<Token> GetTokenAsync(UserNameSecurityToken securityToken)
        {
            if (securityToken == null)
            {
                return null;
            }

            try
            {
                return await GetTokenAsync(securityToken.UserName, securityToken.Password);
            }
            catch
            {
                await LogoutAsync(null);
                return null;
            }
        }

        public void Logout(Token token)
        {
            _tokenProvider.Logout(token);
        }

        public Task LogoutAsync(Token token)
        {
            return _tokenProvider.LogoutAsync(token);
        }

        private Token GetToken(string login, string password)
        {
            return _tokenProvider.ReceivingToken(login, password);
        }

        private Task<Token> GetTokenAsync(string login, string password)
        {
            return _tokenProvider.ReceivingTokenAsync(login, password);
        }
    }
}
