namespace FTM.UI.PublishModule.Views
{
    using FTM.Charting.Shared.Models;

    using TaldaTor.Shared.Interfaces;

    using FTM.UI.PublishModule.Models.Reports;
    using FTM.UI.PublishModule.Reports;
    using FTM.UI.PublishModule.Utilities;

    /// <summary>
    /// View presenter for the documented facts report view
    /// </summary>
    public sealed class DocumentedFactsReportViewPresenter : SelectedIndividualsReportViewPresenter
    {
        /// <summary>
        /// Creates a new instance of the <see cref="DocumentedFactsReportViewPresenter"/> class.
        /// </summary>
        /// <param name="dbManager">Database service</param>
        public DocumentedFactsReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // Options come from the stored preferences for this report type, so the presenter
            // starts with the settings last saved for documented facts rather than defaults.
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.DocumentedFacts, dbManager);
            // The document is built from the same options object the toggle methods below change,
            // so a later option change is seen by the document without rebuilding it.
            _reportDoc = new DocumentedFactsReportDocument(_reportOptions, _dbManager);
            // A report exists from construction, so the view can use it before InitReport is first
            // called.
            _report = new DocumentedFactsReport();
        }

        /// <summary>
        /// (Re)create the report.
        /// </summary>
        public override void InitReport()
        {
            // Only the report is replaced; the options and the document are kept, so toggled
            // settings survive a rebuild.
            _report = new DocumentedFactsReport();
        }

        /// <summary>
        /// Updates the option.
        /// </summary>
        /// <param name="isChecked">if set to <c>true</c> include citation notes.</param>
        public void IncludeCitationNotes(bool isChecked)
        {
            (_reportOptions as FTM.UI.PublishModule.Models.ReportOptions.DocumentedFactsReportOptions).IncludeCitationNotes = isChecked;
        }

        /// <summary>
        /// Updates the option.
        /// </summary>
        /// <param name="isChecked">if set to <c>true</c> include citation rating.</param>
        public void IncludeCitationRating(bool isChecked)
        {
            (_reportOptions as FTM.UI.PublishModule.Models.ReportOptions.DocumentedFactsReportOptions).IncludeCitationRating = isChecked;
        }

        /// <summary>
        /// Updates the option.
        /// </summary>
        /// <param name="isChecked">if set to <c>true</c> include preferred facts only.</param>
        public void PreferredFactsOnly(bool isChecked)
        {
            (_reportOptions as FTM.UI.PublishModule.Models.ReportOptions.DocumentedFactsReportOptions).PreferredFactsOnly = isChecked;
        }
    }
}
