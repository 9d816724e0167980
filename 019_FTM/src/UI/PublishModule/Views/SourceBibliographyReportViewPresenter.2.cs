/*
 * Presenter for the source bibliography report. Its constructor loads the preferred options for
 * that report type and creates the matching report document and report. Two checkbox handlers
 * write bibliography-specific options, and the fonts dialog is given a filter that leaves out text
 * types this report does not use.
 */
using System.Windows.Forms;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Interfaces;
using FontDialog = FTM.UI.PublishModule.Views.Dialogs.FontDialog;

namespace FTM.UI.PublishModule.Views
{    
    public sealed class SourceBibliographyReportViewPresenter : BasePublishDetailsEditReportViewPresenter
    {
        public SourceBibliographyReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.SourceBibliography, dbManager);
            _reportDoc = new SourceBibliographyReportDocument(_reportOptions, _dbManager);
            // InitReport builds the same report type again when a fresh instance is needed.
            _report = new SourceBibliographyReport();
        }

        public override void InitReport()
        {
            _report = new SourceBibliographyReport();
        }

        #region Commands

        /// <summary>
        /// This cast relies on the options retrieved for this report type being
        /// SourceBibliographyReportOptions; the same holds for UseAnnotatedFormatChanged.
        /// </summary>
        public void HandleShowDividerChanged(bool isChecked)
        {
            ((SourceBibliographyReportOptions)_reportOptions).ShowDivider = isChecked;
        }

        public void UseAnnotatedFormatChanged(bool isChecked)
        {
            ((SourceBibliographyReportOptions)_reportOptions).UseAnnotatedFormat = isChecked;
        }

        #endregion
        
        /// <summary>
        /// Same as the base dialog, except that HandleAddFontItemToFormat is passed as a filter.
        /// </summary>
        public override DialogResult LaunchFontsDialog()
        {
            DialogResult result;
            using (FontDialog dialog = new FontDialog(_reportOptions.FontOptions, PublicationCategory.Report,
                HandleAddFontItemToFormat))
            {
                result = dialog.ShowDialog();
                if (DialogResult.OK == result)
                    _reportOptions.FontOptions.Set(dialog.Options);
            }
            return result;
        }

        /// <summary>
        /// Returns false for DateMatched and Content, and true for every other text type.
        /// </summary>
        private static bool HandleAddFontItemToFormat(TextType texttype)
        {
            bool result = true;

            // These are not yet used for Source Bibliography Report. Matching date is a label string.
            if (texttype == TextType.DateMatched || texttype == TextType.Content)
                result = false;
           
            return result;
        }
    }
}
