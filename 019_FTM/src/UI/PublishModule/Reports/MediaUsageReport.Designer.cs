using System.Drawing.Printing;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;

namespace FTM.UI.PublishModule.Reports
{
	partial class MediaUsageReport
	{
        #region Components

        private System.ComponentModel.IContainer components;
        private XRLine xrLineTitle;
        private XRLine xrLineDivider;
        private XRLabel xrLabelType;
        private GroupHeaderBand GroupHeaderMediaTitle;
        private GroupFooterBand GroupFooterMediaTitle;
        private XRLabel xrDataMediaTitle;
        private XRLabel xrLabelFilename;
        private XRRichText xrDataLinkData;
        private XRLabel xrDataFilename;
        private XRLabel xrLabelNotes;
        private XRLabel xrDataCategories;
        private XRLabel xrLabelCategories;
        private XRLabel xrDataDescription;
        private XRLabel xrLabelDescription;
        private XRLabel xrLabelDate;
        private XRLabel xrDataDate;
        private XRRichText xrDataNotes;
        private XRLine xrLine1;
        private XRPictureBox xrPictMedia;
        private XRPictureBox xrPictPrivate;

        #endregion

        #region Infrastructure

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

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaUsageReport));
            this.xrDataLinkData = new DevExpress.XtraReports.UI.XRRichText();
            this.xrLabelType = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLineTitle = new DevExpress.XtraReports.UI.XRLine();
            this.xrLineDivider = new DevExpress.XtraReports.UI.XRLine();
            this.GroupHeaderMediaTitle = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.xrPictPrivate = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.xrDataNotes = new DevExpress.XtraReports.UI.XRRichText();
            this.xrLabelNotes = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataCategories = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelCategories = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataDescription = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelDescription = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataFilename = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelFilename = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPictMedia = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrDataMediaTitle = new DevExpress.XtraReports.UI.XRLabel();
            this.GroupFooterMediaTitle = new DevExpress.XtraReports.UI.GroupFooterBand();

            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataLinkData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataNotes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();

            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLineTitle});
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.Controls.SetChildIndex(this.xrLineTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDataLinkData,
            this.xrLabelType});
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
            // xrDataLinkData
            // 
            this.xrDataLinkData.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "tabMediaUsage.colData")});
            resources.ApplyResources(this.xrDataLinkData, "xrDataLinkData");
            this.xrDataLinkData.KeepTogether = true;
            this.xrDataLinkData.Name = "xrDataLinkData";
            this.xrDataLinkData.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataLinkData.SerializableRtfString = resources.GetString("xrDataLinkData.SerializableRtfString");
            // 
            // xrLabelType
            // 
            this.xrLabelType.CanShrink = true;
            this.xrLabelType.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabMediaUsage.colType", "{0}:")});
            this.xrLabelType.KeepTogether = true;
            resources.ApplyResources(this.xrLabelType, "xrLabelType");
            this.xrLabelType.Name = "xrLabelType";
            this.xrLabelType.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelType.BeforePrint += new PrintEventHandler(this.xrLabelType_BeforePrint);
            // 
            // xrLineTitle
            // 
            this.xrLineTitle.BorderWidth = 3;
            this.xrLineTitle.LineWidth = 3;
            resources.ApplyResources(this.xrLineTitle, "xrLineTitle");
            this.xrLineTitle.Name = "xrLineTitle";
            // 
            // xrLineDivider
            // 
            this.xrLineDivider.BorderWidth = 3;
            resources.ApplyResources(this.xrLineDivider, "xrLineDivider");
            this.xrLineDivider.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.xrLineDivider.Name = "xrLineDivider";
            this.xrLineDivider.StylePriority.UseForeColor = false;
            // 
            // GroupHeaderMediaTitle
            // 
            this.GroupHeaderMediaTitle.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
			this.xrPictPrivate,
            this.xrLine1,
            this.xrDataNotes,
            this.xrLabelNotes,
            this.xrDataCategories,
            this.xrLabelCategories,
            this.xrDataDescription,
            this.xrLabelDescription,
            this.xrLabelDate,
            this.xrDataDate,
            this.xrDataFilename,
            this.xrLabelFilename,
            this.xrPictMedia,
            this.xrDataMediaTitle});
            this.GroupHeaderMediaTitle.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("colMedia", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending),
            new DevExpress.XtraReports.UI.GroupField("colID", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.GroupHeaderMediaTitle.GroupUnion = DevExpress.XtraReports.UI.GroupUnion.WholePage;
            resources.ApplyResources(this.GroupHeaderMediaTitle, "GroupHeaderMediaTitle");
            this.GroupHeaderMediaTitle.KeepTogether = true;
            this.GroupHeaderMediaTitle.Name = "GroupHeaderMediaTitle";
            // 
            // xrPictPrivate
            //
            resources.ApplyResources(this.xrPictPrivate, "xrPictPrivate");
            this.xrPictPrivate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabMediaUsage.colIsPrivate")});
            this.xrPictPrivate.Name = "xrPictPrivate";
            this.xrPictPrivate.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrPictPrivate.BeforePrint += new PrintEventHandler(this.xrPictPrivate_BeforePrint);
            // 
            // xrLine1
            // 
            this.xrLine1.BorderWidth = 3;
            resources.ApplyResources(this.xrLine1, "xrLine1");
            this.xrLine1.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.xrLine1.Name = "xrLine1";
            // 
            // xrDataNotes
            // 
            this.xrDataNotes.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "tabMedia.colNotes")});
            resources.ApplyResources(this.xrDataNotes, "xrDataNotes");
            this.xrDataNotes.Name = "xrDataNotes";
            this.xrDataNotes.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataNotes.SerializableRtfString = resources.GetString("xrDataNotes.SerializableRtfString");
            // 
            // xrLabelNotes
            // 
            this.xrLabelNotes.CanShrink = true;
            this.xrLabelNotes.KeepTogether = true;
            resources.ApplyResources(this.xrLabelNotes, "xrLabelNotes");
            this.xrLabelNotes.Name = "xrLabelNotes";
            this.xrLabelNotes.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrDataCategories
            // 
            this.xrDataCategories.CanShrink = true;
            this.xrDataCategories.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabMedia.colCategories")});
            this.xrDataCategories.KeepTogether = true;
            resources.ApplyResources(this.xrDataCategories, "xrDataCategories");
            this.xrDataCategories.Multiline = true;
            this.xrDataCategories.Name = "xrDataCategories";
            this.xrDataCategories.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelCategories
            // 
            this.xrLabelCategories.CanShrink = true;
            this.xrLabelCategories.KeepTogether = true;
            resources.ApplyResources(this.xrLabelCategories, "xrLabelCategories");
            this.xrLabelCategories.Name = "xrLabelCategories";
            this.xrLabelCategories.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrDataDescription
            // 
            this.xrDataDescription.CanShrink = true;
            this.xrDataDescription.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabMedia.colDescription")});
            this.xrDataDescription.KeepTogether = true;
            resources.ApplyResources(this.xrDataDescription, "xrDataDescription");
            this.xrDataDescription.Multiline = true;
            this.xrDataDescription.Name = "xrDataDescription";
            this.xrDataDescription.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelDescription
            // 
            this.xrLabelDescription.CanShrink = true;
            this.xrLabelDescription.KeepTogether = true;
            resources.ApplyResources(this.xrLabelDescription, "xrLabelDescription");
            this.xrLabelDescription.Name = "xrLabelDescription";
            this.xrLabelDescription.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelDate
            // 
            this.xrLabelDate.CanShrink = true;
            this.xrLabelDate.KeepTogether = true;
            resources.ApplyResources(this.xrLabelDate, "xrLabelDate");
            this.xrLabelDate.Name = "xrLabelDate";
            this.xrLabelDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrDataDate
            // 
            this.xrDataDate.CanShrink = true;
            this.xrDataDate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabMedia.colDate")});
            this.xrDataDate.KeepTogether = true;
            resources.ApplyResources(this.xrDataDate, "xrDataDate");
            this.xrDataDate.Multiline = true;
            this.xrDataDate.Name = "xrDataDate";
            this.xrDataDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrDataFilename
            // 
            this.xrDataFilename.CanShrink = true;
            this.xrDataFilename.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabMedia.colFilename"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabMediaUsage.colFilename")});
            this.xrDataFilename.KeepTogether = true;
            resources.ApplyResources(this.xrDataFilename, "xrDataFilename");
            this.xrDataFilename.Multiline = true;
            this.xrDataFilename.Name = "xrDataFilename";
            this.xrDataFilename.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelFilename
            // 
            this.xrLabelFilename.CanShrink = true;
            this.xrLabelFilename.KeepTogether = true;
            resources.ApplyResources(this.xrLabelFilename, "xrLabelFilename");
            this.xrLabelFilename.Name = "xrLabelFilename";
            this.xrLabelFilename.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrPictMedia
            //
            resources.ApplyResources(this.xrPictMedia, "xrPictMedia");
            this.xrPictMedia.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrPictMedia.BorderWidth = 0;
            this.xrPictMedia.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabMediaUsage.colID")});
            this.xrPictMedia.Name = "xrPictMedia";
            this.xrPictMedia.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrPictMedia.StylePriority.UseBorders = false;
            this.xrPictMedia.StylePriority.UseBorderWidth = false;
            this.xrPictMedia.BeforePrint += new PrintEventHandler(this.xrPictMedia_BeforePrint);
            // 
            // xrDataMediaTitle
            // 
            resources.ApplyResources(this.xrDataMediaTitle, "xrDataMediaTitle");
            this.xrDataMediaTitle.CanShrink = true;
            this.xrDataMediaTitle.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabMediaUsage.colMedia")});
            this.xrDataMediaTitle.Name = "xrDataMediaTitle";
            this.xrDataMediaTitle.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataMediaTitle.StylePriority.UseBackColor = false;
            // 
            // GroupFooterMediaTitle
            // 
            this.GroupFooterMediaTitle.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLineDivider});
            resources.ApplyResources(this.GroupFooterMediaTitle, "GroupFooterMediaTitle");
            this.GroupFooterMediaTitle.Name = "GroupFooterMediaTitle";

            // 
            // MediaUsageReport
            // 
            this.Bands.AddRange(new Band[] {
           this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.topMarginBand1,
            this.bottomMarginBand1,
			this.GroupHeaderMediaTitle,
		    this.GroupFooterMediaTitle});
            this.Version = "10.1";
            this.Controls.SetChildIndex(this.GroupFooterMediaTitle, 0);
            this.Controls.SetChildIndex(this.GroupHeaderMediaTitle, 0);
            this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
            this.Controls.SetChildIndex(this.topMarginBand1, 0);
            this.Controls.SetChildIndex(this.PageFooter, 0);
            this.Controls.SetChildIndex(this.ReportFooter, 0);
            this.Controls.SetChildIndex(this.Detail, 0);
            this.Controls.SetChildIndex(this.PageHeader, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataLinkData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataNotes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

        #endregion
    }
}
