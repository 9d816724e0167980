namespace FTM.UI.PublishModule.Views
{
    using FTM.Charting.Shared.Models;

    using TaldaTor.Shared.Interfaces;

    using FTM.UI.PublishModule.Models.ReportOptions;
    using FTM.UI.PublishModule.Models.Reports;
    using FTM.UI.PublishModule.Reports;
    using FTM.UI.PublishModule.Utilities;

    /// <summary>
    /// View presenter for the source usage report view
    /// </summary>
    public sealed class SourceUsageReportViewPresenter : SelectedIndividualsReportViewPresenter
    {
        /// <summary>
        /// Creates a new instance of the <see cref="SourceUsageReportViewPresenter"/> class.
        /// </summary>
        /// <param name="dbManager">Database service</param>
        public SourceUsageReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // Options are loaded from the stored preferences for source usage, keyed by report
            // type like the documented facts presenter.
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.SourceUsage, dbManager);
            // The document shares this options instance, so the Show toggles below reach it
            // directly.
            _reportDoc = new SourceUsageReportDocument(_reportOptions, _dbManager);
            _report = new SourceUsageReport();
        }

        #region Methods

        /// <summary>
        /// (Re)create the report.
        /// </summary>
        public override void InitReport()
        {
            // A fresh report drops any settings applied to the old one, so
            // SetupReportSpecificSettings has to run again afterwards to copy the options back.
            _report = new SourceUsageReport();
        }

        /// <summary>
        /// Toggles if Fact use should be shown.
        /// </summary>
        /// <param name="isChecked">if set to <c>true</c> show fact usage.</param>
        public void ShowFactsChanged(bool isChecked)
        {
            ((SourceUsageReportOptions)_reportOptions).ShowFacts = isChecked;
        }

        /// <summary>
        /// Toggles if Note use should be shown.
        /// </summary>
        /// <param name="isChecked">if set to <c>true</c> show note usage.</param>
        public void ShowNotesChanged(bool isChecked)
        {
            ((SourceUsageReportOptions)_reportOptions).ShowNotes = isChecked;
        }

        /// <summary>
        /// Toggles if Citation use should be shown.
        /// </summary>
        /// <param name="isChecked">if set to <c>true</c> show citation usage.</param>
        public void ShowCitationsChanged(bool isChecked)
        {
            ((SourceUsageReportOptions)_reportOptions).ShowCitations = isChecked;
        }

        /// <summary>
        /// Setup the report associated with this presenter
        /// </summary>
        public override void SetupReportSpecificSettings()
        {
            // The cast throws if the report is not a SourceUsageReport, so this presenter expects
            // InitReport and the constructor to be the only places that set it.
            var report = (SourceUsageReport)_report;
            SourceUsageReportOptions options = (SourceUsageReportOptions)_reportOptions;

            // ShowFacts is not copied here; of the toggles only notes and citations, plus the
            // divider, go onto the report itself.
            report.ShowDivider = options.ShowDivider;
            report.ShowNotes = options.ShowNotes;
            report.ShowCitations = options.ShowCitations;

            // The base setup runs after the report-specific values are set.
            base.SetupReportSpecificSettings();
        }

        #endregion Methods
    }
}
