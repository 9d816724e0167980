using FTM.Services;

namespace WebServiceProxies.TransferService.Types
{
    /// <summary>
    /// Add for support API3 Tokens
    /// </summary>
    public class AuthorizationAPI3Type : AuthorizationType
    {
        /// <summary>
        /// Starts as an empty string rather than null, so it can be read without a null check.
        /// </summary>
        public string API3 = string.Empty;
    }
}
