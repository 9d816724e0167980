using FTM.Data.DB;

namespace FTM.Data.NextDB.Objects
{
    /// <summary>
    /// The Fact table of the tree file: the same table as DbFact.Table.
    /// </summary>
    public static class NextDbFactMetaData
    {
        public static DbTable Table
        {
            get { return DbFact.Table; }
        }
    }
}
