// Stands in for the sign-in client's connection settings: the address of the sign-in service,
// which can't be had.
namespace Sync.SMK.SSO.Client
{
    public class HttpConfiguration
    {
        public static HttpConfiguration Default { get; } = new HttpConfiguration();

        /// <summary>
        /// The service's base address; the shell sets it from its location settings.
        /// </summary>
        public string BasePath { get; set; } = "https://localhost/";
    }
}
