/*
 * Public fields pairing a string AmtId with a long FtmId.
 */
namespace FTM.Data.DF.Sync.DataObjects
{
    public class Repository
    {
        public string AmtId;
        public long FtmId;
    }
}
