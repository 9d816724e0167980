/*
 * Creates the WPF outline descendant report and copies the outline settings from the options into
 * the report's context, then checks for data changes.
 */
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports.OutlineDescendant;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView
{
	internal class OutlineDescendantReportWrapper :
		BaseReportWPFWrapper<OutlineDescendantReport, OutlineDescendantReportOptions>
	{
		#region Methods
		protected override OutlineDescendantReport CreateReport(IDataService ds)
		{
			return new OutlineDescendantReport(ds);
		}

		protected override void SetupReportWithOptions(OutlineDescendantReportOptions options, IReportDataChangeWatcher dcw)
		{
			// Base setup runs first, so these copies are applied on top of it and are in place
			// before the change check.
			base.SetupReportWithOptions(options, dcw);

			OutlineDescendantContext reportContext = Report.Context;

			reportContext.StartingGenerationNumber = options.StartingGenerationNumber;
			reportContext.IncludeGenNumber = options.IncludeGenNumber;
			reportContext.NumberOfCharactersPerIndent = options.NumberOfCharactersPerIndent;
			reportContext.IndentCharacter = options.IndentCharacter;
			reportContext.NumGenerations = options.NumGenerations;
			reportContext.NumberOfBlanksLinesBetweenIndividuals = options.NumberOfBlanksLinesBetweenIndividuals;
			reportContext.IncludeBirthDeathInfo = options.IncludeBirthDeathInfo;
			reportContext.IncludeSpouses = options.IncludeSpouses;
			// The chosen descendant ID is passed through unchanged, and may be the cleared value
			// when none is selected.
			reportContext.DescendantID = options.DescendantID;

			// Called last so the check sees the fully configured context.
			reportContext.CheckDataChanges(dcw);
		}
		#endregion
	}
}
