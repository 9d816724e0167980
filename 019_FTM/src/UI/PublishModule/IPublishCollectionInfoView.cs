/*
 * Contract for a panel showing details of the selected chart or report type or of a saved
 * publication; it can be cleared and focused, and it follows preference changes.
 */
using FTM.UI.Common;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.PublishModule.Models;

namespace FTM.UI.PublishModule
{
    public interface IPublishCollectionInfoView
    {
        void Chart_ReportSelected(ChartReportTypesList selected_Chart_Report_Type);
        void PreferencesChanged(SettingsChanged info);
        void ReceiveFocus();
        void SavedPublicationSelected(IPublication _savedPublication);
        void ClearPanel();
    }
}
