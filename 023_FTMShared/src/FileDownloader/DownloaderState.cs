/*
 * The states of a downloader, each stored in one byte; EndedWithError is a separate state from
 * Ended.
 */
namespace FTM.Shared.FileDownloader
{
    public enum DownloaderState : byte
    {
        NeedToPrepare,
        Preparing,
        WaitingForReconnect,
        Prepared,
        Working,
        Pausing,
        Paused,
        Ended,
        EndedWithError,
    }
}
