/*
 * Collects the media for one album row, then turns them into a MediaAlbumItem in the order they
 * were appended.
 */
using FTM.Reports;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;

namespace FTM.Workspace.Publish.Reports.MediaAlbum
{
    internal class MediaAlbumItemPrototype
    {
        private List<IMedia> _medias;

        /// <summary>
        /// This is zero until something is appended, because the list is created lazily.
        /// </summary>
        internal int MediaCount => _medias?.Count ?? 0;

        internal MediaAlbumItemPrototype()
        {
        }

        internal void AppendMedia(IMedia media)
        {
            if (_medias == null) _medias = new List<IMedia>();
            _medias.Add(media);
        }

        protected internal ReportDataItem CreateItem(int idx, MediaAlbumContext ctx)
        {
            var itm = new MediaAlbumItem(idx, ctx);
            // A prototype with nothing appended yields an item whose Items is null.
            if (_medias != null)
            {
                foreach (var media in _medias)
                {
                    itm.AddMedia(media);
                }
            }
            return itm;
        }
    }
}
