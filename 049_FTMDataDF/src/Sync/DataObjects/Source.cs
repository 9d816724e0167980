/*
 * Public fields pairing a string AmtId with a long FtmId.
 */
namespace FTM.Data.DF.Sync.DataObjects
{
    public class Source
    {
        public string AmtId;
        public long FtmId;
    }
}
