/*
 * Backs the documented-facts report view. The constructor loads the stored preferred options for
 * the DocumentedFacts report type and attaches a SourceDocFactsReportWrapper. The three handlers
 * then write check-box states into those options. The handlers change only the options object, not
 * the report; the wrapper copies fields of the same names into the report context when it sets the
 * report up.
 */
using FTM.Workspace;

using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.Charting.Shared.Models;

using TaldaTor.Shared.Interfaces;

using FTM.Workspace.Publish.Reports.SourceDocFacts;

namespace FTM.UI.PublishModule.Views
{
    public sealed class DocumentedFactsReportViewPresenter : SelectedIndividualsReportViewPresenter<DocumentedFactsReportOptions>
    {
        #region constructor

        public DocumentedFactsReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // The explicit cast throws InvalidCastException if the options stored for
            // DocumentedFacts are not DocumentedFactsReportOptions.
            ReportOptions = (DocumentedFactsReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.DocumentedFacts, dbManager);
            SetReportObject(new SourceDocFactsReportWrapper());
        }
        #endregion constructor

        #region view event handlers

        public void IncludeCitationNotes(bool isChecked)
        {
            ReportOptions.IncludeCitationNotes = isChecked;
        }

        public void IncludeCitationRating(bool isChecked)
        {
            ReportOptions.IncludeCitationRating = isChecked;
        }

        public void PreferredFactsOnly(bool isChecked)
        {
            // The wrapper copies this value into the report context's PreferredFactsOnly.
            ReportOptions.PreferredFactsOnly = isChecked;
        }

        #endregion view event handlers
    }
}
