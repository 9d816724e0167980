/*
 * Lays out a one-row-per-record table whose header and detail cells take their fonts from the
 * title and body text options, then stretches the lines and tables to the report width.
 * InitializeFromOptions stores ShowDivider from the options, and SetupReportSpecificSections reads
 * it, so the options must be applied before the sections are set up. The person and spouse cells
 * bind their Tag and Bookmark to ID columns and are registered as clickable. Each of the six
 * ordinance cells shades itself grey at print time when its text is "-".
 */
#region usings

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;
using System;
using System.Drawing;
using System.Drawing.Printing;

#endregion

namespace FTM.UI.PublishModule.Reports
{
    public partial class LdsSummaryReport : BaseReport
    {

        /// <summary>
        /// When false, SetupReportSpecificSections takes the divider line out of the detail band
        /// and shrinks the band by the line's height.
        /// </summary>
        public bool ShowDivider { get; set; }

        public LdsSummaryReport()
        {
            //
            // Required for Designer support
            //
            InitializeComponent();

            // set properties
            reportName = "LdsSummaryReport";
            Name = PersonReportsResource.PersonReport_D_LDS_Summary;

            // register clickable items
            RegisterClickableReportItem(xrCellPerson);
            // Only these two cells bind Tag and Bookmark to an ID column, so they are the only
            // cells made clickable.
            RegisterClickableReportItem(xrCellSpouse);
        }

        protected override void SetupReportSpecificSections()
        {
            // setup page header styles
            FTM.Charting.Shared.Models.TextOptions options;
            // The header cells use the title font, and the detail cells the body font.
            fontOptions.TextOptionsDictionary.TryGetValue((int)FTM.Charting.Shared.Models.TextType.Report_Title, out options);
            // The name, lifespan and spouse cells pass false as the third argument, while the six
            // ordinance cells take the method's default.
            ReportUtils.SetControlOptions(xrCellHeaderPerson, options, false);
            ReportUtils.SetControlOptions(xrCellHeaderLifespan, options, false);
            ReportUtils.SetControlOptions(xrCellHeaderSpouse, options, false);
            ReportUtils.SetControlOptions(xrCellHeaderBapt, options);
            ReportUtils.SetControlOptions(xrCellHeaderConf, options);
            ReportUtils.SetControlOptions(xrCellHeaderInit, options);
            ReportUtils.SetControlOptions(xrCellHeaderEndow, options);
            ReportUtils.SetControlOptions(xrCellHeaderSealSP, options);
            ReportUtils.SetControlOptions(xrCellHeaderSealSS, options);

            // setup detail section styles
            fontOptions.TextOptionsDictionary.TryGetValue((int)FTM.Charting.Shared.Models.TextType.Report_Body, out options);
            ReportUtils.SetControlOptions(xrCellPerson, options, false);
            ReportUtils.SetControlOptions(xrCellLifespan, options, false);
            ReportUtils.SetControlOptions(xrCellSpouse, options, false);
            ReportUtils.SetControlOptions(xrCellBapt, options);
            ReportUtils.SetControlOptions(xrCellConf, options);
            ReportUtils.SetControlOptions(xrCellInit, options);
            ReportUtils.SetControlOptions(xrCellEndow, options);
            ReportUtils.SetControlOptions(xrCellSealSP, options);
            ReportUtils.SetControlOptions(xrCellSealSS, options);

            // set table widths to max
            xrLineTitle.Width = this.width;
            xrLineHeader.Width = this.width;
            xrLineDivider.Width = this.width;
            xrLineFooter.Width = this.width;

            // show/hide divider line
            xrLineDivider.Visible = this.ShowDivider;
            // Hiding the line alone would keep its space; removing it and subtracting its height
            // makes every detail row shorter by that height.
            if (!this.ShowDivider)
            {
                xrLineDivider.Visible = false;
                this.Detail.Controls.Remove(xrLineDivider);
                this.Detail.Height -= xrLineDivider.Height;
            }

            xrTableHeader.Width = this.width;
            xrTableDetail.Width = this.width;
        }

        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            base.InitializeFromOptions(options, dataManager);
            // The cast throws InvalidCastException unless the options are
            // DividedSectionsReportOptions.
            this.ShowDivider = ((DividedSectionsReportOptions)options).ShowDivider;
        }

        /// <summary>
        /// The same cell objects print every row, so each row sets the colour back: a cell reading
        /// "-" turns LightGray, and any other text turns Transparent so one row's shading does not
        /// carry into the next.
        /// </summary>
        private void xrCellOrdinance_BeforePaint(object sender, PrintEventArgs e)
        {
            var cell = sender as XRTableCell;
            if (cell == null)
                return;

            // shade cells that hold no ordinance value
            cell.BackColor = cell.Text.Equals("-") 
                ? Color.LightGray : Color.Transparent;
        }
    }
}
