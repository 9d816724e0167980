/*
 * Lets the user edit options for the media usage report over selected individuals. The constructor
 * loads the preferred options for this report type and builds the document and report from them.
 * Report-specific setup runs the base setup first, then copies the divider flag from the options
 * onto the report. The remaining handlers each turn one media category or detail on or off in
 * MediaUsageReportOptions and do nothing else.
 */
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Windows.Forms;
using TaldaTor.Shared.Common;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditMediaUsageReportView
{
    /// <summary>
    /// The MediaUsageReportViewPresenter
    /// </summary>
    public sealed class MediaUsageReportViewPresenter : SelectedIndividualsReportViewPresenter
    {
        #region Constructor/Destructor

        public MediaUsageReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(Charting.Shared.Models.ChartReportType.MediaUsageChartType, dbManager);

            // create the report
            _reportDoc = new MediaUsageReportDocument(_reportOptions, _dbManager);

            // create the report.
            _report = new MediaUsageReport();
        }
        #endregion Constructor/Destructor

        /// <summary>
        /// Only the report is replaced; the options and document are kept, so settings survive a
        /// new report.
        /// </summary>
        public override void InitReport()
        {
            _report = new MediaUsageReport();
        }

        /// <summary>
        /// The divider flag is copied after the base setup, so it is the last value set on the
        /// report. The flag is read through SelectedIndividualReportOptions. If `as` returns null
        /// there, the line throws NullReferenceException.
        /// </summary>
        public override void SetupReportSpecificSettings()
        {
            base.SetupReportSpecificSettings();
            ((MediaUsageReport)_report).ShowDivider = (_reportOptions as SelectedIndividualReportOptions).ShowDivider;
        }

        #region InterfaceHandlers

        /// <summary>
        /// Each handler stores the checkbox state unchanged, with no checks. An `as` cast that
        /// returns null makes the assignment throw NullReferenceException.
        /// </summary>
        public void HandleIncludePrivateMediaChanged(bool isChecked)
        {
            (_reportOptions as MediaUsageReportOptions).IncludePrivateMedia = isChecked;
        }

        public void HandleShowDateChanged(bool isChecked)
        {
            (_reportOptions as MediaUsageReportOptions).ShowDate = isChecked;
        }

        public void HandleShowDescriptionChanged(bool isChecked)
        {
            (_reportOptions as MediaUsageReportOptions).ShowDescription = isChecked;
        }

        public void HandleShowCategoryChanged(bool isChecked)
        {
            (_reportOptions as MediaUsageReportOptions).ShowCategories = isChecked;
        }

        public void HandleShowNotesChanged(bool isChecked)
        {
            (_reportOptions as MediaUsageReportOptions).ShowNotes = isChecked;
        }

        /// <summary>
        /// Source, citation, relationship, fact, person and unlinked media each have their own
        /// flag, so each category is chosen separately.
        /// </summary>
        public void HandleShowSourceMediaChanged(bool isChecked)
        {
            (_reportOptions as MediaUsageReportOptions).ShowSourceMedia = isChecked;
        }

        public void HandleShowCitationMediaChanged(bool isChecked)
        {
            (_reportOptions as MediaUsageReportOptions).ShowCitationMedia = isChecked;
        }

        public void HandleShowRelationshipMediaChanged(bool isChecked)
        {
            (_reportOptions as MediaUsageReportOptions).ShowRelationshipMedia = isChecked;
        }

        public void HandleShowFactMediaChanged(bool isChecked)
        {
            (_reportOptions as MediaUsageReportOptions).ShowFactMedia = isChecked;
        }

        public void HandleShowPersonMediaChanged(bool isChecked)
        {
            (_reportOptions as MediaUsageReportOptions).ShowPersonMedia = isChecked;
        }

        public void HandleShowUnlinkedMediaChanged(bool isChecked)
        {
            (_reportOptions as MediaUsageReportOptions).ShowUnlinkedMedia = isChecked;
        }
        #endregion
    }
}
