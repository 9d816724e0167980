/*
 * Backs the source-usage report view. The constructor loads the preferred options stored under
 * ChartReportType.SourceReportA and attaches a SourceUsageReportWrapper. The handlers record the
 * show-facts, show-notes and show-citations check boxes in those options, for the wrapper to copy
 * into the report context.
 */
using FTM.Workspace;

using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.Charting.Shared.Models;

using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
    public sealed class SourceUsageReportViewPresenter : SelectedIndividualsReportViewPresenter<SourceUsageReportOptions>
    {
        #region constructor

        public SourceUsageReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // The cast throws InvalidCastException if the stored options for this report type are
            // not SourceUsageReportOptions.
            ReportOptions = (SourceUsageReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.SourceReportA, dbManager);
            SetReportObject(new SourceUsageReportWrapper());
        }
        #endregion constructor

        #region view event handlers

        public void ShowFactsChanged(bool isChecked)
        {
            ReportOptions.ShowFacts = isChecked;
        }

        public void ShowNotesChanged(bool isChecked)
        {
            ReportOptions.ShowNotes = isChecked;
        }

        public void ShowCitationsChanged(bool isChecked)
        {
            ReportOptions.ShowCitations = isChecked;
        }

        #endregion view event handlers
    }
}
