// Stands in for the cloud-sync client's service ids, incremental upload error kinds, HTTP exception,
// exception-chain helper and progress messages (the online tree backup), a web service that can't be had.
using System.Linq;

namespace Sync.SMK
{
    /// <summary>
    /// The cloud service a request went to; None when the request named none.
    /// </summary>
    public enum FtmServiceId
    {
        None
    }

    /// <summary>
    /// Why the last incremental upload of a tree failed.
    /// </summary>
    public enum IncrementalUploadErrorType
    {
        None,
        NotLoggedIn,
        ClosedTreeOnGrace,
        Unknown,
        SqliteErrorAndSendReportAnyTime
    }
}

namespace Sync.SMK
{
    /// <summary>
    /// A cloud service's request failed in the client's HTTP layer.
    /// </summary>
    public class HttpServiceException : System.Exception
    {
        public HttpServiceException(string message, System.Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}

namespace Sync.SMK.Utils
{
    public static class ExceptionChainExtensions
    {
        /// <summary>
        /// Whether the exception or one of its inner exceptions is a T.
        /// </summary>
        public static bool Contains<T>(this System.Exception e) where T : System.Exception
        {
            for (var current = e; current != null; current = current.InnerException)
            {
                if (current is T)
                {
                    return true;
                }
                if (current is System.AggregateException aggregate && aggregate.InnerExceptions.Any(inner => inner.Contains<T>()))
                {
                    return true;
                }
            }
            return false;
        }
    }
}

namespace Sync.SMK.Properties
{
    /// <summary>
    /// The client's progress messages.
    /// </summary>
    public static class SyncMessages
    {
        public static string SyncStarted => "Sync Started";
    }
}
