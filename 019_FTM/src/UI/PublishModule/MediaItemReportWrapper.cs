/*
 * Builds a MediaItemReport over the data service and, after the base setup, copies the chosen
 * media, its ID, image size and link flag from the options into the report's context.
 */
using FTM.UI.PublishModule.Models.ReportOptions;
using TaldaTor.Shared.Interfaces;
using FTM.Workspace.Publish.Reports.MediaItem;
using FTM.UI.PublishModule.ReportsWPF;

namespace FTM.UI.PublishModule
{
    class MediaItemReportWrapper : BaseReportWPFWrapper<MediaItemReport, MediaItemReportOptions>
    {
        protected override MediaItemReport CreateReport(IDataService ds)
        {
            return new MediaItemReport(ds);
        }

        protected override void SetupReportWithOptions(MediaItemReportOptions options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithOptions(options, dcw);

            var context = Report.Context;

            context.SelectedMediaId = options.SelectedMediaId;
            context.SelectedMedia = options.SelectedMedia;
            // ImageSize holds a combo box index and is cast directly, so index 1 becomes
            // (ImageSizeScaling)1; the list order must match the enum values.
            context.ImageSize = (ImageSizeScaling)options.ImageSize;
            context.ShowLinks = options.ShowLinks;
            context.CheckDataChanges(dcw);
        }
    }
}
