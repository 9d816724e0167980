/*
 * Connects the outline descendant report to BaseReport. It loads the XAML resources named
 * "OutlineDescendant", creates an OutlineDescendantContext over the data service, and builds an
 * OutlineDescendantSource from that context and the data service.
 */
using FTM.BaseWPF;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Windows;

namespace FTM.Workspace.Publish.Reports.OutlineDescendant {
    public class OutlineDescendantReport : BaseReport<OutlineDescendantContext, OutlineDescendantSource> {

        internal OutlineDescendantReport(IDataService ds) : base(ds) {
        }

        protected override XAMLResource LoadResources() {
            return new XAMLResource(ReportExtensions.UriStringForReportResources(this, "OutlineDescendant"));
        }

        protected override OutlineDescendantContext CreateContext() {
            return new OutlineDescendantContext(DataService);
        }

        protected override OutlineDescendantSource CreateSource() {
            return new OutlineDescendantSource(Context, DataService);
        }

    }
}
