namespace FTM.UI.PublishModule.Reports
{
    partial class SurnameReport
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SurnameReport));
            this.xrTableHeader = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRowHeaderContents = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCellHeaderSurname = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellHeaderCount = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellHeaderMale = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellHeaderFemale = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellHeaderEarliest = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellHeaderMostRecent = new DevExpress.XtraReports.UI.XRTableCell();
            this.GroupFooterTotals = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.xrTableTotals = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRow2 = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCellTotals = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellTotalCount = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellTotalMale = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellTotalFemale = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCell5 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCell6 = new DevExpress.XtraReports.UI.XRTableCell();
            this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail1 = new DevExpress.XtraReports.UI.DetailBand();
            this.xrTable = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCellSurname = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellCount = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellMale = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellFemale = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellEarliest = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellMostRecent = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrLineDivider = new DevExpress.XtraReports.UI.XRLine();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTableHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTableTotals)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrTableHeader});
            resources.ApplyResources(this.PageHeader, "PageHeader");
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.Controls.SetChildIndex(this.xrTableHeader, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            // 
            // Detail
            // 
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.StylePriority.UseBackColor = false;
            // 
            // PageFooter
            // 
            resources.ApplyResources(this.PageFooter, "PageFooter");
            this.PageFooter.StylePriority.UseBackColor = false;
            // 
            // xrLabelReportTitle
            // 
            resources.ApplyResources(this.xrLabelReportTitle, "xrLabelReportTitle");
            // 
            // xrLabelBookFooter
            // 
            this.xrLabelBookFooter.StylePriority.UseBackColor = false;
            this.xrLabelBookFooter.StylePriority.UseFont = false;
            this.xrLabelBookFooter.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelBookHeader
            // 
            this.xrLabelBookHeader.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelPageNumber
            // 
            this.xrLabelPageNumber.StylePriority.UseBackColor = false;
            this.xrLabelPageNumber.StylePriority.UseFont = false;
            this.xrLabelPageNumber.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelDateTime
            // 
            this.xrLabelDateTime.StylePriority.UseFont = false;
            this.xrLabelDateTime.StylePriority.UseTextAlignment = false;
            // 
            // xrTableHeader
            // 
            resources.ApplyResources(this.xrTableHeader, "xrTableHeader");
            this.xrTableHeader.Borders = ((DevExpress.XtraPrinting.BorderSide)((DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrTableHeader.Name = "xrTableHeader";
            this.xrTableHeader.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRowHeaderContents});
            this.xrTableHeader.StylePriority.UseBackColor = false;
            this.xrTableHeader.StylePriority.UseBorderColor = false;
            this.xrTableHeader.StylePriority.UseBorders = false;
            // 
            // xrTableRowHeaderContents
            // 
            this.xrTableRowHeaderContents.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCellHeaderSurname,
            this.xrTableCellHeaderCount,
            this.xrTableCellHeaderMale,
            this.xrTableCellHeaderFemale,
            this.xrTableCellHeaderEarliest,
            this.xrTableCellHeaderMostRecent});
            this.xrTableRowHeaderContents.Name = "xrTableRowHeaderContents";
            this.xrTableRowHeaderContents.Weight = 1D;
            // 
            // xrTableCellHeaderSurname
            // 
            this.xrTableCellHeaderSurname.Name = "xrTableCellHeaderSurname";
            this.xrTableCellHeaderSurname.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            resources.ApplyResources(this.xrTableCellHeaderSurname, "xrTableCellHeaderSurname");
            this.xrTableCellHeaderSurname.Weight = 0.30769230769230765D;
            // 
            // xrTableCellHeaderCount
            // 
            this.xrTableCellHeaderCount.Name = "xrTableCellHeaderCount";
            this.xrTableCellHeaderCount.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrTableCellHeaderCount.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrTableCellHeaderCount, "xrTableCellHeaderCount");
            this.xrTableCellHeaderCount.Weight = 0.15384615384615385D;
            // 
            // xrTableCellHeaderMale
            // 
            this.xrTableCellHeaderMale.Name = "xrTableCellHeaderMale";
            this.xrTableCellHeaderMale.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrTableCellHeaderMale, "xrTableCellHeaderMale");
            this.xrTableCellHeaderMale.Weight = 0.11499999999999999D;
            // 
            // xrTableCellHeaderFemale
            // 
            this.xrTableCellHeaderFemale.Name = "xrTableCellHeaderFemale";
            this.xrTableCellHeaderFemale.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrTableCellHeaderFemale, "xrTableCellHeaderFemale");
            this.xrTableCellHeaderFemale.Weight = 0.11596153846153848D;
            // 
            // xrTableCellHeaderEarliest
            // 
            this.xrTableCellHeaderEarliest.Name = "xrTableCellHeaderEarliest";
            this.xrTableCellHeaderEarliest.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrTableCellHeaderEarliest, "xrTableCellHeaderEarliest");
            this.xrTableCellHeaderEarliest.Weight = 0.1544230769230769D;
            // 
            // xrTableCellHeaderMostRecent
            // 
            this.xrTableCellHeaderMostRecent.Name = "xrTableCellHeaderMostRecent";
            this.xrTableCellHeaderMostRecent.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrTableCellHeaderMostRecent.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrTableCellHeaderMostRecent, "xrTableCellHeaderMostRecent");
            this.xrTableCellHeaderMostRecent.Weight = 0.15307692307692308D;
            // 
            // GroupFooterTotals
            // 
            this.GroupFooterTotals.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrTableTotals});
            resources.ApplyResources(this.GroupFooterTotals, "GroupFooterTotals");
            this.GroupFooterTotals.Name = "GroupFooterTotals";
            // 
            // xrTableTotals
            // 
            resources.ApplyResources(this.xrTableTotals, "xrTableTotals");
            this.xrTableTotals.Name = "xrTableTotals";
            this.xrTableTotals.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRow2});
            // 
            // xrTableRow2
            // 
            this.xrTableRow2.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCellTotals,
            this.xrTableCellTotalCount,
            this.xrTableCellTotalMale,
            this.xrTableCellTotalFemale,
            this.xrTableCell5,
            this.xrTableCell6});
            this.xrTableRow2.Name = "xrTableRow2";
            this.xrTableRow2.Weight = 0.64D;
            // 
            // xrTableCellTotals
            // 
            this.xrTableCellTotals.Name = "xrTableCellTotals";
            resources.ApplyResources(this.xrTableCellTotals, "xrTableCellTotals");
            this.xrTableCellTotals.Weight = 0.9215384615384614D;
            // 
            // xrTableCellTotalCount
            // 
            this.xrTableCellTotalCount.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "SurnameTotals.TotalSurnames")});
            this.xrTableCellTotalCount.Name = "xrTableCellTotalCount";
            this.xrTableCellTotalCount.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrTableCellTotalCount, "xrTableCellTotalCount");
            this.xrTableCellTotalCount.Weight = 0.46D;
            // 
            // xrTableCellTotalMale
            // 
            this.xrTableCellTotalMale.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "SurnameTotals.TotalSurnameMale")});
            this.xrTableCellTotalMale.Name = "xrTableCellTotalMale";
            this.xrTableCellTotalMale.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrTableCellTotalMale, "xrTableCellTotalMale");
            this.xrTableCellTotalMale.Weight = 0.3476923076923077D;
            // 
            // xrTableCellTotalFemale
            // 
            this.xrTableCellTotalFemale.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "SurnameTotals.TotalSurnameFemale")});
            this.xrTableCellTotalFemale.Name = "xrTableCellTotalFemale";
            this.xrTableCellTotalFemale.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrTableCellTotalFemale, "xrTableCellTotalFemale");
            this.xrTableCellTotalFemale.Weight = 0.34692307692307695D;
            // 
            // xrTableCell5
            // 
            this.xrTableCell5.Name = "xrTableCell5";
            this.xrTableCell5.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrTableCell5, "xrTableCell5");
            this.xrTableCell5.Weight = 0.4619230769230769D;
            // 
            // xrTableCell6
            // 
            this.xrTableCell6.Name = "xrTableCell6";
            this.xrTableCell6.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrTableCell6, "xrTableCell6");
            this.xrTableCell6.Weight = 0.4619230769230769D;
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail1});
            this.DetailReport.DataMember = "SurnameInfos";
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // Detail1
            // 
            this.Detail1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrTable,
            this.xrLineDivider});
            resources.ApplyResources(this.Detail1, "Detail1");
            this.Detail1.Name = "Detail1";
            // 
            // xrTable
            // 
            resources.ApplyResources(this.xrTable, "xrTable");
            this.xrTable.Name = "xrTable";
            this.xrTable.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRow1});
            // 
            // xrTableRow1
            // 
            this.xrTableRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCellSurname,
            this.xrTableCellCount,
            this.xrTableCellMale,
            this.xrTableCellFemale,
            this.xrTableCellEarliest,
            this.xrTableCellMostRecent});
            this.xrTableRow1.Name = "xrTableRow1";
            this.xrTableRow1.Weight = 0.64D;
            // 
            // xrTableCellSurname
            // 
            this.xrTableCellSurname.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "SurnameInfos.Surname")});
            this.xrTableCellSurname.Name = "xrTableCellSurname";
            resources.ApplyResources(this.xrTableCellSurname, "xrTableCellSurname");
            this.xrTableCellSurname.Weight = 0.9215384615384614D;
            // 
            // xrTableCellCount
            // 
            this.xrTableCellCount.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "SurnameInfos.Count")});
            this.xrTableCellCount.Name = "xrTableCellCount";
            this.xrTableCellCount.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrTableCellCount, "xrTableCellCount");
            this.xrTableCellCount.Weight = 0.46D;
            // 
            // xrTableCellMale
            // 
            this.xrTableCellMale.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "SurnameInfos.NumberOfMales")});
            this.xrTableCellMale.Name = "xrTableCellMale";
            this.xrTableCellMale.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrTableCellMale, "xrTableCellMale");
            this.xrTableCellMale.Weight = 0.3476923076923077D;
            // 
            // xrTableCellFemale
            // 
            this.xrTableCellFemale.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "SurnameInfos.NumberOfFemales")});
            this.xrTableCellFemale.Name = "xrTableCellFemale";
            this.xrTableCellFemale.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrTableCellFemale, "xrTableCellFemale");
            this.xrTableCellFemale.Weight = 0.34692307692307695D;
            // 
            // xrTableCellEarliest
            // 
            this.xrTableCellEarliest.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "SurnameInfos.EarliestYearEncountered")});
            this.xrTableCellEarliest.Name = "xrTableCellEarliest";
            this.xrTableCellEarliest.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrTableCellEarliest, "xrTableCellEarliest");
            this.xrTableCellEarliest.Weight = 0.4619230769230769D;
            this.xrTableCellEarliest.BeforePrint += new System.Drawing.Printing.PrintEventHandler(xrTableCellYear_BeforePrint);
            // 
            // xrTableCellMostRecent
            // 
            this.xrTableCellMostRecent.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "SurnameInfos.MostRecentYearEncountered")});
            this.xrTableCellMostRecent.Name = "xrTableCellMostRecent";
            this.xrTableCellMostRecent.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrTableCellMostRecent, "xrTableCellMostRecent");
            this.xrTableCellMostRecent.Weight = 0.4619230769230769D;
            this.xrTableCellMostRecent.BeforePrint += new System.Drawing.Printing.PrintEventHandler(xrTableCellYear_BeforePrint);
            // 
            // xrLineDivider
            // 
            resources.ApplyResources(this.xrLineDivider, "xrLineDivider");
            this.xrLineDivider.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.xrLineDivider.Name = "xrLineDivider";
            this.xrLineDivider.StylePriority.UseBorderColor = false;
            this.xrLineDivider.StylePriority.UseForeColor = false;
            // 
            // SurnameReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.GroupFooterTotals,
            this.DetailReport,
            this.topMarginBand1,
            this.bottomMarginBand1});
            this.DataSource = null;
            this.Version = "12.2";
            this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
            this.Controls.SetChildIndex(this.topMarginBand1, 0);
            this.Controls.SetChildIndex(this.DetailReport, 0);
            this.Controls.SetChildIndex(this.GroupFooterTotals, 0);
            this.Controls.SetChildIndex(this.PageFooter, 0);
            this.Controls.SetChildIndex(this.ReportFooter, 0);
            this.Controls.SetChildIndex(this.Detail, 0);
            this.Controls.SetChildIndex(this.PageHeader, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTableHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTableTotals)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion

        private DevExpress.XtraReports.UI.XRTable xrTableHeader;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRowHeaderContents;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellHeaderSurname;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellHeaderCount;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellHeaderMostRecent;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellHeaderMale;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellHeaderFemale;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellHeaderEarliest;
        private DevExpress.XtraReports.UI.GroupFooterBand GroupFooterTotals;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
        private DevExpress.XtraReports.UI.DetailBand Detail1;
        private DevExpress.XtraReports.UI.XRTable xrTable;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellSurname;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellCount;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellMale;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellFemale;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellEarliest;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellMostRecent;
        private DevExpress.XtraReports.UI.XRLine xrLineDivider;
        private DevExpress.XtraReports.UI.XRTable xrTableTotals;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow2;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellTotals;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellTotalCount;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellTotalMale;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellTotalFemale;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell5;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell6;
    }
}
