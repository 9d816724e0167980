using System;

namespace FTM.Data.DF.Sync.DataObjects
{
    /// <summary>
    /// Defines the <see cref="LiteUploadEntity" />
    /// </summary>
    public struct LiteUploadEntity
    {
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
    }
}
