using FTM.Sync.Data;

namespace FTM.Sync.Shared
{
    /// <summary>
    /// The extra data file of the tree being synced (null while none is open).
    /// </summary>
    public class FtmDataZip
    {
        public static FtmDataZip Instance { get; set; }

        public ExtraData ExtraData { get; set; }
    }
}
