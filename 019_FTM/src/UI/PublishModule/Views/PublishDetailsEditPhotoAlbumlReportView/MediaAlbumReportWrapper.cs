/*
 * Creates a media album report and copies the photo album options onto its context.
 * SetupReportWithOptions runs the base setup first and then copies each option field onto
 * Report.Context. It then hands the change watcher to the context last, after every value is in
 * place.
 */
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports.MediaAlbum;
using FTM.UI.PublishModule.Models.ReportOptions;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditPhotoAlbumlReportView
{
    /// <summary>
    /// MediaAlbum report generator
    /// </summary>   
    internal class MediaAlbumReportWrapper : BaseReportWPFWrapper<MediaAlbumReport, PhotoAlbumReportOptions>
    {
        protected override MediaAlbumReport CreateReport(IDataService ds)
        {
            return new MediaAlbumReport(ds);
        }

        protected override void SetupReportWithOptions(PhotoAlbumReportOptions options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithOptions(options, dcw);

            MediaAlbumContext ctx = Report.Context;
            ctx.ReportType = options.ReportType;
            // The option's relationship id is cast to RelationshipID because the context uses that
            // type.
            ctx.SelectedRelationshipId = (RelationshipID)options.SelectedRelationshipId;
            ctx.PhotosPerRow = options.PhotosPerRow;
            ctx.UsePersonPhotos = options.UsePersonPhotos;
            ctx.IncludePrivateMedia = options.IncludePrivateMedia;
            ctx.IncludeMediaDate = options.IncludeMediaDate;
            ctx.IncludeMediaDescription = options.IncludeMediaDescription;

            // This call runs after all the option fields have been copied onto the context.
            ctx.CheckDataChanges(dcw);
        }
    }
}
