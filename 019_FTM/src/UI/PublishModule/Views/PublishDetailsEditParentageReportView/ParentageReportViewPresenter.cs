/*
 * Lets the user edit options for the parentage report over selected individuals. The constructor
 * builds the options, document and report, then removes the source and timeline entries from the
 * font options. The fonts dialog edits those font options, cannot add the report title, and stores
 * changes only on OK.
 */
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditParentageReportView
{
    /// <summary>
    /// The Parentage Report View Presenter.
    /// </summary>
    public sealed class ParentageReportViewPresenter : SelectedIndividualsReportViewPresenter
    {
        #region Constructor/Destructor

        public ParentageReportViewPresenter(IDataService dbManager)
             : base(dbManager)
        {
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(Charting.Shared.Models.ChartReportType.ReportsParentage,dbManager);

            // create the report
            _reportDoc = new ParentageReportDocument(_reportOptions, _dbManager);

            // create the report.
            _report = new ParentageReport();

            // This trimming happens after the document is created from the same options object.
            // The fonts dialog is later given these trimmed FontOptions.
            _reportOptions.FontOptions.RemoveSourceOptionsForReports();
            _reportOptions.FontOptions.RemoveTimelineOptionsForReports();

        }
        #endregion Constructor/Destructor

        public override void InitReport()
        {
            _report = new ParentageReport();
        }

        public override DialogResult LaunchFontsDialog()
        {
            DialogResult result;
            using (FontDialog dlg = new FontDialog(_reportOptions.FontOptions, TaldaTor.Shared.Interfaces.PublicationCategory.Ancestor, HandleAddFontItemToFormat))
            {
                result = dlg.ShowDialog();

                if (DialogResult.OK == result)
                {
                    _reportOptions.FontOptions.Set(dlg.Options);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false only for Report_Title; every other text type may be added.
        /// </summary>
        private static bool HandleAddFontItemToFormat(FTM.Charting.Shared.Models.TextType texttype)
        {
            return texttype != FTM.Charting.Shared.Models.TextType.Report_Title;
        }

    }
}
