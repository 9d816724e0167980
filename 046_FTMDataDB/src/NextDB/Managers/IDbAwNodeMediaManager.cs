namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// The media files of the album walk nodes (the AWNodeMedia table).
    /// </summary>
    public interface IDbAwNodeMediaManager
    {
        /// <summary>
        /// Records that the node's album holds the file of that name (in the media folder's Albums folder).
        /// </summary>
        void CreateAWNodeMedia(long? awNodeId, string fileName);
    }
}
