using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace FTM.UI.PublishModule.Reports
{
    partial class AncestorDataSubreport
    {
        private System.ComponentModel.IContainer components;
        private DetailBand Detail;
        private GroupHeaderBand GroupHeader;
        private XRLabel xrLabelAncestorNumber;
        private DetailReportBand DetailReport;
        private DetailBand DetailChild;
        private XRRichText xrRichTextBio;
        private TopMarginBand topMarginBand1;
        private BottomMarginBand bottomMarginBand1;
        private XRPictureBox xrPictureBox;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AncestorDataSubreport));
            this.Detail = new DetailBand();
            this.GroupHeader = new GroupHeaderBand();
            this.xrPictureBox = new XRPictureBox();
            this.xrLabelAncestorNumber = new XRLabel();
            this.xrRichTextBio = new XRRichText();
            this.DetailReport = new DetailReportBand();
            this.DetailChild = new DetailBand();
            this.topMarginBand1 = new TopMarginBand();
            this.bottomMarginBand1 = new BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextBio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.Name = "Detail";
            this.Detail.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            // 
            // GroupHeader
            // 
            resources.ApplyResources(this.GroupHeader, "GroupHeader");
            this.GroupHeader.Controls.AddRange(new XRControl[] {
                this.xrPictureBox,
                this.xrLabelAncestorNumber,
                this.xrRichTextBio});
            this.GroupHeader.Name = "GroupHeader";
            this.GroupHeader.StylePriority.UseBackColor = false;
            // 
            // xrPictureBox
            // 
            resources.ApplyResources(this.xrPictureBox, "xrPictureBox");
            this.xrPictureBox.Borders = BorderSide.None;
            this.xrPictureBox.DataBindings.AddRange(new XRBinding[] {
                new XRBinding("Image", null, "Photo")});
            this.xrPictureBox.Name = "xrPictureBox";
            this.xrPictureBox.Sizing = ImageSizeMode.ZoomImage;
            this.xrPictureBox.StylePriority.UseBackColor = false;
            this.xrPictureBox.StylePriority.UseBorders = false;
            // 
            // xrLabelAncestorNumber
            // 
            resources.ApplyResources(this.xrLabelAncestorNumber, "xrLabelAncestorNumber");
            this.xrLabelAncestorNumber.DataBindings.AddRange(new XRBinding[] {
                new XRBinding("Text", null, "AhnentafelNumber")});
            this.xrLabelAncestorNumber.Name = "xrLabelAncestorNumber";
            this.xrLabelAncestorNumber.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelAncestorNumber.StylePriority.UseBackColor = false;
            this.xrLabelAncestorNumber.StylePriority.UseTextAlignment = false;
            this.xrLabelAncestorNumber.WordWrap = false;
            this.xrLabelAncestorNumber.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelDescendantNumber_BeforePrint);
            // 
            // xrRichTextBio
            // 
            resources.ApplyResources(this.xrRichTextBio, "xrRichTextBio");
            this.xrRichTextBio.DataBindings.AddRange(new XRBinding[] {
                new XRBinding("Rtf", null, "Bio"),
                new XRBinding("Bookmark", null, "PersonIds")});
            this.xrRichTextBio.Name = "xrRichTextBio";
            this.xrRichTextBio.SerializableRtfString = resources.GetString("xrRichTextBio.SerializableRtfString");
            this.xrRichTextBio.StylePriority.UseBackColor = false;
            this.xrRichTextBio.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrRichTextSummary_BeforePrint);
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new Band[] {
                this.DetailChild});
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // DetailChild
            // 
            resources.ApplyResources(this.DetailChild, "DetailChild");
            this.DetailChild.Name = "DetailChild";
            // 
            // topMarginBand1
            // 
            this.topMarginBand1.Name = "topMarginBand1";
            // 
            // bottomMarginBand1
            // 
            this.bottomMarginBand1.Name = "bottomMarginBand1";
            // 
            // AncestorDataSubreport
            // 
            this.Bands.AddRange(new Band[] {
                this.Detail,
                this.GroupHeader,
                this.DetailReport,
                this.topMarginBand1,
                this.bottomMarginBand1});
            this.Version = "12.2";
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextBio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }
}
