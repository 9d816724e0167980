using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.Workspace.Publish.Reports.RelationshipView;

namespace FTM.UI.PublishModule
{
	// NOTE: You can create additional custom report wrappers in this class, one per report, as long
	//		 as they're derived from BaseReportWrapper<ReportType, OptionsType>
	#region RelationshipViewReportWrapper
	internal class RelationshipViewReportWrapper : BaseReportWPFWrapper<FTM.Workspace.Publish.Reports.RelationshipView.RelationshipViewReport,RelationshipReportOptions>
	{
		/// <summary>
		/// Builds the relationship chart over the given data service; the options are applied later
		/// in SetupReportWithOptions.
		/// </summary>
		protected override RelationshipViewReport CreateReport(TaldaTor.Shared.Interfaces.IDataService ds)
		{
			return new RelationshipViewReport(ds);
		} // CreateReport

		protected override void SetupReportWithOptions(RelationshipReportOptions options, IReportDataChangeWatcher dcw)
		{
			base.SetupReportWithOptions(options, dcw);
			RelationshipViewContext context = base.Report.Context;
			// A missing person is sent as ID 0 rather than null, so the context always gets an ID
			// even before both people are chosen.
			context.FromPersonID = options.FromPerson?.ID ?? (PersonID)0;
			context.ToPersonID = options.ToPerson?.ID ?? (PersonID)0;
			context.Kinship = options.Kinship;
			context.ShowLabel = options.ShowLabel;
			context.ShowThumbnail = options.ShowThumbnail;
			context.UseShortPlaceNames = options.UseShortPlaceNames;
			context.IncludeCivilCanon = options.IncludeCivilCanon;
			context.CheckDataChanges(dcw);
		} // SetupReportWithOptions
	} // class RelationshipViewReportWrapper
	#endregion // RelationshipViewReportWrapper
} // namespace FTM.UI.PublishModule
