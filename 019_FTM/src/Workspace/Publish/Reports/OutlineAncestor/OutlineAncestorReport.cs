/*
 * Connects the outline ancestor report to BaseReport. It loads the report's XAML resources under
 * the "OutlineAncestor" name, creates a new OutlineAncestorContext over the data service, and
 * builds an OutlineAncestorSource from that context and the same data service.
 */
using FTM.BaseWPF;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Windows;

namespace FTM.Workspace.Publish.Reports.OutlineAncestor {
    public class OutlineAncestorReport : BaseReport<OutlineAncestorContext, OutlineAncestorSource> {

        internal OutlineAncestorReport(IDataService ds) : base(ds) {
        }

        protected override XAMLResource LoadResources() {
            return new XAMLResource(ReportExtensions.UriStringForReportResources(this, "OutlineAncestor"));
        }

        protected override OutlineAncestorContext CreateContext() {
            return new OutlineAncestorContext(DataService);
        }


        protected override OutlineAncestorSource CreateSource() {
            return new OutlineAncestorSource(Context, DataService);
        }

    }
}
