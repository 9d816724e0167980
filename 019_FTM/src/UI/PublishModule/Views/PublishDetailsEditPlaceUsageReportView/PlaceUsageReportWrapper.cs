/*
 * Creates a place usage report and copies the place options onto its context. The base setup runs
 * first and handles the selected individuals. After it, the facts, indirect places, reverse order
 * and selected place values are copied. Finally the change watcher is passed to the context, once
 * every option is set.
 */
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports.PlaceUsage;
using FTM.UI.PublishModule.Models.ReportOptions;
using DevExpress.XtraReports.UI;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditPlaceUsageReportView
{
    /// <summary>
    /// PlaceUsage report generator
    /// </summary>   
    internal class PlaceUsageReportWrapper : SelectedIndividualReportWrapper<PlaceUsageReport, PlaceUsageReportOptions>
    {
        protected override PlaceUsageReport CreateReport(IDataService ds)
        {
            return new PlaceUsageReport(ds);
        }

        protected override void SetupReportWithOptions(PlaceUsageReportOptions options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithOptions(options, dcw);

            PlaceUsageContext ctx = Report.Context;
            ctx.ShowFacts = options.ShowFacts;
            ctx.ShowPlacesIndirect = options.ShowPlacesIndirect;
            ctx.IsReversePlaceOrder = options.IsReversePlaceOrder;
            ctx.SelectedPlace = options.SelectedPlace;

            // This call comes last, so the context already holds the new option values when it
            // runs.
            ctx.CheckDataChanges(dcw);
        }
    }
}
