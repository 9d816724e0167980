/*
 * Presenter for the list-of-individuals report. The constructor loads the stored preferred options
 * for the ListOfIndividuals report type and attaches a ListOfIndividsReportWrapper. The view then
 * calls the internal setters to copy its control values into ReportOptions. GetAllIndividuals
 * supplies the people the report draws from, using the data service's people manager.
 */
using System.Collections.Generic;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using System.Windows.Forms;
using FTM.Data;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views;
using FTM.UI.PublishModule.Utilities;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.ReportViewers
{
    public sealed class IndexOfIndividualsReportViewPresenter : SelectedIndividualsReportViewPresenter<IndexOfIndividualsReportOptions>
    {
        public IndexOfIndividualsReportViewPresenter(IDataService dbManager) : base(dbManager)
        {
            // The `as` cast yields null when the stored options are not
            // IndexOfIndividualsReportOptions, which is why every setter below checks
            // ReportOptions for null.
            this.ReportOptions = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.ListOfIndividuals, dbManager) as IndexOfIndividualsReportOptions;

            this.SetReportObject(new ListOfIndividsReportWrapper());
        }

        /// <summary>
        /// These setters only change the options; the view decides whether to regenerate the report
        /// afterwards.
        /// </summary>
        internal void SetIndexListType(IndexListType listType)
        {
            if (ReportOptions != null)
                ReportOptions.ListType = listType;
        }

        internal void SetLivingOnly(bool livingOnly)
        {
            if (ReportOptions != null)
                ReportOptions.LivingOnly = livingOnly;
        }

        internal void SortByDate(bool sortByDate)
        {
            if (ReportOptions != null)
                ReportOptions.SortByDate = sortByDate;
        }

        internal void SortByOrder(ListSortOrder sortByOrder)
        {
            if (ReportOptions != null)
                ReportOptions.SortByOrder = sortByOrder;
        }
        /// <summary>
        /// The empty list is returned when People does not implement IFtmPersonManagerForReports.
        /// </summary>
        protected override IList<IPerson> GetAllIndividuals()
        {
            IList<IPerson> individuals = new List<IPerson>();
            IFtmPersonManagerForReports personMgr = _dbManager.People as IFtmPersonManagerForReports;
            if (personMgr != null)
            {
                individuals = personMgr.GetAllPersonsForListOfIndividualsReport();
            }

            return individuals;
        }
    }
}
