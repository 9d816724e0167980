/*
 * Drives the title-page report. Unlike the other presenters, it starts from fresh title-page
 * options rather than stored preferences, and builds a title-page document and report.
 * SetupReportSpecificSettings copies the options' rich text into the report.
 */
using System.Windows.Forms;

using FTM.UI.PublishModule.Models.Books;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
    public sealed class TitlePageReportViewPresenter : TextItemReportViewPresenter
    {
        public TitlePageReportViewPresenter(IDataService dbManager) : base(dbManager)
        {
            _reportOptions = new TitlePageReportOptions();
            _reportDoc = new TitlePageDocument(_reportOptions, _dbManager);
            _report = new TitlePageReport();
        }

        #region Operations

        #region IPrintReportPresenter Members
        public override void InitReport()
        {
            // A replacement report receives the rich text only at the next
            // SetupReportSpecificSettings.
            _report = new TitlePageReport();
        }

        /// <summary>
        /// The base setup is not called here; only the rich text is transferred.
        /// </summary>
        public override void SetupReportSpecificSettings()
        {
            TitlePageReportOptions reportOptions = _reportOptions as TitlePageReportOptions;
            TitlePageReport report = _report as TitlePageReport;
            report.RichText = reportOptions.RichText;
        }
        #endregion

        #endregion
    }
}
