namespace FTM.UI.PublishModule.Views
{
    using System.Collections.Generic;

    using FTM.Data;
    using FTM.UI.PublishModule.Models.ReportOptions;
    using FTM.UI.PublishModule.Models.Reports;
    using FTM.UI.PublishModule.Reports;
    using Microsoft.Practices.CompositeUI.EventBroker;

    using TaldaTor.Shared.Interfaces;

    /// <summary>
    /// Presenter for Surname Report
    /// </summary>
    public sealed class SurnameReportViewPresenter : SelectedIndividualsReportViewPresenter
    {
        #region Constructors and Destructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="dbManager">database manage object</param>
        public SurnameReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // Options come from the preferred settings for the surname report type, so a saved
            // preference set is restored before the report document is built from it.
            this._reportOptions = FTM.UI.PublishModule.Utilities.ReportUtils.RetrievePreferredOptionsForReportType(FTM.Charting.Shared.Models.ChartReportType.SurnameReport, dbManager);
            this._reportDoc = new FTM.UI.PublishModule.Models.Reports.BaseReportDocument(this._reportOptions, dbManager);

            // The report is created here as well as in InitReport, so _report is never null before
            // InitReport has run.
            this._report = new SurnameReport();
        }

        /// <summary>
        /// Create the report specified by the _reportType
        /// </summary>
        public override void InitReport()
        {
            this._report = new SurnameReport();
        }
        #endregion Constructors and Destructors

        #region Methods
        /// <summary>
        /// Setup Surname Report options and generate stats
        /// </summary>
        public override void SetupReportSpecificSettings()
        {
            // all base reports need to be setup first.
            base.SetupReportSpecificSettings();

            // The options object is cast to both SurnameReportOptions and
            // SelectedIndividualReportOptions, so it must derive from both; stats are rebuilt on
            // every setup, so toggling sort or count settings takes effect on the next generate.
            var surnameStats = new SurnameStats(this.DataManager, ((SurnameReportOptions)this._reportOptions).SortBySurnameCount, ((SurnameReportOptions)this._reportOptions).CountOnlyIncludedIndividuals, ((SelectedIndividualReportOptions)this._reportOptions).PersonList);
            surnameStats.GenerateData();

            var surnameReport = (SurnameReport)this._report;

            // The data source must be assigned after GenerateData, or the report binds to empty
            // stats.
            surnameReport.ReportDataSource = surnameStats.DataSource;
            surnameReport.ShowDivider = ((SurnameReportOptions)this._reportOptions).ShowDivider;
        }

        /// <summary>
        /// Setter for SortBySurnameCountChanged
        /// </summary>
        /// <param name="isChecked">switch is on or off</param>
        public void SortBySurnameCountChanged(bool isChecked)
        {
            ((SurnameReportOptions)this._reportOptions).SortBySurnameCount = isChecked;
        }

        /// <summary>
        /// Setter for CountOnyIncludedIndividualsChanged
        /// </summary>
        /// <param name="isChecked">switch is on or off</param>
        public void CountOnlyIncludedIndividualsChanged(bool isChecked)
        {
            ((SurnameReportOptions)this._reportOptions).CountOnlyIncludedIndividuals = isChecked;
        }

        protected override IList<IPerson> GetAllIndividuals()
        {
            // Starts as an empty list so a person manager without the report interface yields no
            // individuals rather than null.
            IList<IPerson> AllIndividuals = new List<IPerson>();
            // The surnames report retrieves its individuals through the report specific person manager.
            if (_dbManager.People is IFtmPersonManagerForReports)
            {
                // Only a person manager that implements IFtmPersonManagerForReports supplies
                // surname report individuals; any other manager gives an empty report.
                AllIndividuals = (_dbManager.People as IFtmPersonManagerForReports).GetAllPersonsForSurmaneReport();
            }


            return AllIndividuals;
        }
        #endregion Methods
    }
}
