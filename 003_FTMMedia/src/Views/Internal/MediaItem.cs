/*
 * Pairs a media record with the MediaSize it is shown at. Both values are set once in the
 * constructor.
 */
using TaldaTor.Shared.Interfaces;

using FTM.Shared;

namespace FTM.Media.Views.Internal
{
    internal class MediaItem
    {
        internal IMedia Media { get; private set; }

        internal MediaSize MediaSize { get; private set; }

        internal MediaItem(IMedia media, MediaSize size)
        {
            Media = media;
            MediaSize = size;
        }
    }
}
