/*
 * Builds the family view report over a data service and copies the chosen relationship, its ID,
 * the blended-family flag and the extra-children count from the options into the report context,
 * with separators always on.
 */
using DevExpress.XtraReports.UI;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports.FamilyView;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule
{
	internal class FamilyViewReportWrapper : BaseReportWPFWrapper<FamilyViewReport, FamilyViewReportOptions>
	{
		protected override FamilyViewReport CreateReport( IDataService ds )
		{
			return new FamilyViewReport( ds );
		}

		protected override void SetupReportWithOptions( FamilyViewReportOptions options, IReportDataChangeWatcher dcw )
		{
			base.SetupReportWithOptions( options, dcw );

			var context = this.Report.Context;

			context.Relationship = options.Relationship;
			context.RelationshipID = options.RelationshipID;
            context.ShowBlendedFamilies = options.ShowBlendedFamilies;

			context.ExtraChildren = options.ExtraChildren;

			context.DisplaySeparators = true;

			// Comes after the base setup and every context assignment above, so by this point the
			// context holds the new option values.
			context.CheckDataChanges( dcw );
		}
	}
}
