namespace FTM.UI.PublishModule.Reports
{
    partial class FGSChildSection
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
            if (disposing)
            {
                if (xrSubreportFacts != null)
                {
                    xrSubreportFacts.ReportSource.Dispose();
                    xrSubreportFacts.Dispose();
                    xrSubreportFacts = null;
                }
                if (components != null)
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
            System.ComponentModel.ComponentResourceManager resources =new System.ComponentModel.ComponentResourceManager(typeof(FGSChildSection));
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.xrPictureBoxBlendedIcon = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrLabelOtherSpouses = new DevExpress.XtraReports.UI.XRLabel();
            this.xrRichTextOtherSpouses = new DevExpress.XtraReports.UI.XRRichText();
            this.xrRichTextSpouse = new DevExpress.XtraReports.UI.XRRichText();
            this.xrLabelSpouse = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.xrSubreportFacts = new DevExpress.XtraReports.UI.XRSubreport();
            this.xrPictureBoxChild = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrLabelGender = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelOrder = new DevExpress.XtraReports.UI.XRLabel();
            this.topMarginBand1 = new DevExpress.XtraReports.UI.TopMarginBand();
            this.bottomMarginBand1 = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextOtherSpouses)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextSpouse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPictureBoxBlendedIcon,
            this.xrLabelOtherSpouses,
            this.xrRichTextOtherSpouses,
            this.xrRichTextSpouse,
            this.xrLabelSpouse,
            this.xrLine1,
            this.xrSubreportFacts,
            this.xrPictureBoxChild,
            this.xrLabelGender,
            this.xrLabelOrder});
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.KeepTogether = true;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.Detail.StylePriority.UseBackColor = false;
            // 
            // xrPictureBoxBlendedIcon
            // 
            resources.ApplyResources(this.xrPictureBoxBlendedIcon, "xrPictureBoxBlendedIcon");
            this.xrPictureBoxBlendedIcon.Name = "xrPictureBoxBlendedIcon";
            this.xrPictureBoxBlendedIcon.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrPictureBoxBlendedIcon.StylePriority.UseBackColor = false;
            this.xrPictureBoxBlendedIcon.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictureBoxBlendedIcon_BeforePrint);
            // 
            // xrLabelOtherSpouses
            // 
            this.xrLabelOtherSpouses.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "OtherSpouses")});
            resources.ApplyResources(this.xrLabelOtherSpouses, "xrLabelOtherSpouses");
            this.xrLabelOtherSpouses.Name = "xrLabelOtherSpouses";
            this.xrLabelOtherSpouses.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelOtherSpouses.StylePriority.UseBackColor = false;
            this.xrLabelOtherSpouses.StylePriority.UseTextAlignment = false;
            this.xrLabelOtherSpouses.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelOtherSpouses_BeforePrint);
            // 
            // xrRichTextOtherSpouses
            // 
            this.xrRichTextOtherSpouses.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "OtherSpouses"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "OtherSpousesIds")});
            resources.ApplyResources(this.xrRichTextOtherSpouses, "xrRichTextOtherSpouses");
            this.xrRichTextOtherSpouses.Name = "xrRichTextOtherSpouses";
            this.xrRichTextOtherSpouses.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrRichTextOtherSpouses.SerializableRtfString = resources.GetString("xrRichTextOtherSpouses.SerializableRtfString");
            this.xrRichTextOtherSpouses.StylePriority.UsePadding = false;
            this.xrRichTextOtherSpouses.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrRichTextOtherSpouses_BeforePrint);
            // 
            // xrRichTextSpouse
            // 
            this.xrRichTextSpouse.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "PreferredSpouse"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "PreferredSpouseId")});
            resources.ApplyResources(this.xrRichTextSpouse, "xrRichTextSpouse");
            this.xrRichTextSpouse.Name = "xrRichTextSpouse";
            this.xrRichTextSpouse.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrRichTextSpouse.SerializableRtfString = resources.GetString("xrRichTextSpouse.SerializableRtfString");
            this.xrRichTextSpouse.StylePriority.UsePadding = false;
            this.xrRichTextSpouse.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrRichTextSpouse_BeforePrint);
            // 
            // xrLabelSpouse
            // 
            this.xrLabelSpouse.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "PreferredSpouse"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "PreferredSpouseLabel")});
            resources.ApplyResources(this.xrLabelSpouse, "xrLabelSpouse");
            this.xrLabelSpouse.Name = "xrLabelSpouse";
            this.xrLabelSpouse.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelSpouse.StylePriority.UseBackColor = false;
            this.xrLabelSpouse.StylePriority.UseTextAlignment = false;
            this.xrLabelSpouse.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelSpouses_BeforePrint);
            // 
            // xrLine1
            // 
            resources.ApplyResources(this.xrLine1, "xrLine1");
            this.xrLine1.Name = "xrLine1";
            // 
            // xrSubreportFacts
            // 
            this.xrSubreportFacts.CanShrink = true;
            resources.ApplyResources(this.xrSubreportFacts, "xrSubreportFacts");
            this.xrSubreportFacts.Name = "xrSubreportFacts";
            // 
            // xrPictureBoxChild
            // 
            this.xrPictureBoxChild.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "PersonId")});
            resources.ApplyResources(this.xrPictureBoxChild, "xrPictureBoxChild");
            this.xrPictureBoxChild.Name = "xrPictureBoxChild";
            this.xrPictureBoxChild.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrPictureBoxChild.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictureBoxChild_BeforePrint);
            // 
            // xrLabelGender
            // 
            this.xrLabelGender.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Gender")});
            resources.ApplyResources(this.xrLabelGender, "xrLabelGender");
            this.xrLabelGender.Name = "xrLabelGender";
            this.xrLabelGender.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelGender.StylePriority.UseBackColor = false;
            // 
            // xrLabelOrder
            // 
            this.xrLabelOrder.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Order")});
            resources.ApplyResources(this.xrLabelOrder, "xrLabelOrder");
            this.xrLabelOrder.Name = "xrLabelOrder";
            this.xrLabelOrder.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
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
            // FGSChildSection
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.topMarginBand1,
            this.bottomMarginBand1});
            this.Margins = new System.Drawing.Printing.Margins(100, 100, 50, 50);
            this.Version = "12.2";
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextOtherSpouses)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextSpouse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion

        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureBoxChild;
        private DevExpress.XtraReports.UI.XRLabel xrLabelGender;
        private DevExpress.XtraReports.UI.XRLabel xrLabelOrder;
        private DevExpress.XtraReports.UI.XRSubreport xrSubreportFacts;
        private DevExpress.XtraReports.UI.XRLine xrLine1;
        private DevExpress.XtraReports.UI.XRLabel xrLabelSpouse;
        private DevExpress.XtraReports.UI.XRLabel xrLabelOtherSpouses;
        private DevExpress.XtraReports.UI.XRRichText xrRichTextSpouse;
        private DevExpress.XtraReports.UI.XRRichText xrRichTextOtherSpouses;
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureBoxBlendedIcon;
    }
}
