using FTM.UI.PublishModule.Models.ReportOptions;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditPlaceUsageReportView
{
    /// <summary>
    /// Presenter for report view
    /// </summary>
    public sealed class PlaceUsageReportViewPresenter : SelectedIndividualsReportViewPresenter<PlaceUsageReportOptions>
    {
        public PlaceUsageReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // Starts from the preferred options for the place usage type.
            ReportOptions = (PlaceUsageReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.PlaceReportA, dbManager);
            SetReportObject(new PlaceUsageReportWrapper());
        }

        /// <summary>
        /// Change whether or not to show facts
        /// </summary>
        /// <param name="isChecked"></param>
        public void ShowFactsChanged(bool isChecked)
        {
            // Only the facts and order flags are set here. PlaceUsageReportWrapper also copies
            // ShowPlacesIndirect and SelectedPlace from the options.
            ReportOptions.ShowFacts = isChecked;
        }

        /// <summary>
        /// Set whether to show the place 
        /// hierarchy in reverse order
        /// </summary>
        /// <param name="isReversePlaceOrder"></param>
        public void SetReversePlaceOrder(bool isReversePlaceOrder)
        {
            ReportOptions.IsReversePlaceOrder = isReversePlaceOrder;
        }

    }
}
