/*
 * Prints a table with one row per surname, giving counts of people, males and females and the
 * earliest and most recent years, followed by a totals row. Data is set through ReportDataSource
 * as one SurnameInformationContainer; the designer binds the detail rows to its SurnameInfos
 * member and the footer to SurnameTotals. InitializeFromOptions stores the divider flag, which
 * must be set before SetupReportSpecificSections reads it. That method styles the cells, sets
 * widths and drops the divider when it is off. At print time, year cells turn numeric values into
 * dates.
 */
using FTM.Charting.Shared.Models;
using static FTM.UI.PublishModule.Models.Reports.SurnameStats;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;  
using System.Collections.Generic;
using System.Drawing.Printing;

namespace FTM.UI.PublishModule.Reports
{
    public partial class SurnameReport : BaseReport
    {
        /// <summary>
        /// Defaults to false, so the divider is removed unless the options turn it on.
        /// </summary>
        private bool showDivider;

        public SurnameReport()
        {
            InitializeComponent();
        }

        public bool ShowDivider
        {
            get { return showDivider; }
            set { showDivider = value; }
        }

        /// <summary>
        /// Sets the surname data shown by the report
        /// </summary>
        public override object ReportDataSource
        {
            set
            {
                // The container is wrapped in a one-item list. A value of any other type becomes
                // null through the as cast, so the list holds a single null entry.
                DataSource = new List<SurnameInformationContainer>() { value as SurnameInformationContainer };            
            }
        }

        protected override void SetupReportSpecificSections()
        {
            TextOptions headerOptions = null;
            // If no Report_Headers entry exists, headerOptions stays null and is passed on as
            // null.
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Headers, out headerOptions);

            ReportUtils.SetControlOptions(xrTableCellHeaderSurname, headerOptions, true);
            ReportUtils.SetControlOptions(xrTableCellHeaderCount, headerOptions, true);
            ReportUtils.SetControlOptions(xrTableCellHeaderMale, headerOptions, true);
            ReportUtils.SetControlOptions(xrTableCellHeaderFemale, headerOptions, true);
            ReportUtils.SetControlOptions(xrTableCellHeaderEarliest, headerOptions, true);
            ReportUtils.SetControlOptions(xrTableCellHeaderMostRecent, headerOptions, true);

            TextOptions caption1Options = null;
            // Body options also style the totals row. xrTableCell5 and xrTableCell6 are not styled
            // here.
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out caption1Options);

            ReportUtils.SetControlOptions(xrTableCellSurname, caption1Options, true);
            ReportUtils.SetControlOptions(xrTableCellCount, caption1Options, true);
            ReportUtils.SetControlOptions(xrTableCellMale, caption1Options, true);
            ReportUtils.SetControlOptions(xrTableCellFemale, caption1Options, true);
            ReportUtils.SetControlOptions(xrTableCellEarliest, caption1Options, true);
            ReportUtils.SetControlOptions(xrTableCellMostRecent, caption1Options, true);
            ReportUtils.SetControlOptions(xrTableCellTotals, caption1Options, true);
            ReportUtils.SetControlOptions(xrTableCellTotalCount, caption1Options, true);
            ReportUtils.SetControlOptions(xrTableCellTotalFemale, caption1Options, true);
            ReportUtils.SetControlOptions(xrTableCellTotalMale, caption1Options, true);

            // All four elements get the same width, so the header, detail and totals columns line
            // up. Each cell's weight then takes a share of that width.
            xrTable.Width = width;
            xrTableHeader.Width = width;
            xrTableTotals.Width = width;
            xrLineDivider.Width = width;

            if (!showDivider)
            {
                xrLineDivider.Visible = false;
                // Removing the line and shrinking Detail1 by the line's height keeps a blank strip
                // from being left under each row.
                Detail1.Controls.Remove(xrLineDivider);
                Detail1.Height -= xrLineDivider.Height;
            }
        }

        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            base.InitializeFromOptions(options, dataManager);

            // options must be a SurnameReportOptions. Otherwise the cast yields null and the next
            // line throws.
            SurnameReportOptions surnameOptions = options as SurnameReportOptions;
            ShowDivider = surnameOptions.ShowDivider;
        }

        /// <summary>
        /// Left empty because the data arrives through ReportDataSource instead.
        /// </summary>
        protected override void CreateDataSet()
        {
        }

        /// <summary>
        /// Display the SDN as a year
        /// </summary>
        private void xrTableCellYear_BeforePrint(object sender, PrintEventArgs e)
        {
            // Get the sdn and display it as a year
            DevExpress.XtraReports.UI.XRTableCell cell = sender as DevExpress.XtraReports.UI.XRTableCell;
            if (cell != null)
            {
                int year;
                // Both year cells share this handler. Text that is not an integer, such as an
                // empty string, is left as it is. For bound text "1850", Encode(1850, null, null)
                // builds an SDN with no month or day, and the resulting Date's string replaces the
                // text.
                if (int.TryParse(cell.Text, out year))
                {
                    Date tempDate = TaldaTor.Shared.Date.CreateInstance(SDNDate.Encode(year, null, null)); //sdn to date
                    cell.Text = tempDate.ToString();
                }
            }
        }
    }
}
