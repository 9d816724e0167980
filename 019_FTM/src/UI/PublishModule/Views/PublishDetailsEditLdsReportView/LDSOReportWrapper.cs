/*
 * Creates the WPF LDS ordinances report and copies its thumbnail, fact format and missing-only
 * options into the report's context before checking for data changes.
 */
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.Workspace.Publish.Reports.LDSO;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditLdsReportView
{
	internal class LDSOReportWrapper :
		ReportsWPF.SelectedIndividualReportWrapper<LDSOrdinancesReport, LdsReportOptions>
	{
		protected override LDSOrdinancesReport CreateReport(IDataService ds)
		{
			return new LDSOrdinancesReport(ds);
		}

		protected override void SetupReportWithOptions(LdsReportOptions options, IReportDataChangeWatcher dcw)
		{
			base.SetupReportWithOptions(options, dcw);

			// Base setup runs before the copies. The fact formats are the codes
			// LdsReportViewPresenter produces from combo indexes.
			LDSOrdinancesContext reportContext = Report.Context;

			// Report options
			reportContext.ShowThumbnails = options.ShowThumbnails;
			reportContext.FactFormatBMD = options.FactFormatBMD;
			reportContext.FactFormatLDS = options.FactFormatLDS;
			reportContext.IncludeMissingOnly = options.IncludeMissingOnly;

			// Called last so the check sees all copied options.
			reportContext.CheckDataChanges(dcw);
		}
	}
}
