/*
 * Marriage report support. The presenter loads the preferred marriage options, registers a
 * MarriageReportWrapper, and fills RelationshipList from every relationship in the data service
 * before the base report-specific setup. The wrapper rebuilds that list when saved elements are
 * set up, builds a MarriageReport, and copies SortBySecondary onto the context before the data
 * change check. The fonts dialog is given the same relationship text type filter as the other
 * report presenters here.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Views.PublishDetailsEditMarriageReportView;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.Workspace.Publish.Reports.Marriage;
using FontDialog = FTM.UI.PublishModule.Views.Dialogs.FontDialog;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditMarriageReportView
{
    class MarriageReportWrapper : SelectedIndividualReportWrapper<MarriageReport, MarriageReportOptions>
    {
        /// <summary>
        /// The options must be MarriageReportOptions: otherwise the as-cast yields null and the
        /// RelationshipList assignment throws NullReferenceException. The list is rebuilt from
        /// options.IDataService after the base call.
        /// </summary>
        public override void SetupSavedElements(BaseReportOptions options)
        {
            base.SetupSavedElements(options);
            (options as MarriageReportOptions).RelationshipList = new List<IRelationship>(options.IDataService.Relationships.GetAll());
        }

        protected override MarriageReport CreateReport(IDataService ds)
        {
            return new MarriageReport(ds);
        }

        protected override void SetupReportWithOptions(MarriageReportOptions options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithOptions(options, dcw);
            var context = Report.Context;
            context.SortBySecondary = options.SortBySecondary;
            context.CheckDataChanges(dcw);
        }
    }

    public sealed class MarriageReportViewPresenter : SelectedIndividualsReportViewPresenter<MarriageReportOptions>
    {
        #region Public Interface

        public MarriageReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            ReportOptions = (MarriageReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.MarriageReportChartType, dbManager as IDataService);

            SetReportObject(new MarriageReportWrapper());
        }

        // we need the rel list up front for the filter combobox
        public override void SetupReportSpecificSettings()
        {
            // The List constructor copies the relationships GetAll returns at this moment, and the
            // copy is assigned before the base call runs.
            ReportOptions.RelationshipList = new List<IRelationship>(_dbManager.Relationships.GetAll());

            base.SetupReportSpecificSettings();
        }

        #endregion

        #region event handlers

        public void SortByWifeChanged(bool isChecked)
        {
            // The wife checkbox maps onto SortBySecondary, which the wrapper copies to the
            // context.
            ReportOptions.SortBySecondary = isChecked;
        }

        #endregion

        #region Launch Dialogs

        public override DialogResult LaunchFontsDialog()
        {
            using (FontDialog dlg = new FontDialog(ReportOptions.FontOptions, PublicationCategory.Report, HandleAddFontItemToFormat))
            {
                DialogResult result = dlg.ShowDialog();
                // Only OK writes the dialog's font options back; the result is returned either
                // way.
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
