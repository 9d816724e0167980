using System.IdentityModel.Tokens;
using WebServiceProxies.API3.Authorization;

namespace WebServiceProxies
{
    /// <summary>
    /// Represents security information used in setting credentials for web service calls
    /// </summary>
    public class FTMSecurityContext : ISecurityContext
    {

        private UserNameSecurityToken usernameToken;
        private IAPI3Token authToken;

        private byte[] _signature = null;

        /// <summary>
        /// Initializes an FTMSecurityContext with the specified identity.
        /// </summary>
        public FTMSecurityContext(UserNameSecurityToken usernameToken, IAPI3Token authToken)
        {
            this.usernameToken = usernameToken;
            this.authToken = authToken;
        }

        public bool IsValid
        {
            // Needs a token whose time API3TokenManager accepts. Credentials without a token, such
            // as DefaultCredentials, are never valid.
            get { return authToken != null && API3TokenManager.IsValidTokenTime( authToken as API3Token); }
        }

        public bool IsRefreshRequired
        {
            get
            {
                // The token is cast with as, so a token of another IAPI3Token type reaches
                // IsTokenExpired as null.
                return API3TokenManager.IsTokenExpired(authToken as API3Token);
            }
        }


        public IAPI3Token AuthToken
        {
            get { return authToken; }
        }

        /// <summary>
        /// Gets the UserName.
        /// </summary>
        public UserNameSecurityToken UserName
        {
            get { return usernameToken; }
        }

        /// <summary>
        /// Signature
        /// </summary>
        public byte[] Signature
        {
            get { return _signature; }
            set { _signature = value; }
        }


    }
}
