/*
 * Wraps an OAuth provider to hand out a usable token. GetToken loads the stored token and returns
 * it when it has an access token and no refresh is forced. Otherwise it refreshes the token, and
 * when credentials are supplied it falls back to a fresh login. The dialog setters and Logout
 * forward to the provider.
 */
using System;
using System.IdentityModel.Tokens;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.API3.Exception;

namespace WebServiceProxies.FamilySearch.Authorization
{
	public class FsTokenManager
	{
		private IOAuthProvider _tokenProvider;
		public FsTokenManager(IOAuthProvider provider)
		{
			_tokenProvider = provider;
		}

		public void SetOpenIDLoginDialog(Func<IOpenIDLoginDialog> getLoginDialogFunc)
		{
			_tokenProvider?.SetOpenIDLoginDialog(getLoginDialogFunc);
		}

		public void SetOpenIDLogoutDialog(IOpenIDLogoutDialog dialog)
		{
			_tokenProvider?.SetOpenIDLogoutDialog(dialog);
		}

		public bool HaveOpenIDLoginDialog()
		{
			return _tokenProvider?.HaveOpenIDLoginDialog()?? false;
		}

		public IAPI3Token GetToken(UserNameSecurityToken securityToken,bool refreshToken = false)
		{
			IAPI3Token token = _tokenProvider.LoadToken();
			if (token == null) {
			return token;
			}
			if (IsValidToken(token as FsToken) && !refreshToken)
			{
				return token;
			}
			try
			{
				if (IsCanBeRefresed(token as FsToken))
				{
					token = _tokenProvider.RefreshToken(token);
				}
				else {
					// A token that cannot be refreshed is sent into the catch, so it takes the
					// same credential fallback as a failed refresh.
					throw new ArgumentException();
				}
			}
			catch
			{
				// Without credentials the current token is returned as it is. If the credential
				// login also throws, stored data is cleared and null is returned.
				if (securityToken != null)
				{
					try
					{
						return GetToken(securityToken.UserName, securityToken.Password);
					}
					catch
					{
						Logout();
						token = null;
					}
				}
			}
			return token;
		}

		public void Logout()
		{
			_tokenProvider.Logout();
		}

		public IAPI3Token GetToken(string login, string password)
		{
			return _tokenProvider.ReceivingToken(login, password);
		}

		static private bool IsValidToken(FsToken token)
		{
			if (token == null) return false;
			if (string.IsNullOrEmpty(token.AccessToken)) return false;
			return true;
		}

		static public bool IsValidTokenTime(FsToken token)
		{
			if (IsValidToken(token)) return true;
			return IsCanBeRefresed(token);
		}

		static private bool IsCanBeRefresed(FsToken token)
		{
			return !string.IsNullOrEmpty(token.RefreshToken); 
		}
	}
}
