/*
 * Supplies the bearer credentials the log senders attach to requests: a constant access token,
 * empty scope, type "Bearer", and a user id re-read from the installer registry instance id on
 * each access.
 */
using WebServiceProxies.API3.Authorization;

namespace WebServiceProxies.FTMSMKLogger.Authorization
{
    public class JALTALORSyncLogSenderToken : IAPI3Token
    {
        public JALTALORSyncLogSenderToken() : base()
        {
            GetSetUserID();
        }
        public string AccessToken => "<SYNC_LOG_ACCESS_TOKEN>";
        public string TokenScope => string.Empty;
        public string TokenType => "Bearer";
        public string UserId
        {
            get
            {
                try
                {
                    // A failed registry read yields an empty id rather than an exception.
                    return GetSetUserID();
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        private string GetSetUserID()
        {
            return InstallerLib.RegistryManager.Default.InstanceId;
        }
    }
}
