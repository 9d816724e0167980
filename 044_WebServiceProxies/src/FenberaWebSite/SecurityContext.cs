/*
 * Wraps the session token. IsValid is false without a token or its cookies, and UserName is
 * fetched anew from FTMSecurity on each read.
 */
using System.IdentityModel.Tokens;

namespace WebServiceProxies.FenberaWebSite
{
    public class SecurityContext
    {
        public bool IsValid => AuthToken?.IsValid ?? false;
        public Authorization.Token AuthToken { get; set; }
        public UserNameSecurityToken UserName => FTMSecurity.GetCredentials().UserName;
    }
}
