namespace FTM.UI.PublishModule.Reports
{
    partial class MarriageReport
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarriageReport));
            this.xrLineDivider = new DevExpress.XtraReports.UI.XRLine();
            this.xrLineTitle = new DevExpress.XtraReports.UI.XRLine();
            this.xrLineHeader = new DevExpress.XtraReports.UI.XRLine();
            this.xrTableDetail = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRowDetail = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCellHusband = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellWife = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellMarriage = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellRelation = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableHeader = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRowHeader = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCellHeaderHusband = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellHeaderWife = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellHeaderMarriage = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellHeaderRelation = new DevExpress.XtraReports.UI.XRTableCell();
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
            this.xrTableCellHusband,
            this.xrTableCellWife,
            this.xrTableCellMarriage,
            this.xrTableCellRelation});
            this.xrTableRowDetail.Name = "xrTableRowDetail";
            this.xrTableRowDetail.Weight = 1D;
            // 
            // xrTableCellHusband
            // 
            this.xrTableCellHusband.CanShrink = true;
            this.xrTableCellHusband.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabRelationship.colName1"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabRelationship.colID1"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabRelationship.colPrimaryID")});
            resources.ApplyResources(this.xrTableCellHusband, "xrTableCellHusband");
            this.xrTableCellHusband.Name = "xrTableCellHusband";
            this.xrTableCellHusband.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrTableCellHusband.StylePriority.UseFont = false;
            this.xrTableCellHusband.Weight = 0.29538461538461536D;
            // 
            // xrTableCellWife
            // 
            this.xrTableCellWife.CanShrink = true;
            this.xrTableCellWife.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabRelationship.colName2"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabRelationship.colID2"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabRelationship.colSecondaryID")});
            this.xrTableCellWife.Name = "xrTableCellWife";
            this.xrTableCellWife.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            resources.ApplyResources(this.xrTableCellWife, "xrTableCellWife");
            this.xrTableCellWife.Weight = 0.29538461538461536D;
            // 
            // xrTableCellMarriage
            // 
            this.xrTableCellMarriage.CanShrink = true;
            this.xrTableCellMarriage.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabRelationship.colMarriageDate")});
            this.xrTableCellMarriage.Name = "xrTableCellMarriage";
            this.xrTableCellMarriage.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            resources.ApplyResources(this.xrTableCellMarriage, "xrTableCellMarriage");
            this.xrTableCellMarriage.Weight = 0.17846153846153845D;
            // 
            // xrTableCellRelation
            // 
            this.xrTableCellRelation.CanShrink = true;
            this.xrTableCellRelation.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabRelationship.colRelation")});
            this.xrTableCellRelation.Name = "xrTableCellRelation";
            this.xrTableCellRelation.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            resources.ApplyResources(this.xrTableCellRelation, "xrTableCellRelation");
            this.xrTableCellRelation.Weight = 0.23076923076923078D;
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
            this.xrTableCellHeaderHusband,
            this.xrTableCellHeaderWife,
            this.xrTableCellHeaderMarriage,
            this.xrTableCellHeaderRelation});
            this.xrTableRowHeader.Name = "xrTableRowHeader";
            this.xrTableRowHeader.Weight = 1D;
            // 
            // xrTableCellHeaderHusband
            // 
            this.xrTableCellHeaderHusband.Name = "xrTableCellHeaderHusband";
            this.xrTableCellHeaderHusband.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            resources.ApplyResources(this.xrTableCellHeaderHusband, "xrTableCellHeaderHusband");
            this.xrTableCellHeaderHusband.Weight = 0.29538461538461536D;
            // 
            // xrTableCellHeaderWife
            // 
            this.xrTableCellHeaderWife.Name = "xrTableCellHeaderWife";
            this.xrTableCellHeaderWife.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            resources.ApplyResources(this.xrTableCellHeaderWife, "xrTableCellHeaderWife");
            this.xrTableCellHeaderWife.Weight = 0.29538461538461536D;
            // 
            // xrTableCellHeaderMarriage
            // 
            this.xrTableCellHeaderMarriage.Name = "xrTableCellHeaderMarriage";
            this.xrTableCellHeaderMarriage.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            resources.ApplyResources(this.xrTableCellHeaderMarriage, "xrTableCellHeaderMarriage");
            this.xrTableCellHeaderMarriage.Weight = 0.17846153846153845D;
            // 
            // xrTableCellHeaderRelation
            // 
            this.xrTableCellHeaderRelation.Name = "xrTableCellHeaderRelation";
            this.xrTableCellHeaderRelation.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            resources.ApplyResources(this.xrTableCellHeaderRelation, "xrTableCellHeaderRelation");
            this.xrTableCellHeaderRelation.Weight = 0.23076923076923078D;
            // 
            // MarriageReport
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
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellHusband;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellWife;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellMarriage;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellRelation;
        private DevExpress.XtraReports.UI.XRTable xrTableHeader;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRowHeader;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellHeaderHusband;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellHeaderWife;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellHeaderMarriage;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellHeaderRelation;
    }
}
