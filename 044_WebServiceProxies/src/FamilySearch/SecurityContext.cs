/*
 * Fixed pair of a user-name token and an auth token that FamilySearchSecurity stores as its login
 * state, plus a settable signature byte array. Validity requires an auth token and leaves the
 * timing check to FsTokenManager.
 */
using System.IdentityModel.Tokens;
using WebServiceProxies.API3.Authorization;

namespace WebServiceProxies.FamilySearch
{
	public class SecurityContext
	{
		UserNameSecurityToken usernameToken;
		IAPI3Token authToken;

		public SecurityContext(UserNameSecurityToken usernameToken, IAPI3Token authToken)
		{
			this.usernameToken = usernameToken;
			this.authToken = authToken;
		}

		public bool IsValid
		{
			get
			{
				// No auth token means invalid. A token that is not an FsToken reaches
				// IsValidTokenTime as null after the as-cast.
				if (authToken == null)
					return authToken != null;
				return WebServiceProxies.FamilySearch.Authorization.FsTokenManager.IsValidTokenTime(authToken as WebServiceProxies.FamilySearch.Authorization.FsToken);
			}
		}

		public IAPI3Token AuthToken
		{
			get => authToken;
		}

		public UserNameSecurityToken UserName
		{
			get => usernameToken;
		}

		private byte[] _signature;
		public byte[] Signature
		{
			get => _signature;
			set => _signature = value;
		}
	}

}
