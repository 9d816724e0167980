using FTM.Shared.AlbumWalk.Interfaces;
using System.Windows.Media.Imaging;
using TaldaTor.Shared.Interfaces;

namespace Shared.Media
{
    /// <summary>
    /// The host of the darkroom: it owns the media files and receives the outcome of an edit.
    /// </summary>
    public interface IDarkRoomParent
    {
        /// <summary>
        /// Gives the album-walk tap file of a .tap media item.
        /// </summary>
        IAlbumWalkTapFilePool AlbumWalkTapFilePool { get; }

        /// <summary>
        /// True when the original of the media item's photo is kept, so a revert reloads it.
        /// </summary>
        bool HasOriginalBitmap(IMedia media);

        void ShowHelp();

        /// <summary>
        /// The darkroom closed without changes.
        /// </summary>
        void Cancel();

        /// <summary>
        /// The darkroom closed after the photo was reverted to its original.
        /// </summary>
        void RevertToOriginal(IMedia media);

        /// <summary>
        /// The darkroom closed with the edited image; backupPath is where the original is kept.
        /// </summary>
        void ApplyChanges(IMedia media, BitmapSource image, string backupPath);
    }
}
