/*
 * Parentage report support built on the generic SelectedIndividualReportOptions, with no
 * parentage-specific options. The wrapper creates a ParentageReport and, after base setup, only
 * runs the data change check. The presenter loads the preferred parentage options, registers the
 * wrapper, and then calls the font options' removals for source and timeline entries. Its fonts
 * dialog is also given a filter that rejects the relationship text type.
 */
using System.Windows.Forms;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Views.PublishDetailsEditParentageReportView;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.Workspace.Publish.Reports.Parentage;
using FTM.Charting.Shared.Models;
using FontDialog = FTM.UI.PublishModule.Views.Dialogs.FontDialog;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditParentageReportView
{
    class ParentageReportWrapper : SelectedIndividualReportWrapper<ParentageReport, SelectedIndividualReportOptions>
    {
        protected override ParentageReport CreateReport(IDataService ds)
        {
            return new ParentageReport(ds);
        }

        protected override void SetupReportWithOptions(SelectedIndividualReportOptions options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithOptions(options, dcw);
            // update data snapshot
            Report.Context.CheckDataChanges(dcw);
        }
    }

    public sealed class ParentageReportViewPresenter : SelectedIndividualsReportViewPresenter<SelectedIndividualReportOptions>
    {
        #region Public Interface

        public ParentageReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // The cast throws InvalidCastException unless the preferred options are
            // SelectedIndividualReportOptions or derive from it.
            ReportOptions = (SelectedIndividualReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.ReportsParentage, dbManager as IDataService);

            SetReportObject(new ParentageReportWrapper());

            // Both calls run on every construction, after the wrapper is registered and before any
            // fonts dialog can be opened on these FontOptions.
            ReportOptions.FontOptions.RemoveSourceOptionsForReports();
            ReportOptions.FontOptions.RemoveTimelineOptionsForReports();
        }

        #endregion

        #region Launch Dialogs

        public override DialogResult LaunchFontsDialog()
        {
            using (FontDialog dlg = new FontDialog(ReportOptions.FontOptions, PublicationCategory.Report, HandleAddFontItemToFormat))
            {
                DialogResult result = dlg.ShowDialog();
                // Only OK copies the edited font options back; otherwise they stay as loaded.
                if (DialogResult.OK == result)
                {
                    ReportOptions.FontOptions.Set(dlg.Options);
                }
                return result;
            }
        }

        // FS-46462 - if relationship type, don't allow a topic to select for that item
        private static bool HandleAddFontItemToFormat(TextType texttype)
        {
            return TextType.Relationship != texttype;
        }
        #endregion
    }
}
