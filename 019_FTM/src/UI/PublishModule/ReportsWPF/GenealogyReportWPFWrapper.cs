/*
 * Applies genealogy report options to the report context after the common option setup. The sealed
 * override sends the base setup hook into SetupReportWithGenealogyOptions, so derived wrappers
 * extend that method instead. Base options are applied first, then the context is cast to
 * GenealogyReportContext and filled field by field.
 */
using DevExpress.XtraPrinting;
using FTM.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.Workspace.Publish.Reports;

namespace FTM.UI.PublishModule.ReportsWPF
{
    internal abstract class GenealogyReportWPFWrapper<ReportT, OptionsT> : BaseReportWPFWrapper<ReportT, OptionsT>
        where ReportT: Report
        where OptionsT : BaseGenealogyReportOptions
    {

        protected sealed override void SetupReportWithOptions(OptionsT options, IReportDataChangeWatcher dcw) {
            SetupReportWithGenealogyOptions(options, dcw);
        }

        protected virtual void SetupReportWithGenealogyOptions(OptionsT options, IReportDataChangeWatcher dcw) {
            base.SetupReportWithOptions(options, dcw);
            // The cast throws InvalidCastException if the report's context is not a
            // GenealogyReportContext.
            var ctx = (GenealogyReportContext)Report.Context;
            ctx.NumGenerations = options.Generations;
            ctx.ShowGenerationDividerLine = options.ShowGenerationDividerLine;
            ctx.ListNonVitalFacts = options.ListNonVitalFacts;
            ctx.IncludeParentChildRelationType = options.IncludeParentChildRelationType;
            ctx.ParentImageEnabled = options.IncludePhoto;
            ctx.ParentUsePlaceholder = options.UsePhotoSilhouette;
            ctx.ParentImagePosition = options.PhotoPosition;
            // Photo widths are scaled by 0.75 before use: a width of 100 gives an image size of
            // 75.
            ctx.ParentImageSize = options.PhotoSize.Width * 0.75;
            ctx.ChildImageEnabled = options.IncludeChildPhoto;
            ctx.ChildUsePlaceholder = options.UseChildPhotoSilhouette;
            ctx.ChildImagePosition = options.ChildPhotoPosition;
            ctx.ChildImageSize = options.ChildPhotoSize.Width * 0.75;
            // Called last, after every context field is set from the options.
            ctx.CheckDataChanges(dcw);
        }
    }
}
