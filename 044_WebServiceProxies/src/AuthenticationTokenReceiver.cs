/*
 * Implements a WCF client message inspector that refreshes the shared login credentials after each
 * successful reply. It does nothing before a request is sent. After a reply that is not a fault,
 * it asks its own token manager for a token for the user currently held by FTMSecurity. If a token
 * comes back, it stores a new security context with that user and token, so callers that read
 * FTMSecurity see the refreshed token.
 */
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using WebServiceProxies.API3.Authorization;

namespace WebServiceProxies
{
    public class AuthenticationTokenReceiver : IClientMessageInspector
    {
        private bool encrypt;
        private WebServiceProxies.API3.Authorization.API3TokenManager _api3TokenManager;

        public AuthenticationTokenReceiver()
        {
            // A missing or unparsable HeaderEncryption app setting leaves the flag true.
            if (!bool.TryParse(ConfigurationManager.AppSettings["HeaderEncryption"], out encrypt))
            {
                encrypt = true;
            }

            // This inspector builds its own token manager, backed by the registry token store,
            // rather than using the one inside FTMSecurity.
            var tokenProvider = new API3OpenIDTokenProvider( new RegistryTokenDataService());
            this._api3TokenManager = new WebServiceProxies.API3.Authorization.API3TokenManager(tokenProvider);
        }


        #region inspector methods

        /// <summary>
        /// Called before the outbound request arrives at service side
        /// </summary>
        public object BeforeSendRequest(ref Message message, System.ServiceModel.IClientChannel channel)
        {
            // No correlation state is needed, so AfterReceiveReply receives null.
            return null;
        }

        /// <summary>
        /// Called after the reply has arrived at the client channel stack, before the message is returned to proxy.
        /// </summary>
        public void AfterReceiveReply(ref Message message, object state)
        {
            // Fault replies leave the stored credentials as they are.
            if (!message.IsFault)
            {
                FTMSecurityContext credentials = FTMSecurity.GetCredentials();

                // The false flag is passed through to the token manager unchanged, just as
                // FTMSecurity passes it in its own GetToken calls.
                IAPI3Token token = this._api3TokenManager.GetToken(credentials.UserName, false);

                if (token != null)
                {
                    // A new context object is always built here, so SetCredentials never hits its
                    // same-object early return and always raises LoginChanged.
                    credentials = new FTMSecurityContext(credentials.UserName, token);
                    FTMSecurity.SetCredentials(credentials);
                }
            }
        }

        #endregion
    }
}
