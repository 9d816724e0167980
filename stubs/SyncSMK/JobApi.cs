// Stands in for the cloud-sync client's job API (the online tree backup's server jobs), a web
// service that can't be had: every call fails as an unreachable server does.
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Sync.SMK.SydeNor.Client
{
    /// <summary>
    /// The connection settings of the backup service's API clients; null means the defaults.
    /// </summary>
    public class HttpConfiguration
    {
        public static HttpConfiguration Default { get; } = new HttpConfiguration();

        /// <summary>
        /// Makes the HTTP handlers of the API clients; null means the plain ones.
        /// </summary>
        public HttpClientLoggingHandlerFactory MessageHandlerFactory { get; set; }

        /// <summary>
        /// Where the API clients log their requests; null means nowhere.
        /// </summary>
        public HttpClientLoggingHandlerFactory Logging { get; set; }
    }
}

namespace Sync.SMK
{
    public class JobApi
    {
        public JobApi(SydeNor.Client.HttpConfiguration configuration)
        {
        }

        public Task<JobStatusResponse> GetJobStatusAsync(string jobId, string version, CancellationToken cancellationToken)
        {
            throw new HttpRequestException("The tree backup's job service can't be reached.");
        }
    }
}
