/*
 * Media usage report support. Each of the presenter's eleven checkbox handlers writes one boolean
 * into MediaUsageReportOptions. When the report is set up, the wrapper copies those booleans, plus
 * SelectedMediaList and IndividualsToInclude, onto the MediaUsageContext and then checks for data
 * changes. The presenter starts from the preferred media usage options for the data service and
 * registers the wrapper. Nothing here sets the media list or the individuals; they reach the
 * context only as already stored in the options.
 */
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.UI.PublishModule.Views.PublishDetailsEditMediaUsageReportView;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports.MediaUsage;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditMediaUsageReportView
{
    class MediaUsageReportWrapper : SelectedIndividualReportWrapper<MediaUsageReport, MediaUsageReportOptions>
    {
        protected override MediaUsageReport CreateReport(IDataService ds)
        {
            return new MediaUsageReport(ds);
        }

        /// <summary>
        /// Base setup runs first. The eleven flags and two selections are then copied one-to-one
        /// onto the context, and CheckDataChanges comes last so it sees them all.
        /// </summary>
        protected override void SetupReportWithOptions(MediaUsageReportOptions options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithOptions(options, dcw);
            MediaUsageContext context = Report.Context;
            context.IncludePrivateMedia = options.IncludePrivateMedia;
            context.ShowDate = options.ShowDate;
            context.ShowDescription = options.ShowDescription;
            context.ShowCategories = options.ShowCategories;
            context.ShowNotes = options.ShowNotes;
            context.ShowUnlinkedMedia = options.ShowUnlinkedMedia;
            context.ShowPersonMedia = options.ShowPersonMedia;
            context.ShowRelationshipMedia = options.ShowRelationshipMedia;
            context.ShowFactMedia = options.ShowFactMedia;
            context.ShowCitationMedia = options.ShowCitationMedia;
            context.ShowSourceMedia = options.ShowSourceMedia;
            context.SelectedMediaList = options.SelectedMediaList;
            context.IndividualsToInclude = options.IndividualsToInclude;
            context.CheckDataChanges(dcw);
        }
    }

    public sealed class MediaUsageReportViewPresenter : SelectedIndividualsReportViewPresenter<MediaUsageReportOptions>
    {
        #region Constructor
        public MediaUsageReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // The cast throws InvalidCastException if the returned preferred options are not
            // MediaUsageReportOptions.
            ReportOptions = (MediaUsageReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.MediaUsageChartType, dbManager as IDataService);
            SetReportObject(new MediaUsageReportWrapper());
        }
        #endregion

        /// <summary>
        /// Each handler below assigns one flag; the wrapper copies it onto the context at its next
        /// setup.
        /// </summary>
        public void HandleIncludePrivateMediaChanged(bool isChecked)
        {
            ReportOptions.IncludePrivateMedia = isChecked;
        }
        public void HandleShowDateChanged(bool isChecked)
        {
            ReportOptions.ShowDate = isChecked;
        }
        public void HandleShowDescriptionChanged(bool isChecked)
        {
            ReportOptions.ShowDescription = isChecked;
        }
        /// <summary>
        /// The handler name is singular but it writes ShowCategories, which the wrapper copies to
        /// context.ShowCategories.
        /// </summary>
        public void HandleShowCategoryChanged(bool isChecked)
        {
            ReportOptions.ShowCategories = isChecked;
        }
        public void HandleShowNotesChanged(bool isChecked)
        {
            ReportOptions.ShowNotes = isChecked;
        }
        public void HandleShowSourceMediaChanged(bool isChecked)
        {
            ReportOptions.ShowSourceMedia = isChecked;
        }
        public void HandleShowCitationMediaChanged(bool isChecked)
        {
            ReportOptions.ShowCitationMedia = isChecked;
        }
        public void HandleShowRelationshipMediaChanged(bool isChecked)
        {
            ReportOptions.ShowRelationshipMedia = isChecked;
        }
        public void HandleShowFactMediaChanged(bool isChecked)
        {
            ReportOptions.ShowFactMedia = isChecked;
        }
        public void HandleShowPersonMediaChanged(bool isChecked)
        {
            ReportOptions.ShowPersonMedia = isChecked;
        }
        public void HandleShowUnlinkedMediaChanged(bool isChecked)
        {
            ReportOptions.ShowUnlinkedMedia = isChecked;
        }
    }
}
