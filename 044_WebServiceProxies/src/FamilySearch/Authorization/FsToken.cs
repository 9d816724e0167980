/*
 * Holds token data deserialized from the token endpoint JSON, whose snake_case names match the
 * response fields, plus profile fields filled from id token claims. TokenScope is always empty,
 * and JWT returns id_token.
 */
using WebServiceProxies.API3.Authorization;

namespace WebServiceProxies.FamilySearch.Authorization
{
	public class FsToken : IAPI3Token
	{
		public string access_token { get; set; }
		public string token_type { get; set; }
		public string user_id { get; set; }
		public string id_token { get; set; }
		
		public string user_email { get; set; }
		public string user_givenName { get; set; }
		public string user_familyName { get; set; }

		public string refresh_token { get;set; }

		public string AccessToken
		{
			get
			{
				return access_token;
			}
		}

		public string UserId
		{
			get
			{
				return user_id;
			}
		}

		public string TokenType
		{
			get
			{
				return token_type;
			}
		}

		public string TokenScope
		{
			get
			{
				return string.Empty;
			}
		}
		public string RefreshToken
		{
			get
			{
				return refresh_token;
			}
		}
		public string JWT
		{
			get
			{
				return id_token;
			}
		}

		/// <summary>
		/// Gives "&lt;type&gt; &lt;access token&gt;", the same form the base provider puts in the
		/// Authorization header.
		/// </summary>
		public override string ToString()
		{
			return string.Format(@"{0} {1}", token_type, access_token);
		}
	}
}
