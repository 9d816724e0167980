using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.ViewModels;

namespace FTM.UI.Common.AlbumWalkGallery
{
    public enum AWGalleryItemType
    {
        Album,
        Story
    }

    /// <summary>
    /// An item of the album-walk gallery: an album or one of its stories.
    /// </summary>
    public abstract class AWGalleryItemVM : ViewModelBase
    {
        public abstract AWGalleryItemType Type { get; }

        public abstract string Title { get; }

        public override string ToString()
        {
            return Title;
        }
    }

    public class AWGalleryAlbumItemVM : AWGalleryItemVM
    {
        public AWGalleryAlbumItemVM(IAWTapAlbum album)
        {
            AWTapAlbum = album;
        }

        public IAWTapAlbum AWTapAlbum { get; }

        public override AWGalleryItemType Type => AWGalleryItemType.Album;

        public override string Title => AWTapAlbum.Name;
    }

    public class AWGalleryStoryItemVM : AWGalleryItemVM
    {
        public AWGalleryStoryItemVM(IAWTapDataJSON tapData, AWGalleryAlbumItemVM albumItem)
        {
            AWTapData = tapData;
            AlbumItem = albumItem;
        }

        public IAWTapDataJSON AWTapData { get; }

        /// <summary>
        /// The album the story belongs to; null for a story outside any album.
        /// </summary>
        public AWGalleryAlbumItemVM AlbumItem { get; }

        public override AWGalleryItemType Type => AWGalleryItemType.Story;

        public override string Title => AlbumItem != null ? AlbumItem.Title + " - " + AWTapData.TapFile.Name : AWTapData.TapFile.Name;
    }
}
