/*
 * Builds a family group report over the given data service and copies the family group sheet
 * options onto the report's context. The base setup runs first, then the option values are copied,
 * and last the context is handed the data change watcher.
 */
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports.FamilyGroup;

namespace FTM.UI.PublishModule
{
    class FamilyGroupReportWrapper : BaseReportWPFWrapper<FamilyGroupReport, FamilyGroupSheetReportOptions>
    {
        protected override FamilyGroupReport CreateReport(IDataService ds)
        {
            return new FamilyGroupReport(ds);
        }

        /// <summary>
        /// Seed our options into our context object.
        /// </summary>
        protected override void SetupReportWithOptions(FamilyGroupSheetReportOptions options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithOptions(options, dcw);

            // publish options
            FamilyGroupContext c = Report.Context;

            c.FamilyPicture = options.FamilyPicture;
            c.Spouse = options.Spouse;
            c.ShowBlendedFamilies = options.ShowBlendedFamilies;

            c.UseChronologicalOrder = options.UseChronologicalOrder;
            c.IncludeThumbnails = options.IncludeThumbnails;
            c.UseSilhouettes = options.UseSilhouettes;
            c.ExtraChildren = options.ExtraChildren;
            c.IncludeOtherSpouses = options.IncludeOtherSpouses;

            // This runs only after every option above has been copied onto the context.
            c.CheckDataChanges(dcw);
        }
    }
}
