using System.Threading.Tasks;

using TaldaTor.Shared.Interfaces;
using FTM.Data.Sort;

namespace FTM.Data
{
    /// <summary>
    /// Each method returns media already sorted, split by kind, by category or by being unlinked.
    /// </summary>
    public interface IFtmMediaManager
    {
        Task<IFtmMediaSortedList> GetSortedPhotosMedia();
        Task<IFtmMediaSortedList> GetSortedStoriesMedia();
        Task<IFtmMediaSortedList> GetSortedUncategorizedMedia();
        /// <summary>
        /// Returns only associated media in the named category.
        /// </summary>
        Task<IFtmMediaSortedList> GetSortedAssociatedMediaFilteredByCategory(string categoryName);
        /// <summary>
        /// The named category's media in the given folder (0: the top); FoldersOnly keeps only folders.
        /// </summary>
        Task<IFtmMediaSortedList> GetSortedAssociatedMediaFilteredByCategory(string categoryName, MediaSortedListOptions options, int folderId);
        /// <summary>
        /// True when some media of the tree is an image file.
        /// </summary>
        bool HasImages { get; }

        Task<IFtmMediaSortedList> GetSortedUnlinkedPersonMedia();
        Task<IFtmMediaSortedList> GetSortedUnlinkedMasterSourceMedia();

        /// <summary>
        /// The links of the media file, sorted by the title of what each is linked to, in the
        /// given person-name format.
        /// </summary>
        Task<IFtmAlbumSortedList> GetSortedAlbums();

        Task<IMediaLinksSortedByOwnerList> GetReferencesSortedByOwnerTitle(int mediaId, string nameFormat, System.Threading.CancellationToken cancellationToken);
    }
}
