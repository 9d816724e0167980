namespace FTM.UI.PublishModule.Reports
{
    partial class LdsSummaryReport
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

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LdsSummaryReport));
            this.xrLineDivider = new DevExpress.XtraReports.UI.XRLine();
            this.xrLineTitle = new DevExpress.XtraReports.UI.XRLine();
            this.xrLineHeader = new DevExpress.XtraReports.UI.XRLine();
            this.xrTableDetail = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRowDetail = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrCellPerson = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrCellLifespan = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrCellSpouse = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrCellBapt = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrCellConf = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrCellInit = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrCellEndow = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrCellSealSP = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrCellSealSS = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableHeader = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRowHeader = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrCellHeaderPerson = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrCellHeaderLifespan = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrCellHeaderSpouse = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrCellHeaderBapt = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrCellHeaderConf = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrCellHeaderInit = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrCellHeaderEndow = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrCellHeaderSealSP = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrCellHeaderSealSS = new DevExpress.XtraReports.UI.XRTableCell();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTableDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTableHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrTableHeader,
            this.xrLineHeader,
            this.xrLineTitle});
            resources.ApplyResources(this.PageHeader, "PageHeader");
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.Controls.SetChildIndex(this.xrLineTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLineHeader, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrTableHeader, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrTableDetail,
            this.xrLineDivider});
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.KeepTogether = true;
            this.Detail.StylePriority.UseBackColor = false;
            // 
            // PageFooter
            // 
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
            // xrLineDivider
            // 
            resources.ApplyResources(this.xrLineDivider, "xrLineDivider");
            this.xrLineDivider.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.xrLineDivider.Name = "xrLineDivider";
            // 
            // xrLineTitle
            // 
            this.xrLineTitle.BorderWidth = 3;
            this.xrLineTitle.LineWidth = 3;
            resources.ApplyResources(this.xrLineTitle, "xrLineTitle");
            this.xrLineTitle.Name = "xrLineTitle";
            // 
            // xrLineHeader
            // 
            resources.ApplyResources(this.xrLineHeader, "xrLineHeader");
            this.xrLineHeader.Name = "xrLineHeader";
            // 
            // xrTableDetail
            // 
            resources.ApplyResources(this.xrTableDetail, "xrTableDetail");
            this.xrTableDetail.Name = "xrTableDetail";
            this.xrTableDetail.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRowDetail});
            this.xrTableDetail.StylePriority.UseFont = false;
            // 
            // xrTableRowDetail
            // 
            this.xrTableRowDetail.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrCellPerson,
            this.xrCellLifespan,
            this.xrCellSpouse,
            this.xrCellBapt,
            this.xrCellConf,
            this.xrCellInit,
            this.xrCellEndow,
            this.xrCellSealSP,
            this.xrCellSealSS});
            this.xrTableRowDetail.Name = "xrTableRowDetail";
            this.xrTableRowDetail.Weight = 1D;
            // 
            // xrCellPerson
            // 
            this.xrCellPerson.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabOrdinance.colPersonName"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabOrdinance.colPersonID"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabOrdinance.colPersonID")});
            resources.ApplyResources(this.xrCellPerson, "xrCellPerson");
            this.xrCellPerson.Name = "xrCellPerson";
            this.xrCellPerson.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrCellPerson.StylePriority.UseFont = false;
            this.xrCellPerson.Weight = 0.275D;
            // 
            // xrCellLifespan
            // 
            this.xrCellLifespan.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabOrdinance.colLifespan")});
            this.xrCellLifespan.Name = "xrCellLifespan";
            this.xrCellLifespan.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrCellLifespan.Weight = 0.15D;
            // 
            // xrCellSpouse
            // 
            this.xrCellSpouse.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabOrdinance.colSpouseName"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabOrdinance.colSpouseID"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabOrdinance.colSpouseID")});
            this.xrCellSpouse.Name = "xrCellSpouse";
            this.xrCellSpouse.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            resources.ApplyResources(this.xrCellSpouse, "xrCellSpouse");
            this.xrCellSpouse.Weight = 0.275D;
            // 
            // xrCellBapt
            // 
            resources.ApplyResources(this.xrCellBapt, "xrCellBapt");
            this.xrCellBapt.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            this.xrCellBapt.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            this.xrCellBapt.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabOrdinance.colBapt")});
            this.xrCellBapt.Name = "xrCellBapt";
            this.xrCellBapt.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrCellBapt.StylePriority.UseBorderColor = false;
            this.xrCellBapt.StylePriority.UseBorderDashStyle = false;
            this.xrCellBapt.StylePriority.UseBorders = false;
            this.xrCellBapt.StylePriority.UseTextAlignment = false;
            this.xrCellBapt.Weight = 0.05D;
            this.xrCellBapt.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrCellOrdinance_BeforePaint);
            // 
            // xrCellConf
            // 
            resources.ApplyResources(this.xrCellConf, "xrCellConf");
            this.xrCellConf.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            this.xrCellConf.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            this.xrCellConf.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabOrdinance.colConf")});
            this.xrCellConf.Name = "xrCellConf";
            this.xrCellConf.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrCellConf.StylePriority.UseBorderColor = false;
            this.xrCellConf.StylePriority.UseBorderDashStyle = false;
            this.xrCellConf.StylePriority.UseBorders = false;
            this.xrCellConf.StylePriority.UseTextAlignment = false;
            this.xrCellConf.Weight = 0.05D;
            this.xrCellConf.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrCellOrdinance_BeforePaint);
            // 
            // xrCellInit
            // 
            resources.ApplyResources(this.xrCellInit, "xrCellInit");
            this.xrCellInit.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            this.xrCellInit.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            this.xrCellInit.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabOrdinance.colInit")});
            this.xrCellInit.Name = "xrCellInit";
            this.xrCellInit.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrCellInit.StylePriority.UseBorderColor = false;
            this.xrCellInit.StylePriority.UseBorderDashStyle = false;
            this.xrCellInit.StylePriority.UseBorders = false;
            this.xrCellInit.StylePriority.UseTextAlignment = false;
            this.xrCellInit.Weight = 0.05D;
            this.xrCellInit.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrCellOrdinance_BeforePaint);
            // 
            // xrCellEndow
            // 
            resources.ApplyResources(this.xrCellEndow, "xrCellEndow");
            this.xrCellEndow.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            this.xrCellEndow.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            this.xrCellEndow.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabOrdinance.colEndow")});
            this.xrCellEndow.Name = "xrCellEndow";
            this.xrCellEndow.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrCellEndow.StylePriority.UseBorderColor = false;
            this.xrCellEndow.StylePriority.UseBorderDashStyle = false;
            this.xrCellEndow.StylePriority.UseBorders = false;
            this.xrCellEndow.StylePriority.UseTextAlignment = false;
            this.xrCellEndow.Weight = 0.05D;
            this.xrCellEndow.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrCellOrdinance_BeforePaint);
            // 
            // xrCellSealSP
            // 
            resources.ApplyResources(this.xrCellSealSP, "xrCellSealSP");
            this.xrCellSealSP.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            this.xrCellSealSP.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            this.xrCellSealSP.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabOrdinance.colSealSP")});
            this.xrCellSealSP.Name = "xrCellSealSP";
            this.xrCellSealSP.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrCellSealSP.StylePriority.UseBorderColor = false;
            this.xrCellSealSP.StylePriority.UseBorderDashStyle = false;
            this.xrCellSealSP.StylePriority.UseBorders = false;
            this.xrCellSealSP.StylePriority.UseTextAlignment = false;
            this.xrCellSealSP.Weight = 0.05D;
            this.xrCellSealSP.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrCellOrdinance_BeforePaint);
            // 
            // xrCellSealSS
            // 
            resources.ApplyResources(this.xrCellSealSS, "xrCellSealSS");
            this.xrCellSealSS.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            this.xrCellSealSS.Borders = ((DevExpress.XtraPrinting.BorderSide)((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right)));
            this.xrCellSealSS.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabOrdinance.colSealSS")});
            this.xrCellSealSS.Name = "xrCellSealSS";
            this.xrCellSealSS.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrCellSealSS.StylePriority.UseBorderColor = false;
            this.xrCellSealSS.StylePriority.UseBorderDashStyle = false;
            this.xrCellSealSS.StylePriority.UseBorders = false;
            this.xrCellSealSS.StylePriority.UseTextAlignment = false;
            this.xrCellSealSS.Weight = 0.05D;
            this.xrCellSealSS.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrCellOrdinance_BeforePaint);
            // 
            // xrTableHeader
            // 
            resources.ApplyResources(this.xrTableHeader, "xrTableHeader");
            this.xrTableHeader.Name = "xrTableHeader";
            this.xrTableHeader.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRowHeader});
            this.xrTableHeader.StylePriority.UseFont = false;
            // 
            // xrTableRowHeader
            // 
            this.xrTableRowHeader.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrCellHeaderPerson,
            this.xrCellHeaderLifespan,
            this.xrCellHeaderSpouse,
            this.xrCellHeaderBapt,
            this.xrCellHeaderConf,
            this.xrCellHeaderInit,
            this.xrCellHeaderEndow,
            this.xrCellHeaderSealSP,
            this.xrCellHeaderSealSS});
            this.xrTableRowHeader.Name = "xrTableRowHeader";
            this.xrTableRowHeader.Weight = 1D;
            // 
            // xrCellHeaderPerson
            // 
            this.xrCellHeaderPerson.Name = "xrCellHeaderPerson";
            this.xrCellHeaderPerson.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            resources.ApplyResources(this.xrCellHeaderPerson, "xrCellHeaderPerson");
            this.xrCellHeaderPerson.Weight = 0.275D;
            // 
            // xrCellHeaderLifespan
            // 
            this.xrCellHeaderLifespan.Name = "xrCellHeaderLifespan";
            this.xrCellHeaderLifespan.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            resources.ApplyResources(this.xrCellHeaderLifespan, "xrCellHeaderLifespan");
            this.xrCellHeaderLifespan.Weight = 0.15D;
            // 
            // xrCellHeaderSpouse
            // 
            this.xrCellHeaderSpouse.Name = "xrCellHeaderSpouse";
            this.xrCellHeaderSpouse.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            resources.ApplyResources(this.xrCellHeaderSpouse, "xrCellHeaderSpouse");
            this.xrCellHeaderSpouse.Weight = 0.275D;
            // 
            // xrCellHeaderBapt
            // 
            this.xrCellHeaderBapt.Name = "xrCellHeaderBapt";
            this.xrCellHeaderBapt.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrCellHeaderBapt.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrCellHeaderBapt, "xrCellHeaderBapt");
            this.xrCellHeaderBapt.Weight = 0.05D;
            // 
            // xrCellHeaderConf
            // 
            this.xrCellHeaderConf.Name = "xrCellHeaderConf";
            this.xrCellHeaderConf.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrCellHeaderConf.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrCellHeaderConf, "xrCellHeaderConf");
            this.xrCellHeaderConf.Weight = 0.05D;
            // 
            // xrCellHeaderInit
            // 
            this.xrCellHeaderInit.Name = "xrCellHeaderInit";
            this.xrCellHeaderInit.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrCellHeaderInit.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrCellHeaderInit, "xrCellHeaderInit");
            this.xrCellHeaderInit.Weight = 0.05D;
            // 
            // xrCellHeaderEndow
            // 
            this.xrCellHeaderEndow.Name = "xrCellHeaderEndow";
            this.xrCellHeaderEndow.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrCellHeaderEndow.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrCellHeaderEndow, "xrCellHeaderEndow");
            this.xrCellHeaderEndow.Weight = 0.05D;
            // 
            // xrCellHeaderSealSP
            // 
            this.xrCellHeaderSealSP.Name = "xrCellHeaderSealSP";
            this.xrCellHeaderSealSP.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrCellHeaderSealSP.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrCellHeaderSealSP, "xrCellHeaderSealSP");
            this.xrCellHeaderSealSP.Weight = 0.05D;
            // 
            // xrCellHeaderSealSS
            // 
            this.xrCellHeaderSealSS.Name = "xrCellHeaderSealSS";
            this.xrCellHeaderSealSS.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrCellHeaderSealSS.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrCellHeaderSealSS, "xrCellHeaderSealSS");
            this.xrCellHeaderSealSS.Weight = 0.05D;
            // 
            // LdsSummaryReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.topMarginBand1,
            this.bottomMarginBand1});
            this.Version = "12.2";
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTableDetail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTableHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion

        private DevExpress.XtraReports.UI.XRLine xrLineTitle;
        private DevExpress.XtraReports.UI.XRLine xrLineHeader;
        private DevExpress.XtraReports.UI.XRLine xrLineDivider;
        private DevExpress.XtraReports.UI.XRTable xrTableDetail;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRowDetail;
        private DevExpress.XtraReports.UI.XRTableCell xrCellPerson;
        private DevExpress.XtraReports.UI.XRTableCell xrCellLifespan;
        private DevExpress.XtraReports.UI.XRTableCell xrCellSpouse;
        private DevExpress.XtraReports.UI.XRTableCell xrCellBapt;
        private DevExpress.XtraReports.UI.XRTableCell xrCellConf;
        private DevExpress.XtraReports.UI.XRTableCell xrCellInit;
        private DevExpress.XtraReports.UI.XRTableCell xrCellEndow;
        private DevExpress.XtraReports.UI.XRTableCell xrCellSealSP;
        private DevExpress.XtraReports.UI.XRTableCell xrCellSealSS;
        private DevExpress.XtraReports.UI.XRTable xrTableHeader;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRowHeader;
        private DevExpress.XtraReports.UI.XRTableCell xrCellHeaderPerson;
        private DevExpress.XtraReports.UI.XRTableCell xrCellHeaderLifespan;
        private DevExpress.XtraReports.UI.XRTableCell xrCellHeaderSpouse;
        private DevExpress.XtraReports.UI.XRTableCell xrCellHeaderBapt;
        private DevExpress.XtraReports.UI.XRTableCell xrCellHeaderConf;
        private DevExpress.XtraReports.UI.XRTableCell xrCellHeaderInit;
        private DevExpress.XtraReports.UI.XRTableCell xrCellHeaderEndow;
        private DevExpress.XtraReports.UI.XRTableCell xrCellHeaderSealSP;
        private DevExpress.XtraReports.UI.XRTableCell xrCellHeaderSealSS;
    }
}
