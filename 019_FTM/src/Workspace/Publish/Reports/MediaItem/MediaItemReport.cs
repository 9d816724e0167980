/*
 * Wires up the single-media report: it loads the MediaItem XAML resources, creates a
 * MediaItemContext over the data service, and builds the MediaItemSource from that same context,
 * so the source and the report read the same settings.
 */
using FTM.Reports;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.MediaItem
{
    public class MediaItemReport : BaseReport<MediaItemContext, MediaItemSource>
    {
        #region Constructor
        /// <summary>
        /// Do not call directly, use ReportFamily.CreateReport instead
        /// </summary>
        internal MediaItemReport(IDataService ds) : base(ds) { }
        #endregion

        #region Override
        protected override FTM.BaseWPF.XAMLResource LoadResources()
        {
            return new FTM.BaseWPF.XAMLResource(this.UriStringForReportResources("MediaItem"));
        }
        protected override MediaItemContext CreateContext()
        {
            return new MediaItemContext(this.DataService);
        }
        protected override MediaItemSource CreateSource()
        {
            return new MediaItemSource(this.Context);
        }
        #endregion
    }
}
