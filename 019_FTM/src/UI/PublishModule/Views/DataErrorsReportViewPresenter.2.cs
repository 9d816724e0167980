/*
 * Runs the data errors report. The constructor loads the preferred options for this report type
 * from the data service and builds the report document and report objects from them. The options
 * object is shared with the view, whose check boxes write into it through the two option setters.
 * The errors dialog and the fonts dialog copy their result into the options only when the user
 * confirms. The individuals list comes from a report-specific query when the people manager
 * supports it.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Views
{
    public sealed class DataErrorsReportViewPresenter : SelectedIndividualsReportViewPresenter
    {
        public DataErrorsReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // Options are retrieved first because the document below is built from them.
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.DataErrorsReport, dbManager);
            _reportDoc = new DataErrorsReportDocument(_reportOptions, _dbManager);
            _report = new DataErrorsReport();
        }

        public System.Windows.Forms.DialogResult LaunchErrorsToIncludeDialog()
        {
            System.Windows.Forms.DialogResult result;
            // The dialog starts from the current error selection and is disposed by the using
            // block; the selection is replaced only on OK.
            using (ErrorsToIncludeDialog dlg = new ErrorsToIncludeDialog((_reportOptions as DataErrorsReportOptions).ErrorsToInclude))
            {
                result = dlg.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    (_reportOptions as DataErrorsReportOptions).ErrorsToInclude = dlg.ErrorsToInclude;
                }
            }
            return result;
        }

        public override void InitReport()
        {
            // Replaces the report with a fresh instance, discarding any previous one.
            _report = new DataErrorsReport();
        }

        public override System.Windows.Forms.DialogResult LaunchFontsDialog()
        {
            System.Windows.Forms.DialogResult result;
            // The static filter below is passed in, so the dialog can ask which text types get a
            // font entry.
            using (FontDialog fontDlg = new FontDialog(_reportOptions.FontOptions, PublicationCategory.ReportItems, HandleAddFontItemToFormat))
            {
                result = fontDlg.ShowDialog();
                if (System.Windows.Forms.DialogResult.OK == result)
                {
                    // Copies the chosen fonts into the existing font options object instead of
                    // replacing it.
                    _reportOptions.FontOptions.Set(fontDlg.Options);
                }
            }
            return result;
        }

        protected override IList<IPerson> GetAllIndividuals()
        {
            IList<IPerson> personList = new List<IPerson>();
            // If People does not implement the reports interface, the empty list created above is
            // returned, never null.
            IFtmPersonManagerForReports manager = _dbManager.People as IFtmPersonManagerForReports;
            if (manager != null)
            {
                personList = manager.GetAllPersonsForDataErrorsReport();
            }
            return personList;
        }

        private static bool HandleAddFontItemToFormat(TextType texttype)
        {
            // Only the individual-description text type is excluded; every other type returns
            // true.
            return !(texttype == TextType.DataErrorReportItemIndividualDescription);
        }

        #region Report options methods
        /// <summary>
        /// Writes straight into the shared options; regenerating the report is left to the caller.
        /// </summary>
        public void PreferredFactsOnly(bool isChecked)
        {
            (_reportOptions as DataErrorsReportOptions).PreferredFactsOnly = isChecked;
        }

        internal void IncludeIndividualsWithoutErrors(bool isChecked)
        {
            (_reportOptions as DataErrorsReportOptions).IncludeIndividualsWithoutErrors = isChecked;
        }

        #endregion

    }
}
