/*
 * Builds a report of couple rows, each giving two people, a marriage date and a relation, laid out
 * by the designer code. The constructor sets the report's names and makes the two person cells
 * clickable. InitializeFromOptions lets the base class load options, then copies the divider flag.
 * SetupReportSpecificSections reads that flag, so it only takes effect if set before that method
 * runs; it also applies header and body fonts and stretches lines and tables to the report width.
 */
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Reports
{
    public partial class MarriageReport : BaseReport
    {
        #region Public Properties
        /// <summary>
        /// Write-only; the field below starts true, so the divider shows unless options turn it
        /// off.
        /// </summary>
        public bool ShowDivider
        {
            set { showDivider = value; }
        }

        #endregion

        private bool showDivider = true;

        #region Constructors
        public MarriageReport()
        {
            InitializeComponent();
            reportName = "MarriageReport";
            Name = RelationshipReportsResource.RelationshipReport_C_Marriage;
            // These two cells bind Tag to a person ID and Bookmark to a primary or secondary ID.
            RegisterClickableReportItem(this.xrTableCellHusband);
            RegisterClickableReportItem(this.xrTableCellWife);
        }
        #endregion

        #region Protected Methods
        protected override void SetupReportSpecificSections()
        {
            var headerOption = new Charting.Shared.Models.TextOptions();
            // Header text options go on the four column captions, body options on the four data
            // cells.
            fontOptions.TextOptionsDictionary.TryGetValue((int)Charting.Shared.Models.TextType.Report_Headers, out headerOption);

            ReportUtils.SetControlOptions(xrTableCellHeaderHusband, headerOption, false);
            ReportUtils.SetControlOptions(xrTableCellHeaderWife, headerOption, false);
            ReportUtils.SetControlOptions(xrTableCellHeaderMarriage, headerOption, false);
            ReportUtils.SetControlOptions(xrTableCellHeaderRelation, headerOption, false);

            var textOption = new Charting.Shared.Models.TextOptions();
            fontOptions.TextOptionsDictionary.TryGetValue((int)Charting.Shared.Models.TextType.Report_Body, out textOption);

            ReportUtils.SetControlOptions(xrTableCellHusband, textOption, false);
            ReportUtils.SetControlOptions(xrTableCellWife, textOption, false);
            ReportUtils.SetControlOptions(xrTableCellMarriage, textOption, false);
            ReportUtils.SetControlOptions(xrTableCellRelation, textOption, false);

            xrLineTitle.Width = width;
            xrLineHeader.Width = width;
            xrLineDivider.Width = width;
            xrLineFooter.Width = width;
        
            xrLineDivider.Visible = showDivider;

            // Taking the line out and shrinking Detail by its height keeps each row from leaving a
            // blank gap.
            if (!showDivider)
            {
                xrLineDivider.Visible = false;
                Detail.Controls.Remove(xrLineDivider);
                Detail.Height -= xrLineDivider.Height;
            }

            xrTableHeader.Width = width;
            xrTableDetail.Width = width;            
        }

        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            base.InitializeFromOptions(options, dataManager);
            // Options must be a DividedSectionsReportOptions; any other type makes the as-cast
            // null and this line throws.
            ShowDivider = (options as DividedSectionsReportOptions).ShowDivider;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
