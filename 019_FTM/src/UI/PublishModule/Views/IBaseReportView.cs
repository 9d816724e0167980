/*
 * Contract shared by report views, plus ReportGenerationType to choose complete or automatic
 * generation. A view generates its report, follows person selection and settings, refreshes its UI
 * from BaseReportOptions, and receives paginator progress.
 */
using System.Windows.Controls;
using FTM.UI.Common;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.PublishModule.Models.PersistableReports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
    public enum ReportGenerationType { Complete, Auto }

    
    public interface IBaseReportView {
        void GenerateReport(ReportGenerationType type);
        void PersonSelected(IPerson person);

        void PreferencesChanged(SettingsChanged settings);

        void UpdateUI(BaseReportOptions reportOptions);

        void OnPaginatorProgress(ReportWPFProgressInfo info);
    }
}
