/*
 * Public fields: two string ids, plus fact, person and citation ids and an int id.
 */
namespace FTM.Data.DF.Sync.DataObjects
{
    public class CitationReference
    {
            public string FtmId;
            public string AmtId;
            public long FactId;
            public long PersonId;
            public long CitationId;
            public int Id;
    }
}
