using FTM.Data.DB;

namespace FTM.Data.NextDB.Objects
{
    /// <summary>
    /// The MediaFile table of the tree file: the same table as DbMediaFile.Table.
    /// </summary>
    public static class NextDbMediaFileMetaData
    {
        public static DbTable Table
        {
            get { return DbMediaFile.Table; }
        }
    }
}
