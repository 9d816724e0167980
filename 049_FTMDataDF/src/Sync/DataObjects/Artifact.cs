using FTM.Data.DF.Utils;

namespace FTM.Data.DF.Sync.DataObjects
{
    /// <summary>
    /// Links a local artifact id to its online id.
    /// </summary>
    public class Artifact
    {
        public string FtmId { get; set; }
        public string AmtId { get; set; }
        public long Size { get; set; }

        /// <summary>
        /// The media's watermark id, caption, description and date in the tree file, and the
        /// picture's size online.
        /// </summary>
        public long? FtmWid { get; set; }
        public string FtmFileCaption { get; set; }
        public string FtmFileDescription { get; set; }
        public string FtmFileDate { get; set; }
        public long? AmtWidth { get; set; }
        public long? AmtHeight { get; set; }
    }
}
