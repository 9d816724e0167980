/*
 * Lazily created singleton that passes OpenID login and logout dialogs to FamilySearchSecurity.
 * Both methods return false whatever the dialog does.
 */
using FTM.Shared;
using System;
using WebServiceProxies.API3.Authorization;

namespace WebServiceProxies.FamilySearch.Authorization
{
	public class FSOpenID
	{
		private static Lazy<FSOpenID> _instance = new Lazy<FSOpenID>(() => { return new FSOpenID(); });

		public static FSOpenID Instance { get { return _instance.Value; } }

		public bool MakeLogin(IOpenIDLoginDialog dialog)
		{
			FamilySearchSecurity.SetCredentials(string.Empty, string.Empty, dialog, true);
			return false;
		}

		public bool MakeLogout(IOpenIDLogoutDialog dialog)
		{
			FamilySearchSecurity.LogoutWithDialog(dialog);
			return false;
		}
	}
}
