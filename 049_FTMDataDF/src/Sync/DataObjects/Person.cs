/*
 * Properties: a long FtmId with string AmtId and FamilySearchId.
 */
namespace FTM.Data.DF.Sync.DataObjects
{
    public class Person
    {
        public long FtmId { get; set; }
        public string AmtId { get; set; }
        public string FamilySearchId { get; set; }
    }
}
