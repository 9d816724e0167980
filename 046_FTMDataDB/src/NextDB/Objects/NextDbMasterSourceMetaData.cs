using FTM.Data.DB;

namespace FTM.Data.NextDB.Objects
{
    /// <summary>
    /// The MasterSource table of the tree file: the same table as DbMasterSource.Table.
    /// </summary>
    public static class NextDbMasterSourceMetaData
    {
        public static DbTable Table
        {
            get { return DbMasterSource.Table; }
        }
    }
}
