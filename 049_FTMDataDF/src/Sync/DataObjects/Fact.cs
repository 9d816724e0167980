/*
 * Public fields: two string ids and an owner id, and no behaviour.
 */
using FTM.Data.DF.Utils;

namespace FTM.Data.DF.Sync.DataObjects
{
    public class Fact
    {
        public string FtmID;
        public string AmtID;
        public long OwnerID;
    }
}
