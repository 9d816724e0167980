/*
 * Lets the user edit options for the marriage report over selected individuals. The constructor
 * builds the options, document and report. Report-specific setup first gives the options a list of
 * every relationship from the data service, then runs the base setup. A sort checkbox and a fonts
 * dialog, which cannot add the report title, change the options.
 */
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditMarriageReportView
{
    /// <summary>
    /// The MarriageReportViewPresenter.
    /// </summary>
    public sealed class MarriageReportViewPresenter : SelectedIndividualsReportViewPresenter
    {
        #region Constructor/Destructor
        public MarriageReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(Charting.Shared.Models.ChartReportType.MarriageReportChartType, dbManager);

            // create the report
            _reportDoc = new MarriageReportDocument(_reportOptions, _dbManager);

            // create the report.
            _report = new MarriageReport();
        }
        #endregion Constructor/Destructor

        public override void InitReport()
        {
            _report = new MarriageReport();
        }

        /// <summary>
        /// A new list of all relationships is built each time setup runs, so it reflects the data
        /// at that moment. The list is set before the base setup so that setup already finds it.
        /// </summary>
        public override void SetupReportSpecificSettings()
        {
            (_reportOptions as MarriageReportOptions).RelationshipList = new List<IRelationship>(_dbManager.Relationships.GetAll());
            base.SetupReportSpecificSettings();
        }

        #region InterfaceHandlers

        /// <summary>
        /// The wife checkbox maps to the options' SortBySecondary flag.
        /// </summary>
        public void SortByWifeChanged(bool isChecked)
        {
            (_reportOptions as MarriageReportOptions).SortBySecondary = isChecked;
        }

        public override DialogResult LaunchFontsDialog()
        {
            DialogResult result;
            using (FontDialog dlg = new FontDialog(_reportOptions.FontOptions, TaldaTor.Shared.Interfaces.PublicationCategory.Ancestor, HandleAddFontItemToFormat))
            {
                result = dlg.ShowDialog();

                if (DialogResult.OK == result)
                {
                    // Font changes are stored only on OK; Cancel leaves the options unchanged.
                    _reportOptions.FontOptions.Set(dlg.Options);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false only for Report_Title, so every other text type can be added.
        /// </summary>
        private static bool HandleAddFontItemToFormat(FTM.Charting.Shared.Models.TextType texttype)
        {
            return texttype != FTM.Charting.Shared.Models.TextType.Report_Title;
        }

        #endregion
    }
}
