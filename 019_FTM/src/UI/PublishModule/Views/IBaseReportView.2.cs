/*
 * Report view contract: generate the report, react to a chosen person and to changed settings, and
 * refresh the UI from report options.
 */
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.PublishModule.Models.ReportOptions;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
    public interface IBaseReportView
    {
        void GenerateReport();
        void PersonSelected(IPerson person);
        void PreferencesChanged(SettingsChanged settings);
        void UpdateUI(BaseReportOptions reportOptions);
    }
}
