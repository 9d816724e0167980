/*
 * Builds one album row. Each added media becomes a MediaItem holding its image, caption and
 * optional date and description, taken from the context's options at the moment of adding.
 */
using FTM.Reports;
using FTM.Reports.Utils;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;

namespace FTM.Workspace.Publish.Reports.MediaAlbum
{
    public class MediaAlbumItem : ReportDataItemGeneric<MediaAlbumContext>
    {
        internal const string HEADER = "Header";
        List<MediaItem> _items;

        public override string TableId => HEADER;

        public override string DataTemplateKey =>
            "MediaAlbumItem";

        public IReadOnlyList<MediaItem> Items => _items;

        public int ColumnsCount { get; }

        internal MediaAlbumItem(int idx, MediaAlbumContext ctx) : base(idx, ctx)
        {
            // The column count is read once, so a later PhotosPerRow change leaves existing items
            // with the old count.
            ColumnsCount = Context.PhotosPerRow;
        }

        internal void AddMedia(IMedia media)
        {
            // Items stays null until the first AddMedia, so a row with no media exposes null
            // rather than an empty list.
            if (_items == null) _items = new List<MediaItem>();
            var itm = new MediaItem()
            {
                Context = Context,
            };
            _items.Add(itm);
            itm.ImageInfo = Context.GetImageInfo(media);
            // A blank caption falls back to the file name; e.g. file photos\a.jpg with no caption
            // shows a.jpg.
            itm.Caption = string.IsNullOrEmpty(media.Caption) ? System.IO.Path.GetFileName(media.Filename) :  media.Caption;
            itm.Date = Context.IncludeMediaDate ? media.Date : null;
            itm.Description = Context.IncludeMediaDescription ? media.Description : null;
        }

        public class MediaItem
        {
            public System.Windows.Media.ImageSource Image => ImageInfo?.Image;


            internal GenericImageInfo ImageInfo { get; set; }

            public MediaAlbumContext Context { get; internal set; }

            public string Caption { get; internal set; }


            public string Date { get; internal set; }

            public string Description { get; internal set; }
        }
    }
}
