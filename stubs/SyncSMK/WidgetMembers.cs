// Stands in for the cloud-sync client's service ids and incremental upload error kinds (the online
// tree backup), a web service that can't be had.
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
