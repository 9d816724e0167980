/*
 * Public fields holding two string ids, with no behaviour or validation.
 */
namespace FTM.Data.DF.Sync.DataObjects
{
    public class Note
    {
        public string FtmID;
        public string AmtID;
    }
}
