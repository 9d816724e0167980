/*
 * Public fields: two string ids, owner id, citation id and an int id.
 */
using FTM.Data.DF.Utils;

namespace FTM.Data.DF.Sync.DataObjects
{
    public class Citation
    {
        public string FtmID;
        public string AmtID;
        public long OwnerID;
        public long CitationID;
        public int ID;
    }
}
