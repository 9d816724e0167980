using FTM.Data.DB;

namespace FTM.Data.NextDB.Objects
{
    /// <summary>
    /// The Person table of the tree file: the same table as DbPerson.Table.
    /// </summary>
    public static class NextDbPersonMetaData
    {
        public static DbTable Table
        {
            get { return DbPerson.Table; }
        }
    }
}
