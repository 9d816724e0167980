using System;

namespace FTM.Sync.Composite
{
    /// <summary>
    /// Media file data used to upload to Media server
    /// </summary>
    public sealed class MediaUploadInfo
    {
        /// <summary>
        /// Local computer media file path
        /// </summary>
        public string LocalFilePath { get; set; }

        /// <summary>
        /// Media file Unique identifier
        /// </summary>
        public Guid FtmMediaGuid { get; set; }

        /// <summary>
        /// Media file identifier
        /// </summary>
        public long FtmMediaId { get; set; }

        /// <summary>
        /// Media metadata identifier
        /// </summary>
        public Guid AmtId { get; set; }
    }
}
