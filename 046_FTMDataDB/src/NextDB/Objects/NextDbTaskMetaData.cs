using FTM.Data.DB;

namespace FTM.Data.NextDB.Objects
{
    /// <summary>
    /// The Task table of the tree file: the same table as DbTask.Table.
    /// </summary>
    public static class NextDbTaskMetaData
    {
        public static DbTable Table
        {
            get { return DbTask.Table; }
        }
    }
}
