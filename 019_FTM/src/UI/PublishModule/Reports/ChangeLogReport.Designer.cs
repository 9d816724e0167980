using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraReports.UI;
using System.ComponentModel.Design.Serialization;

namespace FTM.UI.PublishModule.Reports
{
    public class ChangeLogReport : BaseReport
    {
        private IContainer components = null;

        private XRLine xrLine6;

        private XRLabel xrLabelUnderTitle;
        private DetailReportBand DetailReport;
        private DetailBand xrDetailOperation;
        private XRLabel xrChangeDate;
        private XRLabel xrObjectName;
        private XRLabel xrActionName;
        private XRLabel xrChangeDateLabel;
        private XRLabel xrRecordLabel;
        private XRLine xrLine1;
        private XRLine xrLine2;
        private XRLine xrLine3;

        #region Constructor

        public ChangeLogReport(string databaseName, bool isRollback)
        {
            InitializeComponent();
            reportName = "ChangeLogReport";

            if (isRollback)
            {
                Name = Properties.Resources.TurnBackTimeChangeLogTitle;
                Title = Properties.Resources.TurnBackTimeChangeLogTitle;
                xrLabelUnderTitle.Text = string.Format(Properties.Resources.TurnBackTimeChangeLogUnderTitle, databaseName);
            }
            else
            {
                Name = string.Format(Properties.Resources.FullChangeLogTitle, databaseName);
                Title = Name;
                xrLabelUnderTitle.Text = string.Format(Properties.Resources.FullChangeLogUnderTitle, databaseName);
            }

            Margins = new System.Drawing.Printing.Margins(50, 50, 75, 75);
            ShowFooter = true;
            FooterIncludePrintDate = true;
            FooterIncludePrintTime = true;
            FooterIncludePageNumber = true;
        }

        protected override void SetupReportSpecificSections()
        {
        }

        protected override void CreateDataSet()
        {
            dataSet.Clear();
            using (System.IO.StringReader reader = new System.IO.StringReader(reportXml))
            {
                dataSet.ReadXml(reader, System.Data.XmlReadMode.InferTypedSchema);
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.xrLine6 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelUnderTitle = new DevExpress.XtraReports.UI.XRLabel();
            this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.xrDetailOperation = new DevExpress.XtraReports.UI.DetailBand();
            this.xrActionName = new DevExpress.XtraReports.UI.XRLabel();
            this.xrChangeDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrObjectName = new DevExpress.XtraReports.UI.XRLabel();
            this.xrRecordLabel = new DevExpress.XtraReports.UI.XRLabel();
            this.xrChangeDateLabel = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLine2 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLine3 = new DevExpress.XtraReports.UI.XRLine();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine3,
            this.xrLine2,
            this.xrLine1,
            this.xrChangeDateLabel,
            this.xrRecordLabel,
            this.xrLabelUnderTitle,
            this.xrLine6});
            this.PageHeader.HeightF = 96.92654F;
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.Controls.SetChildIndex(this.xrLine6, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelUnderTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrRecordLabel, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrChangeDateLabel, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLine1, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLine2, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLine3, 0);
            // 
            // Detail
            // 
            this.Detail.HeightF = 0F;
            this.Detail.StylePriority.UseBackColor = false;
            this.Detail.StylePriority.UseForeColor = false;
            // 
            // PageFooter
            // 
            this.PageFooter.StylePriority.UseBackColor = false;
            // 
            // xrLabelReportTitle
            // 
            this.xrLabelReportTitle.LocationFloat = new DevExpress.Utils.PointFloat(0F, 17.00001F);
            this.xrLabelReportTitle.SizeF = new System.Drawing.SizeF(750F, 25F);
            this.xrLabelReportTitle.StylePriority.UseTextAlignment = false;
            this.xrLabelReportTitle.Text = "Turn Back Time Change Log";
            this.xrLabelReportTitle.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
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
            // xrLine6
            // 
            this.xrLine6.BorderWidth = 3;
            this.xrLine6.Dpi = 100F;
            this.xrLine6.LineWidth = 3;
            this.xrLine6.LocationFloat = new DevExpress.Utils.PointFloat(0F, 42.69444F);
            this.xrLine6.Name = "xrLine6";
            this.xrLine6.SizeF = new System.Drawing.SizeF(750F, 3F);
            // 
            // xrLabelUnderTitle
            // 
            this.xrLabelUnderTitle.BackColor = System.Drawing.Color.DarkGray;
            this.xrLabelUnderTitle.Dpi = 100F;
            this.xrLabelUnderTitle.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold);
            this.xrLabelUnderTitle.LocationFloat = new DevExpress.Utils.PointFloat(0F, 45.69443F);
            this.xrLabelUnderTitle.Name = "xrLabelUnderTitle";
            this.xrLabelUnderTitle.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelUnderTitle.SizeF = new System.Drawing.SizeF(750F, 23F);
            this.xrLabelUnderTitle.StylePriority.UseBackColor = false;
            this.xrLabelUnderTitle.StylePriority.UseFont = false;
            this.xrLabelUnderTitle.StylePriority.UseTextAlignment = false;
            this.xrLabelUnderTitle.Text = "xrLabelUnderTitle";
            this.xrLabelUnderTitle.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.xrDetailOperation});
            this.DetailReport.Dpi = 100F;
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // xrDetailOperation
            // 
            this.xrDetailOperation.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrActionName,
            this.xrChangeDate,
            this.xrObjectName});
            this.xrDetailOperation.Dpi = 100F;
            this.xrDetailOperation.HeightF = 54.16667F;
            this.xrDetailOperation.Name = "xrDetailOperation";
            // 
            // xrActionName
            // 
            this.xrActionName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "logChanges.nameOfAction")});
            this.xrActionName.Dpi = 100F;
            this.xrActionName.LocationFloat = new DevExpress.Utils.PointFloat(0F, 28.00001F);
            this.xrActionName.Name = "xrActionName";
            this.xrActionName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrActionName.SizeF = new System.Drawing.SizeF(750F, 23F);
            this.xrActionName.Text = "xrActionName";
            // 
            // xrChangeDate
            // 
            this.xrChangeDate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "logChanges.changeDate")});
            this.xrChangeDate.Dpi = 100F;
            this.xrChangeDate.LocationFloat = new DevExpress.Utils.PointFloat(512.5F, 0F);
            this.xrChangeDate.Name = "xrChangeDate";
            this.xrChangeDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrChangeDate.SizeF = new System.Drawing.SizeF(237.5F, 23F);
            this.xrChangeDate.StylePriority.UseTextAlignment = false;
            this.xrChangeDate.Text = "xrChangeDate";
            this.xrChangeDate.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrObjectName
            // 
            this.xrObjectName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "logChanges.nameOfObject")});
            this.xrObjectName.Dpi = 100F;
            this.xrObjectName.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold);
            this.xrObjectName.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrObjectName.Name = "xrObjectName";
            this.xrObjectName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrObjectName.SizeF = new System.Drawing.SizeF(502.0833F, 23F);
            this.xrObjectName.StylePriority.UseFont = false;
            this.xrObjectName.StylePriority.UseTextAlignment = false;
            this.xrObjectName.Text = "xrObjectName";
            this.xrObjectName.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrRecordLabel
            // 
            this.xrRecordLabel.Dpi = 100F;
            this.xrRecordLabel.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold);
            this.xrRecordLabel.LocationFloat = new DevExpress.Utils.PointFloat(0F, 71.6944F);
            this.xrRecordLabel.Name = "xrRecordLabel";
            this.xrRecordLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrRecordLabel.SizeF = new System.Drawing.SizeF(100F, 23F);
            this.xrRecordLabel.StylePriority.UseFont = false;
            this.xrRecordLabel.StylePriority.UseTextAlignment = false;
            this.xrRecordLabel.Text = "Record";
            this.xrRecordLabel.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrChangeDateLabel
            // 
            this.xrChangeDateLabel.Dpi = 100F;
            this.xrChangeDateLabel.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold);
            this.xrChangeDateLabel.LocationFloat = new DevExpress.Utils.PointFloat(512.5F, 71.6944F);
            this.xrChangeDateLabel.Name = "xrChangeDateLabel";
            this.xrChangeDateLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrChangeDateLabel.SizeF = new System.Drawing.SizeF(237.5F, 23F);
            this.xrChangeDateLabel.StylePriority.UseFont = false;
            this.xrChangeDateLabel.StylePriority.UseTextAlignment = false;
            this.xrChangeDateLabel.Text = "Change Date";
            this.xrChangeDateLabel.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLine1
            // 
            this.xrLine1.BorderColor = System.Drawing.Color.LightGray;
            this.xrLine1.Dpi = 100F;
            this.xrLine1.ForeColor = System.Drawing.Color.DarkGray;
            this.xrLine1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 94.6944F);
            this.xrLine1.Name = "xrLine1";
            this.xrLine1.SizeF = new System.Drawing.SizeF(749.9999F, 2.232143F);
            this.xrLine1.StylePriority.UseBorderColor = false;
            this.xrLine1.StylePriority.UseForeColor = false;
            // 
            // xrLine2
            // 
            this.xrLine2.BorderColor = System.Drawing.Color.DimGray;
            this.xrLine2.Dpi = 100F;
            this.xrLine2.ForeColor = System.Drawing.Color.DimGray;
            this.xrLine2.LocationFloat = new DevExpress.Utils.PointFloat(0F, 67.69443F);
            this.xrLine2.Name = "xrLine2";
            this.xrLine2.SizeF = new System.Drawing.SizeF(749.9999F, 2.083336F);
            this.xrLine2.StylePriority.UseBorderColor = false;
            this.xrLine2.StylePriority.UseForeColor = false;
            // 
            // xrLine3
            // 
            this.xrLine3.Dpi = 100F;
            this.xrLine3.LocationFloat = new DevExpress.Utils.PointFloat(0F, 45.69443F);
            this.xrLine3.Name = "xrLine3";
            this.xrLine3.SizeF = new System.Drawing.SizeF(750F, 2.083332F);
            // 
            // ChangeLogReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.topMarginBand1,
            this.bottomMarginBand1,
            this.DetailReport});
            this.Margins = new System.Drawing.Printing.Margins(50, 50, 0, 0);
            this.Version = "15.2";
            this.Controls.SetChildIndex(this.DetailReport, 0);
            this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
            this.Controls.SetChildIndex(this.topMarginBand1, 0);
            this.Controls.SetChildIndex(this.PageFooter, 0);
            this.Controls.SetChildIndex(this.ReportFooter, 0);
            this.Controls.SetChildIndex(this.Detail, 0);
            this.Controls.SetChildIndex(this.PageHeader, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        #endregion Constructor
   }
}
