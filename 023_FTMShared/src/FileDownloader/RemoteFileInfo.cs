using System;

namespace FTM.Shared.FileDownloader
{
    /// <summary>What the server tells of a file before it is downloaded.</summary>
    public class RemoteFileInfo
    {
        public string MimeType { get; set; }
        public DateTime LastModified { get; set; }
        public long FileSize { get; set; }
        public bool AcceptRanges { get; set; }
    }
}
