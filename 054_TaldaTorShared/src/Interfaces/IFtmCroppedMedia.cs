using TaldaTor.Shared.Interfaces;

namespace FTM.Shared.Controls
{
    /// <summary>
    /// A media item cut out of another one (a profile picture crop).
    /// </summary>
    public interface IFtmCroppedMedia : IMedia
    {
        /// <summary>
        /// The media the crop was taken from; null when it is not known.
        /// </summary>
        IMedia SourceMedia { get; }

        /// <summary>
        /// The crop of the source picture; null when the whole picture is used.
        /// </summary>
        ICropShape CropShape { get; }

        /// <summary>
        /// The source picture's size differs from the size the crop was made on (or there is no crop).
        /// </summary>
        bool IsImageSizeChanged { get; }

        /// <summary>
        /// Neither the source picture nor the cropped picture is on disk: only the thumbnail is left.
        /// </summary>
        bool HasThumbnailOnly { get; }

        /// <summary>
        /// The source picture's file hash differs from the one kept with the crop.
        /// </summary>
        bool IsOriginalImageChanged { get; }
    }
}
