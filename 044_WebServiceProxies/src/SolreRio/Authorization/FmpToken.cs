/*
 * Token for SolreRio built from settable access_token and token_type fields; user id and scope are
 * always empty.
 */
using WebServiceProxies.API3.Authorization;

namespace WebServiceProxies.SolreRio.Authorization
{
	class FmpToken : IAPI3Token
    {
		public string access_token { get; set; }
		public string token_type { get; set; }

		public string AccessToken => access_token;
		public string UserId => string.Empty;
		public string TokenType => token_type;
		public string TokenScope => string.Empty;

		public override string ToString()
		{
			// Gives type, space, token, e.g. "Apikey abc".
			return token_type + " " + access_token;
		}
	}
}
