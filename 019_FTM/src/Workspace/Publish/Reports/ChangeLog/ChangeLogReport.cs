/*
 * Connects the change-log report to the report framework. The wrapper passes its data and
 * message-box services to DoInitReport and returns a ChangeLogReport from CreateReportInternal.
 * The report supplies its XAML resources under the "ChangeLog" name, a ChangeLogContext over the
 * data service, and a ChangeLogSource over the report's current context.
 */
using FTM.BaseWPF;
using FTM.Shared;
using FTM.UI.PublishModule.ReportsWPF;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.ChangeLog {
    public class ChangeLogReportWrapper : ReportWrapper {
        public ChangeLogReport Report { get { return (ChangeLogReport) _report; } }

        public ChangeLogReportWrapper(IDataService data, FTM.UI.Common.Services.IFTMMessageBoxService mboxs) {
            DoInitReport(data, mboxs);
        }

        protected override FTM.Reports.Report CreateReportInternal(IDataService ds) {
            return new ChangeLogReport(ds);
        }
    }

    public class ChangeLogReport : BaseReport<ChangeLogContext, ChangeLogSource> {
        internal ChangeLogReport(IDataService ds) : base(ds) {
        }

        protected override XAMLResource LoadResources() {
            return new XAMLResource(this.UriStringForReportResources("ChangeLog"));
        }

        protected override ChangeLogContext CreateContext() {
            return new ChangeLogContext(DataService);
        }

        protected override ChangeLogSource CreateSource() {
            return new ChangeLogSource(Context);
        }
    }
}
