/*
 * Presenter for the list-of-individuals report. The constructor loads the preferred options for
 * the ListOfIndividuals report type, then builds the report document and data provider from that
 * one options object. The internal setters write list type, living-only and sort choices into the
 * options, but only when they are IndexOfIndividualsReportOptions. SetupReportSpecificSettings
 * then hands the selected people to the provider, generates the rows and binds them to the report.
 * GetAllIndividuals supplies the full person list through a report-specific person manager.
 */
using System.Collections.Generic;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Shared;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
using DevExpress.XtraReports.UI;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.Charting.Shared.Interfaces;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Presenters
{
    /// <summary>
    /// List of Individuals Report
    /// </summary>
    public sealed class IndexOfIndividualsReportViewPresenter : SelectedIndividualsReportViewPresenter
    {
        /// <summary>
        /// Created once in the constructor, so InitReport, which replaces only the report, keeps
        /// the same provider.
        /// </summary>
        private readonly IndexOfIndividualsDataProvider _dataProvider;

        public IndexOfIndividualsReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // The options come from ReportUtils for this report type. The setters below change
            // nothing unless this object is an IndexOfIndividualsReportOptions.
            this._reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.ListOfIndividuals, dbManager);
            this._reportDoc = new BaseReportDocument(this._reportOptions, dbManager);
            this._report = new IndexOfIndividualsReport();

            this._dataProvider = new IndexOfIndividualsDataProvider(this._reportOptions, dbManager);
        }

        public override void InitReport()
        {
            // Only the report object is rebuilt here. The options, document and provider keep
            // their state across calls.
            this._report = new IndexOfIndividualsReport();
        }

        public override void SetupReportSpecificSettings()
        {
            // The base setup runs first, and the person list is read from the options afterwards.
            base.SetupReportSpecificSettings();

            // A direct cast, so options that are not SelectedIndividualReportOptions throw
            // InvalidCastException here.
            this._dataProvider.SelectedPeople =
                ((SelectedIndividualReportOptions) this._reportOptions).PersonList;
            this._dataProvider.GenerateData();
            // The data source is bound only after GenerateData, so the report receives the rows
            // just produced.
            _report.DataSource = this._dataProvider.DataSource;
        }

        internal void SetIndexListType(IndexOfIndividualsReportOptions.IndexListType listType)
        {
            // If the options are another type, the as-cast yields null and the setter does
            // nothing. The three setters below follow the same pattern.
            var ro = this._reportOptions as IndexOfIndividualsReportOptions;
            if (ro != null)
            {
                ro.ListType = listType;
            }
        }

        internal void SetLivingOnly(bool livingOnly)
        {
            var ro = this._reportOptions as IndexOfIndividualsReportOptions;
            if (ro != null)
            {
                ro.LivingOnly = livingOnly;
            }
        }

        internal void SortByDate(bool sortByDate)
        {
            var ro = this._reportOptions as IndexOfIndividualsReportOptions;
            if (ro != null)
            {
                ro.SortByDate = sortByDate;
            }
        }

        internal void SortByOrder(IndexOfIndividualsReportOptions.ListSortOrder sortByOrder)
        {
            var ro = this._reportOptions as IndexOfIndividualsReportOptions;
            if (ro != null)
            {
                ro.SortByOrder = sortByOrder;
            }
        }

        protected override IList<IPerson> GetAllIndividuals()
        {
            IList<IPerson> people =
                        new List<IPerson>();

            // If People does not implement the report manager interface, an empty list is returned
            // rather than null.
            IFtmPersonManagerForReports dataManager = _dbManager.People as IFtmPersonManagerForReports;
            if (dataManager != null)
                people = dataManager.GetAllPersonsForListOfIndividualsReport();
            return people;
        }
    }
    
}
