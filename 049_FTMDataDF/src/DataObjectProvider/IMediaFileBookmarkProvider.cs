namespace FTM.Data.DF.DataObjectProvider
{
    /// <summary>
    /// Provider of the MediaFileBookmark table (bookmarks on media files).
    /// </summary>
    public interface IMediaFileBookmarkProvider : IDataObjectProvider
    {
    }
}
