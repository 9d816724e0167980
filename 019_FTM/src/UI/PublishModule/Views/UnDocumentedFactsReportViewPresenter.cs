/*
 * Presents the undocumented-facts report for selected individuals, starting from saved preferred
 * options and letting the view toggle preferred-facts-only.
 */
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
    public sealed class UnDocumentedFactsReportViewPresenter : SelectedIndividualsReportViewPresenter<UnDocumentedFactsReportOptions>
    {
        public UnDocumentedFactsReportViewPresenter(IDataService dbManager) : base(dbManager)
        {
            // Casting through object throws at runtime unless the saved options are
            // UnDocumentedFactsReportOptions.
            ReportOptions = (UnDocumentedFactsReportOptions)(object)Utilities.ReportUtils.RetrievePreferredOptionsForReportType(Charting.Shared.Models.ChartReportType.UnDocumentedEvents, dbManager);

            this.SetReportObject(new SourceUndocFactsReportWrapper());

        }

        public void PreferredFactsOnly(bool isChecked)
        {
            // Edits the constructor-loaded options in place.
            ReportOptions.PreferredFactsOnly = isChecked;
        }

    }
}
