/*
 * Connects the descendants report to its options. It creates a DescendantsReport over the data
 * service, and when options are applied it copies the descendant-specific settings into the
 * report's context after the common genealogy setup.
 */
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports.Descendants;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
    class DescendantReportWrapper : GenealogyReportWPFWrapper<DescendantsReport, DescendantReportOptions> 
    {
        protected override DescendantsReport CreateReport(IDataService ds)
        {
            return new DescendantsReport(ds);
        }

        protected override void SetupReportWithGenealogyOptions(DescendantReportOptions options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithGenealogyOptions(options, dcw);
            DescendantsContext ctx = Report.Context;
            ctx.NumberingSystem = options.NumberingSystem;
            ctx.AncestorGenerationType = options.AncestorGenerationType;
            // Runs last, so the data-change check sees the numbering system and ancestor
            // generation type that were just set above.
            ctx.CheckDataChanges(dcw);
        }
    }
}
