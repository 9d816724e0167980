using System;
using FTM.Services;

namespace FTM.Sync.Composite
{
    /// <summary>
    /// Media file download request information
    /// </summary>
    public sealed class MediaDownloadInfo
    {
        /// <summary>
        /// Local computer directory path where the media file will be saved
        /// </summary>
        public string LocalFilePath { get; set; }

        /// <summary>
        /// Server endpoint url and credentials
        /// </summary>
        public Endpoint Endpoint { get; set; }

        /// <summary>
        /// Download file url address
        /// </summary>
        public string DownloadUrl { get; set; }

        /// <summary>
        /// Media AMT Identifier
        /// </summary>
        public Guid AmtId { get; set; }

        /// <summary>
        /// Corresponding Media FTM Identifier
        /// </summary>
        public long FtmMediaId { get; set; }
    }
}
