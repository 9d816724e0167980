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
    }
}
