/*
 * Prints a person index in two columns, grouped under a header for each first letter in ascending
 * order, using the page header, footer and title controls it inherits from BaseReport. Each detail
 * row shows an entry's formatted index text, and the binding source is typed to PersonIndexEntry.
 * SetupReportSpecificSections applies the title, header and body text options where they exist.
 * When the book header is hidden, the title handler moves the title to the top left.
 */
using FTM.Charting.Shared.Indexers;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Utilities;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace FTM.UI.PublishModule.Reports
{
    public class ColumnIndexReport : BaseReport
    {
        #region Member Variables

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.BindingSource bindingSource;

        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeaderFirstLetter;
        private DevExpress.XtraReports.UI.XRLabel xrLabelFirstLetter;
        private DevExpress.XtraReports.UI.XRLabel xrLabelPersonIndexInfo;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ColumnIndexReport class.
        /// </summary>
        public ColumnIndexReport()
        {
            InitializeComponent();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Does nothing, so this class builds no data set of its own.
        /// </summary>
        protected override void CreateDataSet()
        {
        }

        /// <summary>
        /// Each lookup is checked for null, so a text type missing from the dictionary leaves that
        /// control with its designer font.
        /// </summary>
        protected override void SetupReportSpecificSections()
        {
            TextOptions options;
            this.fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Title, out options);
            if (options != null)
                ReportUtils.SetControlOptions(this.xrLabelReportTitle, options, false);

            this.fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Headers, out options);
            if (options != null)
                ReportUtils.SetControlOptions(this.xrLabelFirstLetter, options, true);

            //Set the font for the index entry label
            this.fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out options);
            if (options != null)
                ReportUtils.SetControlOptions(this.xrLabelPersonIndexInfo, options, false);

        }

        /// <summary>
        /// Only when the book header label is hidden is the title label that raised the event
        /// placed at 0,0 of its container.
        /// </summary>
        protected override void OnBeforeTitlePrint(object sender, PrintEventArgs e)
        {
            if (!this.xrLabelBookHeader.Visible)
            {
                var label = sender as DevExpress.XtraReports.UI.XRLabel;
                label.Location = new Point(0, 0);
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnIndexReport));
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.GroupHeaderFirstLetter = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.xrLabelFirstLetter = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPersonIndexInfo = new DevExpress.XtraReports.UI.XRLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.StylePriority.UseBackColor = false;
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelPersonIndexInfo});
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.MultiColumn.ColumnCount = 2;
            this.Detail.MultiColumn.Mode = DevExpress.XtraReports.UI.MultiColumnMode.UseColumnCount;
            this.Detail.StylePriority.UseBackColor = false;
            // 
            // PageFooter
            // 
            resources.ApplyResources(this.PageFooter, "PageFooter");
            this.PageFooter.StylePriority.UseBackColor = false;
            // 
            // xrLabelReportTitle
            // 
            this.xrLabelReportTitle.StylePriority.UseTextAlignment = false;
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
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(FTM.Charting.Shared.Indexers.PersonIndexEntry);
            // 
            // GroupHeaderFirstLetter
            // 
            this.GroupHeaderFirstLetter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelFirstLetter});
            this.GroupHeaderFirstLetter.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("FirstLetter", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            resources.ApplyResources(this.GroupHeaderFirstLetter, "GroupHeaderFirstLetter");
            this.GroupHeaderFirstLetter.Name = "GroupHeaderFirstLetter";
            // 
            // xrLabelFirstLetter
            // 
            resources.ApplyResources(this.xrLabelFirstLetter, "xrLabelFirstLetter");
            this.xrLabelFirstLetter.Borders = ((DevExpress.XtraPrinting.BorderSide)((global::DevExpress.XtraPrinting.BorderSide.Top | global::DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrLabelFirstLetter.CanShrink = true;
            this.xrLabelFirstLetter.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "FirstLetter")});
            this.xrLabelFirstLetter.Name = "xrLabelFirstLetter";
            this.xrLabelFirstLetter.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelFirstLetter.StylePriority.UseBorderColor = false;
            this.xrLabelFirstLetter.StylePriority.UseBorders = false;
            this.xrLabelFirstLetter.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelPersonIndexInfo
            // 
            this.xrLabelPersonIndexInfo.CanShrink = true;
            this.xrLabelPersonIndexInfo.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "FormattedPersonIndexEntry")});
            resources.ApplyResources(this.xrLabelPersonIndexInfo, "xrLabelPersonIndexInfo");
            this.xrLabelPersonIndexInfo.Multiline = true;
            this.xrLabelPersonIndexInfo.Name = "xrLabelPersonIndexInfo";
            this.xrLabelPersonIndexInfo.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // ColumnIndexReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.topMarginBand1,
            this.bottomMarginBand1,
            this.GroupHeaderFirstLetter});
            this.Version = "12.2";
            this.Controls.SetChildIndex(this.GroupHeaderFirstLetter, 0);
            this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
            this.Controls.SetChildIndex(this.topMarginBand1, 0);
            this.Controls.SetChildIndex(this.PageFooter, 0);
            this.Controls.SetChildIndex(this.ReportFooter, 0);
            this.Controls.SetChildIndex(this.Detail, 0);
            this.Controls.SetChildIndex(this.PageHeader, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion
    }
}
