using FTM.Data.DB;

namespace FTM.Data.NextDB.Objects
{
    /// <summary>
    /// The Source table of the tree file: the same table as DbSource.Table.
    /// </summary>
    public static class NextDbSourceMetaData
    {
        public static DbTable Table
        {
            get { return DbSource.Table; }
        }
    }
}
