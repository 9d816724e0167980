/*
 * Presenter for the data errors report. It loads the preferred DataErrorsReportOptions for the
 * data errors chart type and attaches a DataErrorsReportWrapper as the report object. Its dialog
 * launchers and checkbox setters write the user's choices into that shared ReportOptions instance.
 * The wrapper later copies those options into the report context.
 */
using System.Windows.Forms;
using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;

using FTM.Workspace.Publish.Reports.DataErrors;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.Data;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Views
{
    public sealed class DataErrorsReportViewPresenter : SelectedIndividualsReportViewPresenter<DataErrorsReportOptions>
    {
        public DataErrorsReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // The cast requires the stored preferences for this report type to be
            // DataErrorsReportOptions; any other type throws InvalidCastException here.
            ReportOptions = (DataErrorsReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.DataErrorsChartType, dbManager);
            SetReportObject(new DataErrorsReportWrapper());
        }

        public DialogResult LaunchErrorsToIncludeDialog()
        {
            DialogResult ret;
            using (var ditd = new ErrorsToIncludeDialog(ReportOptions.ErrorsToInclude))
            {
                ret = ditd.ShowDialog();
                // On any result other than OK, the existing ErrorsToInclude value is left
                // unchanged.
                if (ret == DialogResult.OK)
                {
                    ReportOptions.ErrorsToInclude = ditd.ErrorsToInclude;
                }
            }
            return ret;
        }

        public override DialogResult LaunchFontsDialog()
        {
            DialogResult ret;
            using (var fontDialog = new Dialogs.FontDialog(ReportOptions.FontOptions, TaldaTor.Shared.Interfaces.PublicationCategory.AncestorChart, HandleAddFontItemToFormat))
            {
                ret = fontDialog.ShowDialog();
                if (DialogResult.OK == ret)
                {
                    ReportOptions.FontOptions.Set(fontDialog.Options);
                }
            }
            return ret;
        }

        protected override IList<IPerson> GetAllIndividuals()
        {
            IList<IPerson> inds = new List<IPerson>();
            // The as-cast yields null when the person manager lacks the reports interface, so the
            // empty list created above is returned instead.
            var ftmPersonMan = _dbManager.People as IFtmPersonManagerForReports;
            if (ftmPersonMan != null)
            {
                inds = ftmPersonMan.GetAllPersonsForDataErrorsReport();
            }
            return inds;
        }

        static bool HandleAddFontItemToFormat(TextType texttype)
        {
            // Returns false only for HEADERSECTION and true for every other text type; it is
            // handed to the font dialog above as its font-item filter.
            return !(texttype == TextType.HEADERSECTION);
        }

        public void PreferredFactsOnly(bool isChecked)
        {
            ReportOptions.PreferredFactsOnly = isChecked;
        }
        internal void IncludeIndividualsWithoutErrors(bool isChecked)
        {
            ReportOptions.IncludeIndividualsWithoutErrors = isChecked;
        }
    }
}
