/*
 * Connects the parentage report to BaseReport. It loads the "Parentage" XAML resources and creates
 * a ParentageContext. It builds a ParentageSource from that context and the data service's People
 * manager, not from the data service itself.
 */
using FTM.BaseWPF;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Windows;

namespace FTM.Workspace.Publish.Reports.Parentage {
    public class ParentageReport : BaseReport<ParentageContext, ParentageSource> {

        internal ParentageReport(IDataService ds) : base(ds) {
        }

        protected override XAMLResource LoadResources() {
            return new XAMLResource(ReportExtensions.UriStringForReportResources(this, "Parentage"));
        }

        protected override ParentageContext CreateContext() {
            return new ParentageContext(DataService);
        }


        protected override ParentageSource CreateSource() {
            return new ParentageSource(Context, DataService.People);
        }

    }
}
