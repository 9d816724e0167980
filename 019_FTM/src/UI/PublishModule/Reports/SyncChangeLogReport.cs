/*
 * Builds a printable log of sync changes from the XML in reportXml, which CreateDataSet loads into
 * the shared dataSet. The report groups tabChanges rows by colProject and colArea, both ascending,
 * and repeats the group headers on every page. Each detail row prints the change, the modifier,
 * the count and the operation. BeforePrint handlers then trim the area text and draw row borders.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.Data;
using FTM.Shared;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Printing;
using System.IO;

namespace FTM.UI.PublishModule.Reports
{
    public class SyncChangeLogReport : BaseReport
    {
        private IContainer components;

        private XRLabel xrLabelChange;

        private XRLine xrLine6;

        private XRLabel xrLabelProject;

        private GroupHeaderBand xrGroupArea;

        private XRLabel xrLabelArea;

        private GroupHeaderBand xrGroupProject;

        private DetailReportBand DetailReport;

        private DetailBand xrDetailOperation;

        private XRLabel xrLabelCount;
        private XRLabel xrLabelModifyBy;

        private XRLabel xrLabelOperation;

        public SyncChangeLogReport()
        {
            this.InitializeComponent();
            this.reportName = "SyncChangeLogReport";            
            base.Name = OtherReportsResource.OtherReport_G_SyncChangeLog;
            this.Title = OtherReportsResource.OtherReport_G_SyncChangeLog;
            base.Margins = new System.Drawing.Printing.Margins(50, 50, 75, 75);
            this.ShowFooter = true;
            this.FooterIncludePrintDate = true;
            this.FooterIncludePrintTime = true;
            this.FooterIncludePageNumber = true;
        }

        protected override void SetupReportSpecificSections()
        {
            // no custom sections for this report
        }

        /// <summary>
        /// Clearing first removes rows from any earlier load, so a rebuild does not append
        /// duplicates. InferTypedSchema gives the columns types inferred from the XML values.
        /// </summary>
        protected override void CreateDataSet()
        {
            this.dataSet.Clear();
            using (StringReader stringReader = new StringReader(this.reportXml))
            {
                this.dataSet.ReadXml(stringReader, XmlReadMode.InferTypedSchema);
            }
        }

        /// <summary>
        /// Drops the first character of the area text, so "1North" prints as "North". Null or empty
        /// text is left as it is.
        /// </summary>
        private void xrLabelArea_BeforePrint(object sender, PrintEventArgs e)
        {
            var label = sender as XRLabel;
            if (label != null)
            {
                if (!String.IsNullOrEmpty(label.Text))
                {
                    label.Text = label.Text.Substring(1);
                }
            }
        }

        /// <summary>
        /// Shared by all four detail labels, whose Tag is bound to colCount. A row with a count
        /// gets a 1-wide top border, and a row without one gets no border.
        /// </summary>
        private void xrLabelCount_BeforePrint(object sender, PrintEventArgs e)
        {
            var label = sender as XRLabel;
            if (label != null)
            {                
                var count = label.Tag as string;
                label.BorderWidth = 1;
                label.Borders = String.IsNullOrEmpty(count) ? DevExpress.XtraPrinting.BorderSide.None : DevExpress.XtraPrinting.BorderSide.Top;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components are released only on an explicit dispose, not during finalization.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncChangeLogReport));
            this.xrLabelChange = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine6 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelProject = new DevExpress.XtraReports.UI.XRLabel();
            this.xrGroupArea = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.xrLabelArea = new DevExpress.XtraReports.UI.XRLabel();
            this.xrGroupProject = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.xrDetailOperation = new DevExpress.XtraReports.UI.DetailBand();
            this.xrLabelModifyBy = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelCount = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelOperation = new DevExpress.XtraReports.UI.XRLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine6});
            resources.ApplyResources(this.PageHeader, "PageHeader");
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.Controls.SetChildIndex(this.xrLine6, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            // 
            // Detail
            // 
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.KeepTogether = true;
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
            // xrLineFooter
            // 
            resources.ApplyResources(this.xrLineFooter, "xrLineFooter");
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
            // xrSubreportPreparerInfo
            // 
            resources.ApplyResources(this.xrSubreportPreparerInfo, "xrSubreportPreparerInfo");
            // 
            // xrLabelPageNumber
            // 
            resources.ApplyResources(this.xrLabelPageNumber, "xrLabelPageNumber");
            this.xrLabelPageNumber.StylePriority.UseBackColor = false;
            this.xrLabelPageNumber.StylePriority.UseFont = false;
            this.xrLabelPageNumber.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelDateTime
            // 
            resources.ApplyResources(this.xrLabelDateTime, "xrLabelDateTime");
            this.xrLabelDateTime.StylePriority.UseFont = false;
            this.xrLabelDateTime.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelChange
            // 
            resources.ApplyResources(this.xrLabelChange, "xrLabelChange");
            this.xrLabelChange.CanShrink = true;
            this.xrLabelChange.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", this.dataSet, "tabChanges.colChange", "{0}"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", this.dataSet, "tabChanges.colCount", "{0}")});
            this.xrLabelChange.Multiline = true;
            this.xrLabelChange.Name = "xrLabelChange";
            this.xrLabelChange.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 100F);
            this.xrLabelChange.StylePriority.UseBorderColor = false;
            this.xrLabelChange.StylePriority.UsePadding = false;
            this.xrLabelChange.StylePriority.UseTextAlignment = false;
            this.xrLabelChange.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelCount_BeforePrint);
            // 
            // xrAdditionalFooterInfo
            // 
            this.xrAdditionalFooterInfo.DataBindings.Add(new DevExpress.XtraReports.UI.XRBinding("Text", this.dataSet, "tabAdditionalInfo.text"));
            // 
            // xrLine6
            // 
            this.xrLine6.BorderWidth = 3;
            this.xrLine6.LineWidth = 3;
            resources.ApplyResources(this.xrLine6, "xrLine6");
            this.xrLine6.Name = "xrLine6";
            // 
            // xrLabelProject
            // 
            resources.ApplyResources(this.xrLabelProject, "xrLabelProject");
            this.xrLabelProject.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.xrLabelProject.CanShrink = true;
            this.xrLabelProject.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabChanges.colProject")});
            this.xrLabelProject.Name = "xrLabelProject";
            this.xrLabelProject.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 1, 0, 100F);
            this.xrLabelProject.StylePriority.UseBackColor = false;
            this.xrLabelProject.StylePriority.UseBorderColor = false;
            this.xrLabelProject.StylePriority.UseBorders = false;
            this.xrLabelProject.StylePriority.UseFont = false;
            this.xrLabelProject.StylePriority.UsePadding = false;
            this.xrLabelProject.StylePriority.UseTextAlignment = false;
            // 
            // xrGroupArea
            // 
            this.xrGroupArea.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelArea});
            this.xrGroupArea.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("colArea", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            resources.ApplyResources(this.xrGroupArea, "xrGroupArea");
            this.xrGroupArea.Name = "xrGroupArea";
            this.xrGroupArea.RepeatEveryPage = true;
            // 
            // xrLabelArea
            // 
            resources.ApplyResources(this.xrLabelArea, "xrLabelArea");
            this.xrLabelArea.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.xrLabelArea.CanShrink = true;
            this.xrLabelArea.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabChanges.colArea")});
            this.xrLabelArea.Name = "xrLabelArea";
            this.xrLabelArea.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 1, 0, 100F);
            this.xrLabelArea.StylePriority.UseBackColor = false;
            this.xrLabelArea.StylePriority.UseBorderColor = false;
            this.xrLabelArea.StylePriority.UseBorders = false;
            this.xrLabelArea.StylePriority.UseFont = false;
            this.xrLabelArea.StylePriority.UsePadding = false;
            this.xrLabelArea.StylePriority.UseTextAlignment = false;
            this.xrLabelArea.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelArea_BeforePrint);
            // 
            // xrGroupProject
            // 
            this.xrGroupProject.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelProject});
            this.xrGroupProject.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("colProject", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            resources.ApplyResources(this.xrGroupProject, "xrGroupProject");
            this.xrGroupProject.Level = 1;
            this.xrGroupProject.Name = "xrGroupProject";
            this.xrGroupProject.RepeatEveryPage = true;
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.xrDetailOperation});
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // xrDetailOperation
            // 
            this.xrDetailOperation.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelModifyBy,
            this.xrLabelCount,
            this.xrLabelChange,
            this.xrLabelOperation});
            resources.ApplyResources(this.xrDetailOperation, "xrDetailOperation");
            this.xrDetailOperation.Name = "xrDetailOperation";
            // 
            // xrLabelModifyBy
            // 
            resources.ApplyResources(this.xrLabelModifyBy, "xrLabelModifyBy");
            this.xrLabelModifyBy.CanShrink = true;
            this.xrLabelModifyBy.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", this.dataSet, "tabChanges.colModifyBy", "{0}"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", this.dataSet, "tabChanges.colCount", "{0}")});
            this.xrLabelModifyBy.Multiline = true;
            this.xrLabelModifyBy.Name = "xrLabelModifyBy";
            this.xrLabelModifyBy.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.xrLabelModifyBy.StylePriority.UseBorderColor = false;
            this.xrLabelModifyBy.StylePriority.UsePadding = false;
            this.xrLabelModifyBy.StylePriority.UseTextAlignment = false;
            this.xrLabelModifyBy.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelCount_BeforePrint);

            // 
            // xrLabelCount
            // 
            resources.ApplyResources(this.xrLabelCount, "xrLabelCount");
            this.xrLabelCount.CanShrink = true;
            this.xrLabelCount.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", this.dataSet, "tabChanges.colCount", "{0}"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", this.dataSet, "tabChanges.colCount", "{0}")});
            this.xrLabelCount.Name = "xrLabelCount";
            this.xrLabelCount.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.xrLabelCount.StylePriority.UseBorderColor = false;
            this.xrLabelCount.StylePriority.UsePadding = false;
            this.xrLabelCount.StylePriority.UseTextAlignment = false;
            this.xrLabelCount.WordWrap = false;
            this.xrLabelCount.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelCount_BeforePrint);
            // 
            // xrLabelOperation
            // 
            resources.ApplyResources(this.xrLabelOperation, "xrLabelOperation");
            this.xrLabelOperation.CanShrink = true;
            this.xrLabelOperation.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", this.dataSet, "tabChanges.colOperation", "{0}"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", this.dataSet, "tabChanges.colCount", "{0}")});
            this.xrLabelOperation.Multiline = true;
            this.xrLabelOperation.Name = "xrLabelOperation";
            this.xrLabelOperation.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.xrLabelOperation.StylePriority.UseBorderColor = false;
            this.xrLabelOperation.StylePriority.UsePadding = false;
            this.xrLabelOperation.StylePriority.UseTextAlignment = false;
            this.xrLabelOperation.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelCount_BeforePrint);
            // 
            // SyncChangeLogReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.topMarginBand1,
            this.bottomMarginBand1,
            this.xrGroupArea,
            this.xrGroupProject,
            this.DetailReport});
            resources.ApplyResources(this, "$this");
            this.Version = "10.1";
            this.Controls.SetChildIndex(this.DetailReport, 0);
            this.Controls.SetChildIndex(this.xrGroupProject, 0);
            this.Controls.SetChildIndex(this.xrGroupArea, 0);
            this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
            this.Controls.SetChildIndex(this.topMarginBand1, 0);
            this.Controls.SetChildIndex(this.PageFooter, 0);
            this.Controls.SetChildIndex(this.ReportFooter, 0);
            this.Controls.SetChildIndex(this.Detail, 0);
            this.Controls.SetChildIndex(this.PageHeader, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
    }
}
