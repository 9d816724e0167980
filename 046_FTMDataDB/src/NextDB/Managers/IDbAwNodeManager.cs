using FTM.Shared.AlbumWalk;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// The album walk nodes of the tree file (its AWNode table): an album brought in from the
    /// album walk gallery, kept with the media record that stands for it.
    /// </summary>
    public interface IDbAwNodeManager
    {
        /// <summary>
        /// Writes a node under the parent node (null: at the top) for the media record, with its kind,
        /// the number of media it holds and the gallery's data of it; null when the file can't hold nodes.
        /// </summary>
        IDbAwNode CreateAWNode(long? parentId, int mediaFileId, AlbumWalkNodeType objectType, int childCount, string payload);
    }

    /// <summary>
    /// A row of the AWNode table.
    /// </summary>
    public interface IDbAwNode
    {
        long ID { get; }
    }
}
