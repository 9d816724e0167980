/*
 * Mutable record of one media item's id, endpoint, path, status, attempt count, optional ids, last
 * attempt time and download address.
 */
using System;
using System.Diagnostics;
using FTM.Services;

namespace FTM.Data.DF.Sync.DataObjects
{
    /// <summary>
    /// Debugger windows show an instance as id: status -&gt; path.
    /// </summary>
    [DebuggerDisplay("{Id}: {Status} -> {Path}")]
    public sealed class MediaEntity
    {
        public long Id { get; set; }
        public Endpoint Endpoint { get; set; }
        public string Path { get; set; }
        public MediaStatus Status { get; set; }
        public int Attempts { get; set; }
        public Guid? UserDocStoreFileId;
        public Guid? AMTId { get; set; }
        public DateTime? LastAttemptDate { get; set; }
        public string DownloadUrl { get; set; }
        public long? FtmMediaId { get; set; }
    }
}
