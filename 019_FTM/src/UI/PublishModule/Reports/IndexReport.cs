/*
 * Prints a book index as rows of names and their page numbers, styled from the book's font
 * options. Each Detail row binds its labels to the Name and PageNumbers fields of NameIndexEntry
 * items through the binding source. After each print, the labels are handed to the base class's
 * leftHandLabel and rightHandLabel fields.
 */
using System;
using FTM.UI.PublishModule.Utilities;
using System.Drawing.Printing;

using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared;
using System.Collections.Generic;
using DevExpress.XtraReports.UI;
using System.ComponentModel;

namespace FTM.UI.PublishModule.Reports
{
    public class IndexReport : BaseBookIndexReport 
    {
        private IContainer components;
        private BindingSource bindingSource;
        private DevExpress.XtraReports.UI.XRLabel xrLabelName;
        private DevExpress.XtraReports.UI.XRLabel xrLabelPageNumbers;
        private DevExpress.XtraReports.UI.XRLine xrLineDots;

        public IndexReport()
        {
            InitializeComponent();
        }

        public IndexReport(BookItemProperties bookItemProps, BookProperties bookProps, string chapterName, int chapterNo)
            : base(bookItemProps, bookProps, chapterName, chapterNo)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the most recently printed name label in leftHandLabel. The page-number handler
        /// below does the same for rightHandLabel.
        /// </summary>
        private void xrLabelName_AfterPrint(object sender, EventArgs e)
        {
            leftHandLabel = sender as DevExpress.XtraReports.UI.XRLabel;
        }

        private void xrLabelPageNumbers_AfterPrint(object sender, EventArgs e)
        {
            rightHandLabel = sender as DevExpress.XtraReports.UI.XRLabel;
        }

        protected override void CreateDataSet()
        {
            
        }


        protected override void SetupReportSpecificSections()
        {
            // Reused for both lookups. TryGetValue sets it to null on a missing key, so the body
            // check never sees the title's options.
            TextOptions textOpts;

            // The title font styles the title; when it is absent the designer styling stays.
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Title, out textOpts);
            // Setup Front matter page title

            if (textOpts != null)
            {
               ReportUtils.SetControlOptions(xrLabelReportTitle, textOpts, false);
            }

            // The body font styles both detail labels; page numbers get true, names get false.
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out textOpts);
            // Setup details elements

            if (textOpts != null)
            {
                ReportUtils.SetControlOptions(xrLabelName, textOpts, false);
                ReportUtils.SetControlOptions(xrLabelPageNumbers, textOpts, true);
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

        /// <summary>
        /// Besides binding the rows and keeping each row together, this hides the page number and
        /// date labels on index pages.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndexReport));
            this.xrLineDots = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelPageNumbers = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelName = new DevExpress.XtraReports.UI.XRLabel();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLineDots,
            this.xrLabelPageNumbers,
            this.xrLabelName});
            this.Detail.Height = 20;
            this.Detail.KeepTogether = true;
            // 
            // PageFooter
            // 
            this.PageFooter.Height = 32;
            // 
            // xrLabelReportTitle
            // 
            this.xrLabelReportTitle.StylePriority.UseTextAlignment = false;
            resources.ApplyResources(this.xrLabelReportTitle, "xrLabelReportTitle");
            this.xrLabelReportTitle.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // xrLabelPageNumber
            // 
            this.xrLabelPageNumber.Visible = false;
            // 
            // xrLabelDateTime
            // 
            this.xrLabelDateTime.Visible = false;
            // 
            // xrLabelBookFooter
            // 
            this.xrLabelBookFooter.StylePriority.UseFont = false;
            this.xrLabelBookFooter.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelBookHeader
            // 
            this.xrLabelBookHeader.StylePriority.UseTextAlignment = false;
            // 
            // xrLineDots
            // 
            this.xrLineDots.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.xrLineDots.LineWidth = 2;
            resources.ApplyResources(this.xrLineDots, "xrLineDots");
            this.xrLineDots.Name = "xrLineDots";
            // 
            // xrLabelPageNumbers
            // 
            this.xrLabelPageNumbers.CanShrink = true;
            this.xrLabelPageNumbers.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "PageNumbers", "")});
            resources.ApplyResources(this.xrLabelPageNumbers, "xrLabelPageNumbers");
            this.xrLabelPageNumbers.Multiline = true;
            this.xrLabelPageNumbers.Name = "xrLabelPageNumbers";
            this.xrLabelPageNumbers.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelPageNumbers.StylePriority.UseFont = false;
            this.xrLabelPageNumbers.StylePriority.UseTextAlignment = false;
            this.xrLabelPageNumbers.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.xrLabelPageNumbers.AfterPrint += new System.EventHandler(this.xrLabelPageNumbers_AfterPrint);
            // 
            // xrLabelName
            // 
            this.xrLabelName.CanShrink = true;
            this.xrLabelName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Name", "")});
            resources.ApplyResources(this.xrLabelName, "xrLabelName");
            this.xrLabelName.Multiline = true;
            this.xrLabelName.Name = "xrLabelName";
            this.xrLabelName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelName.StylePriority.UseFont = false;
            this.xrLabelName.AfterPrint += new System.EventHandler(this.xrLabelName_AfterPrint);
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(NameIndexEntry);
            this.DataSource = this.bindingSource;
            // 
            // IndexReport
            // 
            this.Version = "8.2";
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }


        
    }
}
