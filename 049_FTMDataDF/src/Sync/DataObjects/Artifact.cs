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
    }
}
