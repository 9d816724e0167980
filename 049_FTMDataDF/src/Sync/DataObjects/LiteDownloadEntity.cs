using System;
using FTM.Services;

namespace FTM.Data.DF.Sync.DataObjects
{
    /// <summary>
    /// Defines the <see cref="LiteDownloadEntity" />
    /// </summary>
    public struct LiteDownloadEntity
    {
        /// <summary>
        /// Defines the DownloadUrl
        /// </summary>
        public string DownloadUrl;

        /// <summary>
        /// Defines the Path
        /// </summary>
        public string Path;

        /// <summary>
        /// Defines the AmtId
        /// </summary>
        public Guid? AmtId;

        /// <summary>
        /// Defines the FtmMediaId
        /// </summary>
        public long? FtmMediaId;

        /// <summary>
        /// Defines the Endpoint
        /// </summary>
        public Endpoint Endpoint;
    }
}
