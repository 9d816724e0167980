
/*
 * Wraps DataErrorsReport. CreateReport builds the report from the data service.
 * SetupReportWithOptions applies the base settings and then copies the three data-errors filters
 * into the report's context.
 */
using FTM.Charting.Shared.Models;
using FTM.Workspace.Publish.Reports.DataErrors;
using FTM.UI.PublishModule.Models.ReportOptions;

using DevExpress.XtraReports.UI;

namespace FTM.UI.PublishModule.Views
{
    class DataErrorsReportWrapper : ReportsWPF.SelectedIndividualReportWrapper<DataErrorsReport, DataErrorsReportOptions>
    {
        protected override DataErrorsReport CreateReport(TaldaTor.Shared.Interfaces.IDataService ds)
        {
            return new DataErrorsReport(ds);
        }

        protected override void SetupReportWithOptions(DataErrorsReportOptions options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithOptions(options, dcw);

            DataErrorsContext ctxt = Report.Context;
            ctxt.PreferredFactsOnly = options.PreferredFactsOnly;
            ctxt.IncludeIndividualsWithoutErrors = options.IncludeIndividualsWithoutErrors;
            ctxt.ErrorsToInclude = options.ErrorsToInclude;

            // Runs after all three settings are copied, so the data-change check works on the
            // context's current values.
            ctxt.CheckDataChanges(dcw);
        }
    }
}
