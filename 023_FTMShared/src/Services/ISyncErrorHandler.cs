/*
 * Settable flags that choose whether to send an error report and whether to retry the sync.
 */
namespace FTM.Shared.Services
{
    public interface ISyncErrorHandler
    {
        bool ShouldSendErrorReport { get; set; }
        bool ShouldRetrySync { get; set; }
    }
}
