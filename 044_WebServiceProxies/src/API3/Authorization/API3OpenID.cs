/*
 * Exposes one lazily built instance whose login and logout both hand the work to FTMSecurity and
 * then return false whatever happened, so callers learn the outcome only from FTMSecurity.
 */
using Newtonsoft.Json;
using System;
using System.IO.Compression;
using System.IO.IsolatedStorage;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using WebServiceProxies.SyncService;

namespace WebServiceProxies.API3.Authorization
{
    /// <summary>
    /// Authorization Manager: takes care of authentication tokens management
    /// </summary>
    public class API3OpenID
    {

        private static Lazy<API3OpenID> _instance = new Lazy<API3OpenID>(() => new API3OpenID());
        public static API3OpenID Instance
        {
            get { return _instance.Value; }
        }

        public bool MakeLogin()
        {
            // Empty user name and password are set before the subscription status check runs.
            FTMSecurity.SetCredentials(string.Empty, string.Empty, false);
            FTMSecurity.CheckSubscriptionStatus();
            return false;
        }

        public bool MakeLogout(IOpenIDLogoutDialog dialog)
        {
            FTMSecurity.LogoutWithDialog(dialog);
            return false;
        }
    }
}
