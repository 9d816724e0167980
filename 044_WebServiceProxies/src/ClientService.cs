/*
 * Serves as a base for service proxies, holding an operation timeout in minutes that is read from
 * settings. The static constructor sets a process-wide SSL certificate check, which applies to
 * every ServicePointManager connection and not only to these proxies. Derived classes call
 * AdjustTimeout on a channel to apply the timeout.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using WebServiceProxies.API3;

namespace WebServiceProxies
{
    public class ClientService
    {
        public int Timeout { get; set; }

        static ClientService()
        {
            // This runs once, the first time the type is used, and replaces any callback set
            // earlier.
            ServicePointManager.ServerCertificateValidationCallback = ValidateSslCertificate;
        }

        protected ClientService()
        {
            Timeout = Properties.Settings.Default.ServiceTimeout;
        }

        static bool ValidateSslCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            System.Exception ex;
            // Any exception that the helper reports through the out parameter is discarded; only
            // the boolean result decides.
            return CertificateHelper.ValidateSSLCertificate(sender, certificate, chain, sslPolicyErrors, out ex);
        }

        protected void AdjustTimeout(IClientChannel channel)
        {
            // Timeout is in minutes, so a setting of 5 gives a five-minute operation timeout,
            // while zero or a negative value leaves the channel's own default.
            if (Timeout > 0)
            {
                channel.OperationTimeout = new TimeSpan(0, Timeout, 0);
            }
        }
    }
}
