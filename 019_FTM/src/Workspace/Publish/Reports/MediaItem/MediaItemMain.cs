/*
 * Defines the items of the single-media report: one main item with the media's details and image,
 * and link items that each wrap a MediaDataItem. Both derive from MediaItemBase, whose internal
 * constructor limits derivation to this assembly.
 */
using FTM.Reports.Utils;
using System.Windows.Media;

namespace FTM.Workspace.Publish.Reports.MediaItem
{
    public abstract class MediaItemBase : FTM.Reports.ReportDataItemGeneric<MediaItemContext>
    {
        internal MediaItemBase(int idx, MediaItemContext ctx) : base(idx, ctx) { }
    }

    public class MediaItemMain : MediaItemBase
	{
		public override string DataTemplateKey => "MediaItemMain";

        /// <summary>
        /// Null when ImageInfo is not set, for example when no media was found.
        /// </summary>
        public ImageSource Image => ImageInfo?.Image;
        internal GenericImageInfo ImageInfo { get; set; }
        public string Caption { get; internal set; }
        public string Date { get; internal set; }
        public string Categories { get; internal set; }
        public string Description { get; internal set; }
        public ReportInlinesProcessor Notes { get; } = new ReportInlinesProcessor();
        public bool IsMissingMedia { get; internal set; }

        internal MediaItemMain(int idx, MediaItemContext ctx) : base(idx, ctx) { }
    }

    public class MediaItemLink : MediaItemBase
    {
        internal const string HEADER = "Links";
        public override string TableId => HEADER;

        /// <summary>
        /// Styled link data gets its own template so its formatted text can be shown; plain data
        /// uses the simple link template.
        /// </summary>
        public override string DataTemplateKey => Data is UI.PublishModule.ReportsWPF.Common.MediaDataItemStyled ?
            "StyledLinkItemTemplate" : "LinkItemTemplate";

        public UI.PublishModule.ReportsWPF.Common.MediaDataItem Data { get; }
        internal MediaItemLink(UI.PublishModule.ReportsWPF.Common.MediaDataItem data, int idx, MediaItemContext ctx) : base(idx, ctx)
        {
            Data = data;
        }
    }
}
