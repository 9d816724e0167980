/*
 * Lays out and fills a one-record report block that shows preparer details from a SubmitterInfo.
 * The designer code builds a bordered panel of caption and data labels, with the data labels bound
 * to Name, Email, Phone and Address. SetupReportSpecificSettings must run before the report is
 * rendered: it applies fonts, sets visibility, sizes the columns to the width given and sets the
 * data source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraReports.UI;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Utilities;
using FTM.Charting.Shared;
using FTM.Charting.Shared.Models;
using DevExpress.XtraPrinting;
using FTM.Shared;

namespace FTM.UI.PublishModule.Reports {
    public class PreparerInfoReport : XtraReport {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        protected DevExpress.XtraReports.UI.XRPanel xrPanelPreparer;
        protected DevExpress.XtraReports.UI.XRLabel xrLabelPreparedBy;
        protected DevExpress.XtraReports.UI.XRLabel xrLabelPreparer;
        protected DevExpress.XtraReports.UI.XRLabel xrDataPreparerName;
        protected DevExpress.XtraReports.UI.XRLabel xrDataPreparerEmail;
        protected DevExpress.XtraReports.UI.XRLabel xrLabelEmail;
        protected DevExpress.XtraReports.UI.XRLabel xrDataPreparerPhone;
        protected DevExpress.XtraReports.UI.XRLabel xrLabelPhone;
        protected DevExpress.XtraReports.UI.XRLabel xrLabelAddress;
        protected DevExpress.XtraReports.UI.XRLabel xrDataPreparerAddress;
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;

        public PreparerInfoReport() {
            InitializeComponent();
        }

        /// <summary>
        /// Styling comes first, then visibility and layout, and binding comes last.
        /// </summary>
        public void SetupReportSpecificSettings(FontOptions fontOptions, bool showPreparerInfo, int width, SubmitterInfo submitterInfo) {
            TextOptions textOptions;
            // If there is no Preparer_Info entry, textOptions stays null and every label keeps its
            // designer font.
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Preparer_Info, out textOptions);
            if (textOptions != null) {
                ReportUtils.SetControlOptions(xrLabelPreparedBy, textOptions, false);
                ReportUtils.SetControlOptions(xrLabelPreparer, textOptions, false);
                ReportUtils.SetControlOptions(xrDataPreparerName, textOptions, false);
                ReportUtils.SetControlOptions(xrLabelAddress, textOptions, false);
                ReportUtils.SetControlOptions(xrDataPreparerAddress, textOptions, false);
                ReportUtils.SetControlOptions(xrLabelPhone, textOptions, false);
                ReportUtils.SetControlOptions(xrDataPreparerPhone, textOptions, false);
                ReportUtils.SetControlOptions(xrLabelEmail, textOptions, false);
                ReportUtils.SetControlOptions(xrDataPreparerEmail, textOptions, false);
            }

            xrLabelPreparedBy.Visible = showPreparerInfo;
            xrPanelPreparer.Visible = showPreparerInfo;
            // The panel and the "prepared by" caption share the full width, so they line up edge
            // to edge.
            xrPanelPreparer.Width = width;
            xrLabelPreparedBy.Width = width;

            // The two fixed caption widths are subtracted and the remainder is split between two
            // data columns, with integer division dropping any odd unit; for example, width 700
            // with both captions at 100 gives (700 - 100 - 100) / 2 = 250.
            int remainingWidth = (width - xrLabelPreparer.Width - xrLabelAddress.Width) / 2;
            xrDataPreparerName.Width = remainingWidth;
            xrDataPreparerAddress.Width = remainingWidth;
            xrDataPreparerPhone.Width = remainingWidth;
            xrDataPreparerEmail.Width = remainingWidth;
            // These moves must follow the width changes above, because Right is read from the
            // already resized name field, which puts the address caption and then its data
            // directly after it.
            xrLabelAddress.Left = xrDataPreparerName.Right;
            xrDataPreparerAddress.Left = xrLabelAddress.Right;

            // A single-element list makes the detail band print exactly once, with the designer
            // bindings reading from this one PreparerInfo.
            IList<PreparerInfo> data = new List<PreparerInfo> { new PreparerInfo(submitterInfo) };
            DataSource = data;
        }
        protected override void Dispose(bool disposing) {
            if (disposing) {
                // The data source is detached before the designer components are disposed.
                DataSource = null;

                if (components != null) {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Designer generated code

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreparerInfoReport));
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.xrPanelPreparer = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabelPreparer = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataPreparerName = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataPreparerEmail = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelEmail = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataPreparerPhone = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPhone = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelAddress = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataPreparerAddress = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPreparedBy = new DevExpress.XtraReports.UI.XRLabel();
            this.topMarginBand1 = new DevExpress.XtraReports.UI.TopMarginBand();
            this.bottomMarginBand1 = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPanelPreparer,
            this.xrLabelPreparedBy});
            this.Detail.KeepTogether = true;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.Detail.StylePriority.UseBackColor = false;
            // 
            // xrPanelPreparer
            // 
            this.xrPanelPreparer.Borders = ((DevExpress.XtraPrinting.BorderSide)((((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Top) 
            | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrPanelPreparer.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelPreparer,
            this.xrDataPreparerName,
            this.xrDataPreparerEmail,
            this.xrLabelEmail,
            this.xrDataPreparerPhone,
            this.xrLabelPhone,
            this.xrLabelAddress,
            this.xrDataPreparerAddress});
            resources.ApplyResources(this.xrPanelPreparer, "xrPanelPreparer");
            this.xrPanelPreparer.Name = "xrPanelPreparer";
            this.xrPanelPreparer.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.xrPanelPreparer.StylePriority.UseBorders = false;
            // 
            // xrLabelPreparer
            // 
            resources.ApplyResources(this.xrLabelPreparer, "xrLabelPreparer");
            this.xrLabelPreparer.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelPreparer.CanShrink = true;
            this.xrLabelPreparer.Name = "xrLabelPreparer";
            this.xrLabelPreparer.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelPreparer.StylePriority.UseFont = false;
            // 
            // xrDataPreparerName
            // 
            resources.ApplyResources(this.xrDataPreparerName, "xrDataPreparerName");
            this.xrDataPreparerName.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataPreparerName.CanShrink = true;
            this.xrDataPreparerName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Name")});
            this.xrDataPreparerName.Name = "xrDataPreparerName";
            this.xrDataPreparerName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataPreparerName.StylePriority.UseFont = false;
            // 
            // xrDataPreparerEmail
            // 
            resources.ApplyResources(this.xrDataPreparerEmail, "xrDataPreparerEmail");
            this.xrDataPreparerEmail.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataPreparerEmail.CanShrink = true;
            this.xrDataPreparerEmail.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Email")});
            this.xrDataPreparerEmail.Name = "xrDataPreparerEmail";
            this.xrDataPreparerEmail.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataPreparerEmail.StylePriority.UseFont = false;
            // 
            // xrLabelEmail
            // 
            resources.ApplyResources(this.xrLabelEmail, "xrLabelEmail");
            this.xrLabelEmail.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelEmail.CanShrink = true;
            this.xrLabelEmail.Name = "xrLabelEmail";
            this.xrLabelEmail.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelEmail.StylePriority.UseFont = false;
            // 
            // xrDataPreparerPhone
            // 
            resources.ApplyResources(this.xrDataPreparerPhone, "xrDataPreparerPhone");
            this.xrDataPreparerPhone.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataPreparerPhone.CanShrink = true;
            this.xrDataPreparerPhone.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Phone")});
            this.xrDataPreparerPhone.Name = "xrDataPreparerPhone";
            this.xrDataPreparerPhone.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataPreparerPhone.StylePriority.UseFont = false;
            // 
            // xrLabelPhone
            // 
            resources.ApplyResources(this.xrLabelPhone, "xrLabelPhone");
            this.xrLabelPhone.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelPhone.CanShrink = true;
            this.xrLabelPhone.Name = "xrLabelPhone";
            this.xrLabelPhone.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelPhone.StylePriority.UseFont = false;
            // 
            // xrLabelAddress
            // 
            resources.ApplyResources(this.xrLabelAddress, "xrLabelAddress");
            this.xrLabelAddress.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelAddress.CanShrink = true;
            this.xrLabelAddress.Name = "xrLabelAddress";
            this.xrLabelAddress.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelAddress.StylePriority.UseFont = false;
            // 
            // xrDataPreparerAddress
            // 
            resources.ApplyResources(this.xrDataPreparerAddress, "xrDataPreparerAddress");
            this.xrDataPreparerAddress.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrDataPreparerAddress.CanShrink = true;
            this.xrDataPreparerAddress.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Address")});
            this.xrDataPreparerAddress.Multiline = true;
            this.xrDataPreparerAddress.Name = "xrDataPreparerAddress";
            this.xrDataPreparerAddress.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataPreparerAddress.StylePriority.UseFont = false;
            // 
            // xrLabelPreparedBy
            // 
            resources.ApplyResources(this.xrLabelPreparedBy, "xrLabelPreparedBy");
            this.xrLabelPreparedBy.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelPreparedBy.CanShrink = true;
            this.xrLabelPreparedBy.Name = "xrLabelPreparedBy";
            this.xrLabelPreparedBy.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelPreparedBy.StylePriority.UseBorders = false;
            this.xrLabelPreparedBy.StylePriority.UseFont = false;
            // 
            // topMarginBand1
            // 
            resources.ApplyResources(this.topMarginBand1, "topMarginBand1");
            this.topMarginBand1.Name = "topMarginBand1";
            // 
            // bottomMarginBand1
            // 
            resources.ApplyResources(this.bottomMarginBand1, "bottomMarginBand1");
            this.bottomMarginBand1.Name = "bottomMarginBand1";
            // 
            // PreparerInfoReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.topMarginBand1,
            this.bottomMarginBand1});
            this.Margins = new System.Drawing.Printing.Margins(100, 100, 50, 50);
            this.Version = "12.2";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
        #endregion
    }
}
