/*
 * Read-only view of credentials: validity, the API token, a user-name security token, and whether
 * refresh is required.
 */
using System.IdentityModel.Tokens;


namespace WebServiceProxies
{
    public interface ISecurityContext
    {
        bool IsValid { get; }
        API3.Authorization.IAPI3Token AuthToken { get; }
        UserNameSecurityToken UserName { get; }
        bool IsRefreshRequired { get; }
    }
}
