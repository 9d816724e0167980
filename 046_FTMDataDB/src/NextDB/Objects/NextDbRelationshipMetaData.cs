using FTM.Data.DB;

namespace FTM.Data.NextDB.Objects
{
    /// <summary>
    /// The Relationship table of the tree file: the same table as DbRelationship.Table.
    /// </summary>
    public static class NextDbRelationshipMetaData
    {
        public static DbTable Table
        {
            get { return DbRelationship.Table; }
        }
    }
}
