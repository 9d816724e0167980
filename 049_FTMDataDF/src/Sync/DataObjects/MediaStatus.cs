namespace FTM.Data.DF.Sync.DataObjects
{
    /// <summary>
    /// Values are implicit, numbered 0 upwards, so inserting or reordering members changes any
    /// stored numbers.
    /// </summary>
    public enum MediaStatus
    {
        /// <summary>
        /// The NeedsUpload
        /// </summary>
        NeedsUpload,

        /// <summary>
        /// The Uploading
        /// </summary>
        Uploading,

        /// <summary>
        /// The NeedsDownload
        /// </summary>
        NeedsDownload,

        /// <summary>
        /// The Downloading
        /// </summary>
        Downloading,

        /// <summary>
        /// The Done
        /// </summary>
        Done,

        /// <summary>
        /// The DownloadError
        /// </summary>
        DownloadError,

        /// <summary>
        /// The UploadError
        /// </summary>
        UploadError,

        /// <summary>
        /// Ignore the error
        /// </summary>
        Ignore,

        /// <summary>
        /// The LocalMediaMissing
        /// </summary>
        LocalMediaMissing,

        /// <summary>
        /// The Undefined
        /// </summary>
        Undefined,

        // Media the service turned away or that stopped on the way (added after Undefined, so the
        // stored numbers above keep their values).
        Aborted,
        ChecksumFailed,
        Duplicate,
        Unsupported,
        BadFile
    }
}
