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

        /// <summary>
        /// Makes the HTTP handlers of the sign-in client; null means the plain ones.
        /// </summary>
        public HttpClientLoggingHandlerFactory MessageHandlerFactory { get; set; }

        /// <summary>
        /// Where the sign-in client logs its requests; null means nowhere.
        /// </summary>
        public HttpClientLoggingHandlerFactory Logging { get; set; }
    }
}

namespace Sync.SMK.FTMWeather.Client
{
    /// <summary>
    /// Stands in for the weather client's connection settings (a web service that can't be had).
    /// </summary>
    public class HttpConfiguration
    {
        public static HttpConfiguration Default { get; } = new HttpConfiguration();

        public HttpClientLoggingHandlerFactory MessageHandlerFactory { get; set; }

        public HttpClientLoggingHandlerFactory Logging { get; set; }
    }
}
