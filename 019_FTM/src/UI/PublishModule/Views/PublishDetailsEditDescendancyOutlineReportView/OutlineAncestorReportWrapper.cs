/*
 * Creates the WPF outline ancestor report and copies every outline setting from the options into
 * the report's context, then checks for data changes.
 */
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports.OutlineAncestor;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView
{
	internal class OutlineAncestorReportWrapper :
		BaseReportWPFWrapper<OutlineAncestorReport, OutlineAncestorReportOptions>
	{
		protected override OutlineAncestorReport CreateReport(IDataService ds)
		{
			return new OutlineAncestorReport(ds);
		}

		protected override void SetupReportWithOptions(OutlineAncestorReportOptions options, IReportDataChangeWatcher dcw)
		{
			// Base setup runs first. The outline settings are copied afterwards so they are in
			// place before the change check.
			base.SetupReportWithOptions(options, dcw);

			OutlineAncestorContext reportContext = Report.Context;

			// Report options
			reportContext.StartingGenerationNumber = options.StartingGenerationNumber;
			reportContext.IncludeGenNumber = options.IncludeGenNumber;
			reportContext.NumberOfCharactersPerIndent = options.NumberOfCharactersPerIndent;
			reportContext.IndentCharacter = options.IndentCharacter;
			reportContext.NumGenerations = options.NumGenerations;
			reportContext.NumberOfBlanksLinesBetweenIndividuals = options.NumberOfBlanksLinesBetweenIndividuals;
			reportContext.IncludeBirthDeathInfo = options.IncludeBirthDeathInfo;
			reportContext.IncludeSpouses = options.IncludeSpouses;
			reportContext.AncestorID = options.AncestorID;
			reportContext.IncludeChildren = options.IncludeChildren;

			// Called last so the check sees the fully configured context.
			reportContext.CheckDataChanges(dcw);
		}
	}
}
