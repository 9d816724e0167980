/*
 * Defines the rows of the media errors report and the prototypes that build them. A prototype
 * captures either one media with one detected problem, or a file-level problem given as plain
 * strings. It builds a sort key of problem then caption. After sorting, CreateItem turns each
 * prototype into a MediaErrorItem whose TableId is the problem string, so rows group under one
 * header per problem. The private constructor serves the empty report, where TableId stays null.
 */
using FTM.Reports;
using static TaldaTor.Shared.MediaChecker;
using FTM.Reports.Utils;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;

namespace FTM.Workspace.Publish.Reports.MediaErrors
{
    public class MediaErrorItem : ReportDataItemGeneric<MediaErrorsContext>
    {
        /// <summary>
        /// This is the group key: rows that share it share a table and a header.
        /// </summary>
        private string _header;

        public override string TableId => _header;

        public override string DataTemplateKey =>
            "MediaErrorItem";

        public string Caption { get; internal set; }

        public string FileLocation { get; internal set; }

        /// <summary>
        /// This is null when there is no image info, as for file-level entries and the empty
        /// report.
        /// </summary>
        public System.Windows.Media.ImageSource Image => ImageInfo?.Image;

        internal GenericImageInfo ImageInfo { get; set; }

        internal MediaErrorItem(string header, int idx, MediaErrorsContext ctx) : base (idx, ctx)
        {
            _header = header;
        }

        private MediaErrorItem(int idx, MediaErrorsContext ctx) : base(idx, ctx)
        {
        }

        // no data report
        public static ReportDataItem CreateItemWithoutData(int idx, MediaErrorsContext ctx)
        {
            return new MediaErrorItem(idx, ctx);
        }
    }

    internal class MediaErrorItemPrototype : IComparable<MediaErrorItemPrototype>
    {
        IMedia _media;
        ImprobableMedia _error;
        string _caption;
        string _fileName;
        string _errorStr;
        string _sortStr;

        /// <summary>
        /// This equals the header string given to the built item, so sorting on the key that starts
        /// with it keeps a problem's entries together.
        /// </summary>
        internal string HeaderString => _errorStr;

        internal MediaErrorItemPrototype(IMedia media, ImprobableMedia error)
        {
            _media = media;
            _caption = _media.ToString();
            
            _error = error;
            _errorStr = error.ToString();

            // The problem comes first so that sorting groups by problem; e.g.
            // FileInMediaFolderUnused with caption a.jpg gives "FileInMediaFolderUnused:a.jpg".
            _sortStr = _errorStr + ":" + _caption;
        }

        /// <summary>
        /// This constructor is for findings without a media object: caption and file location are
        /// given directly, and no image is produced.
        /// </summary>
        internal MediaErrorItemPrototype(string caption, string fileName, string errorStr)
        {
            _caption = caption;
            _fileName = fileName;
            _errorStr = errorStr;

            _sortStr = _errorStr + ":" + _caption;
        }

        public int CompareTo(MediaErrorItemPrototype other)
        {
            // The comparison is culture-sensitive, and a null other sorts before this instance,
            // because string.CompareTo(null) returns a positive value.
            return _sortStr.CompareTo(other?._sortStr);
        }

        protected internal ReportDataItem CreateItem(int idx, MediaErrorsContext ctx)
        {
            // FileLocation prefers the media's file name and falls back to the stored string. The
            // image comes from the media thumbnail, keyed by the media ID, and exists only for
            // media-based prototypes.
            var itm = new MediaErrorItem(_errorStr, idx, ctx)
            {
                Caption = _caption,
                FileLocation = _media?.Filename ?? _fileName,
                ImageInfo = _media != null ? ctx.GetImageInfo(_media.Thumbnail, _media.ID.ToString())  : null
            };
            return itm;
        }

        private System.Drawing.Image CreateMediaImage(IMedia media)
        {
            if (media == null) return null;
            System.Drawing.Image image = null;
            if (System.IO.File.Exists(media.Filename))
            {
                try
                {
                    if (FTM.Shared.ImageUtils.IsTap(media.Filename))
                    {
                        image = new System.Drawing.Bitmap(FTM.Shared.Controls.ImageProcessing.ImageUtils.GetImageFromTap(media.Filename));
                    }
                    else
                    {
                        using (var fs = new System.IO.FileStream(media.Filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                        {
                            var src = System.Drawing.Image.FromStream(fs);

                            // Adjusting orientation
                            if (FTM.Shared.Controls.ImageProcessing.ImageUtils.TryGetOrientationTag(src, out System.Drawing.RotateFlipType flip)
                                    && flip != System.Drawing.RotateFlipType.RotateNoneFlipNone)
                            {

                                src.RotateFlip(flip);
                            }
                            image = new System.Drawing.Bitmap(src);
                            src.Dispose();
                        }
                    }
                }
                catch (Exception)
                {
                    image = new System.Drawing.Bitmap(FTM.Shared.Controls.ImageProcessing.ImageUtils.GetMediaImage(media));
                }
                finally
                {
                    System.GC.Collect();
                }
            }
            else
            {
                image = media.Thumbnail != null ? new System.Drawing.Bitmap(media.Thumbnail) : FTM.Shared.GlobalResources.media_missing;
            }
            return image;
        }
    }
}
