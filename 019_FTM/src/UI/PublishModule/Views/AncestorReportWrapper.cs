using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.Workspace.Publish.Reports;
using FTM.Workspace.Publish.Reports.Ancestors;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// The AncestorReportWrapper class is an adapter from the Ancestors
    /// report data generator, with additional reporting parameters, to a
    /// publish view manageable report object.
    /// </summary>
    internal class AncestorReportWrapper : GenealogyReportWPFWrapper<AncestorsReport, AncestorReportOptions>
    {
        /// <summary>
        /// Creates the underlying report.
        /// </summary>
        /// <param name="ds">The data service.</param>
        /// <returns>The report.</returns>
        protected override AncestorsReport CreateReport(IDataService ds)
        {
            return new AncestorsReport(ds);
        }

        /// <summary>
        /// Sets up the report with report options.
        /// </summary>
        /// <param name="options">The options.</param>
        /// <param name="dcw">The dcw.</param>
        protected override void SetupReportWithGenealogyOptions(AncestorReportOptions options, IReportDataChangeWatcher dcw)
        {
            // Base options are applied first. Only the ancestor-specific ExcludeChildren setting
            // is added on top here.
            base.SetupReportWithGenealogyOptions(options, dcw);

            AncestorsReportContext context = Report.Context;
            context.ExcludeChildren = options.ExcludeChildren;

            // This runs after ExcludeChildren is copied into the context, so the change check sees
            // the option the user currently has chosen.
            context.CheckDataChanges(dcw);
        }
    }
}
