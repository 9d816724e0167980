/*
 * Backs the surname report view. At construction it loads the preferred SurnameReportOptions
 * through the data service and installs a SurnameReportWrapper as the report object. It then
 * exposes the two option setters the view calls from its check boxes. GetAllIndividuals is
 * overridden to fetch people through a reports-specific person manager.
 */
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.Data;

namespace FTM.UI.PublishModule.Views
{
    public sealed class SurnameReportViewPresenter : SelectedIndividualsReportViewPresenter<SurnameReportOptions>
    {
        public SurnameReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // The cast requires the utility to return a SurnameReportOptions for
            // ChartReportType.Surname.
            this.ReportOptions = (SurnameReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.Surname, dbManager);
            this.SetReportObject(new SurnameReportWrapper());
        }

        public void SortBySurnameCountChanged(bool isChecked)
        {
            this.ReportOptions.SortBySurnameCount = isChecked;
        }

        public void CountOnlyIncludedIndividualsChanged(bool isChecked)
        {
            this.ReportOptions.CountOnlyIncludedIndividuals = isChecked;
        }

        protected override IList<IPerson> GetAllIndividuals()
        {
            IList<IPerson> allPersons = new List<IPerson>();
            // If the People manager does not implement IFtmPersonManagerForReports, the empty list
            // created above is returned.
            var ftmManager = this._dbManager.People as IFtmPersonManagerForReports;
            if (ftmManager != null)
            {
                allPersons = ftmManager.GetAllPersonsForSurmaneReport();
            }

            return allPersons;
        }
    }
}
