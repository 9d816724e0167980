/*
 * Security context that always reports valid and never needs refresh. It hands out one API-key
 * token, built lazily and held in a static field shared by every instance.
 */
using System.IdentityModel.Tokens;
using WebServiceProxies.API3.Authorization;
using SharedFTMSecure;

namespace WebServiceProxies.SolreRio.Authorization
{
	class SecurityContext : ISecurityContext
	{
		public bool IsValid => true;
		public UserNameSecurityToken UserName { get; }
		public bool IsRefreshRequired => false;
		IAPI3Token ISecurityContext.AuthToken => AuthToken;

		static IAPI3Token _token;
		public static IAPI3Token AuthToken
		{
			get
			{
				// After the first access the same token object is returned to all callers.
				if (_token != null) return _token;

				var tokenPrivatyze = @"<PRIVATIZED_API_KEY>";
				// The stored key is passed through UnPrivatizeJALTALOR before use, and the token
				// type is "Apikey".
				_token = new API3Token
				{
					access_token = SecureUtils.UnPrivatizeJALTALOR(tokenPrivatyze, false, false),
					token_type = "Apikey"
				};

				return _token;
			}
		}
	}
}
