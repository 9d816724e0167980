/*
 * Drives the place-usage report. The constructor loads the stored preferred options for this
 * report type and builds the place-usage document and report around them. Before rendering,
 * SetupReportSpecificSettings gives the document the full place list and then runs the base setup.
 * ShowFactsChanged writes the checkbox state into the shared options.
 */
using TaldaTor.Shared.Interfaces;

using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.Shared;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditPlaceUsageReportView
{
    public sealed class PlaceUsageReportViewPresenter : SelectedIndividualsReportViewPresenter
    {
        public PlaceUsageReportViewPresenter(IDataService dbManager) : base(dbManager)
        {
			_reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(Charting.Shared.Models.ChartReportType.PlaceUsage, dbManager);
			_reportDoc = new PlaceUsageReportDocument(_reportOptions, _dbManager);
            _report = new PlaceUsageReport();
        }

        #region IPrintReportPresenter Members
        public override void InitReport()
        {
            // Only the report object is replaced; the options and document built in the
            // constructor carry over.
            _report = new PlaceUsageReport();
        }

        public override void SetupReportSpecificSettings()
        {
            (_reportDoc as PlaceUsageReportDocument).PlaceList = Utils.GetAllPlaces(_dbManager) as System.Collections.Generic.List<TaldaTor.Shared.Interfaces.IPlace>;
            // The place list is assigned before the base setup runs.
            base.SetupReportSpecificSettings();
        }
        #endregion

        /// <summary>
        /// Only the options change here; the report picks the value up the next time it is set up.
        /// </summary>
        public void ShowFactsChanged(bool isChecked)
        {
            (_reportOptions as PlaceUsageReportOptions).ShowFacts = isChecked;
        }
    }
}
