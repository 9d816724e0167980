using System;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace WebServiceProxies.API3
{
    /// <summary>
    /// Certificates for the web API calls: the client certificate taken from the user's store and
    /// the check of the server's certificate used by every ServerCertificateValidationCallback.
    /// </summary>
    public static class CertificateHelper
    {
        /// <summary>
        /// The first currently valid certificate with a private key in the current user's personal
        /// store, or null when there is none (requests then go out without a client certificate).
        /// </summary>
        public static X509Certificate2 GetCertificateFromStoreDefault()
        {
            try
            {
                var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
                try
                {
                    var now = DateTime.Now;
                    foreach (var certificate in store.Certificates)
                    {
                        if (certificate.HasPrivateKey && certificate.NotBefore <= now && now <= certificate.NotAfter)
                            return certificate;
                    }
                }
                finally
                {
                    store.Close();
                }
            }
            catch (System.Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Accepts the server certificate only when the platform found no policy error; otherwise
        /// returns false with an exception naming the errors.
        /// </summary>
        public static bool ValidateSSLCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors, out System.Exception exception)
        {
            exception = null;
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;
            exception = new AuthenticationException("Server certificate rejected: " + sslPolicyErrors +
                (certificate != null ? " (" + certificate.Subject + ")" : string.Empty));
            return false;
        }
    }
}
