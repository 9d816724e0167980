using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared
{
    /// <summary>
    /// Event arguments for media added, linked, unlinked, changed, selected or deleted: the media
    /// items concerned and, where known, the container (person, fact, source, tree) they belong to.
    /// </summary>
    public class MediaEventArgs : EventArgs
    {
        public MediaEventArgs(IList<IMedia> media)
            : this(null, media)
        {
        }

        public MediaEventArgs(IMediaContainer container, IList<IMedia> media)
        {
            Container = container;
            Media = media;
        }

        public IMediaContainer Container { get; }

        public IList<IMedia> Media { get; }

        public bool HasMedia
        {
            get { return Media != null && Media.Count > 0; }
        }

        public static IList<IMedia> MediaToList(IMedia media)
        {
            return new List<IMedia>(1) { media };
        }
    }
}
