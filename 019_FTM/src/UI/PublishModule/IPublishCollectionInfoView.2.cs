/*
 * Info view contract: it reacts to a chosen chart or report type, a saved publication, settings
 * changes and focus, and can clear its panel.
 */
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.PublishModule.Models;
using TaldaTor.Shared.Interfaces;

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
