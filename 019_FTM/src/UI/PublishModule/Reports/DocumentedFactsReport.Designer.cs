namespace FTM.UI.PublishModule.Reports
{
    partial class DocumentedFactsReport
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			DevExpress.XtraReports.UI.XRSummary xrSummary1 = new DevExpress.XtraReports.UI.XRSummary();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentedFactsReport));
			this.xrDataSourceNo = new DevExpress.XtraReports.UI.XRLabel();
			this.xrDataSourceCitation = new DevExpress.XtraReports.UI.XRRichText();
			this.xrDataFactData = new DevExpress.XtraReports.UI.XRLabel();
			this.xrLabelType = new DevExpress.XtraReports.UI.XRLabel();
			this.xrLineTitle = new DevExpress.XtraReports.UI.XRLine();
			this.xrDataPerson = new DevExpress.XtraReports.UI.XRLabel();
			this.xrLineDivider = new DevExpress.XtraReports.UI.XRLine();
			this.GroupHeaderFact = new DevExpress.XtraReports.UI.GroupHeaderBand();
			this.GroupHeaderPerson = new DevExpress.XtraReports.UI.GroupHeaderBand();
			this.GroupFooterFact = new DevExpress.XtraReports.UI.GroupFooterBand();
			this.GroupFooterPerson = new DevExpress.XtraReports.UI.GroupFooterBand();
			this.xrLabelNotes = new DevExpress.XtraReports.UI.XRLabel();
			this.xrRichTextNotes = new DevExpress.XtraReports.UI.XRRichText();
			this.xrLabelRating = new DevExpress.XtraReports.UI.XRLabel();
			this.xrLabelRatingNote = new DevExpress.XtraReports.UI.XRLabel();
			this.xrPictStar1 = new DevExpress.XtraReports.UI.XRPictureBox();
			this.xrPictStar2 = new DevExpress.XtraReports.UI.XRPictureBox();
			this.xrPictStar3 = new DevExpress.XtraReports.UI.XRPictureBox();
			this.xrPictStar4 = new DevExpress.XtraReports.UI.XRPictureBox();
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xrDataSourceCitation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xrRichTextNotes)).BeginInit();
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
			resources.ApplyResources(this.Detail, "Detail");
			this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPictStar4,
            this.xrPictStar3,
            this.xrPictStar2,
            this.xrPictStar1,
            this.xrLabelRatingNote,
            this.xrLabelRating,
            this.xrRichTextNotes,
            this.xrLabelNotes,
            this.xrDataSourceNo,
            this.xrDataSourceCitation});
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
			// xrDataSourceNo
			// 
			resources.ApplyResources(this.xrDataSourceNo, "xrDataSourceNo");
			this.xrDataSourceNo.CanShrink = true;
			this.xrDataSourceNo.Name = "xrDataSourceNo";
			this.xrDataSourceNo.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrDataSourceNo.StylePriority.UseBackColor = false;
			xrSummary1.Func = DevExpress.XtraReports.UI.SummaryFunc.RecordNumber;
			xrSummary1.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
			this.xrDataSourceNo.Summary = xrSummary1;
			this.xrDataSourceNo.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrDataSourceNo_BeforePrint);
			// 
			// xrDataSourceCitation
			// 
			resources.ApplyResources(this.xrDataSourceCitation, "xrDataSourceCitation");
			this.xrDataSourceCitation.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "tabSourceUsage.colSourceCitation")});
			this.xrDataSourceCitation.Name = "xrDataSourceCitation";
			this.xrDataSourceCitation.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrDataSourceCitation.SerializableRtfString = resources.GetString("xrDataSourceCitation.SerializableRtfString");
			this.xrDataSourceCitation.StylePriority.UseBackColor = false;
			// 
			// xrDataFactData
			// 
			resources.ApplyResources(this.xrDataFactData, "xrDataFactData");
			this.xrDataFactData.CanShrink = true;
			this.xrDataFactData.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabSourceUsage.colFactData")});
			this.xrDataFactData.Name = "xrDataFactData";
			this.xrDataFactData.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrDataFactData.StylePriority.UseBackColor = false;
			// 
			// xrLabelType
			// 
			resources.ApplyResources(this.xrLabelType, "xrLabelType");
			this.xrLabelType.CanShrink = true;
			this.xrLabelType.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabSourceUsage.colFactType", "{0}:")});
			this.xrLabelType.KeepTogether = true;
			this.xrLabelType.Name = "xrLabelType";
			this.xrLabelType.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrLabelType.StylePriority.UseBackColor = false;
			this.xrLabelType.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelType_BeforePrint);
			// 
			// xrLineTitle
			// 
			this.xrLineTitle.BorderWidth = 3;
			this.xrLineTitle.LineWidth = 3;
			resources.ApplyResources(this.xrLineTitle, "xrLineTitle");
			this.xrLineTitle.Name = "xrLineTitle";
			// 
			// xrDataPerson
			// 
			this.xrDataPerson.CanShrink = true;
			this.xrDataPerson.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabSourceUsage.colPerson"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabSourceUsage.colPersonID"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabSourceUsage.colPersonID")});
			resources.ApplyResources(this.xrDataPerson, "xrDataPerson");
			this.xrDataPerson.Name = "xrDataPerson";
			this.xrDataPerson.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrDataPerson.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrDataPerson_BeforePrint);
			// 
			// xrLineDivider
			// 
			this.xrLineDivider.BorderWidth = 3;
			resources.ApplyResources(this.xrLineDivider, "xrLineDivider");
			this.xrLineDivider.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			this.xrLineDivider.Name = "xrLineDivider";
			// 
			// GroupHeaderFact
			// 
			this.GroupHeaderFact.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelType,
            this.xrDataFactData});
			this.GroupHeaderFact.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("colFactType", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending),
            new DevExpress.XtraReports.UI.GroupField("colFactDataSort", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending),
            new DevExpress.XtraReports.UI.GroupField("colFactData", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
			resources.ApplyResources(this.GroupHeaderFact, "GroupHeaderFact");
			this.GroupHeaderFact.KeepTogether = true;
			this.GroupHeaderFact.Name = "GroupHeaderFact";
			// 
			// GroupHeaderPerson
			// 
			this.GroupHeaderPerson.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDataPerson});
			this.GroupHeaderPerson.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("colPerson", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending),
            new DevExpress.XtraReports.UI.GroupField("colPersonID", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
			resources.ApplyResources(this.GroupHeaderPerson, "GroupHeaderPerson");
			this.GroupHeaderPerson.KeepTogether = true;
			this.GroupHeaderPerson.Level = 1;
			this.GroupHeaderPerson.Name = "GroupHeaderPerson";
			this.GroupHeaderPerson.RepeatEveryPage = true;
			// 
			// GroupFooterFact
			// 
			resources.ApplyResources(this.GroupFooterFact, "GroupFooterFact");
			this.GroupFooterFact.Name = "GroupFooterFact";
			// 
			// GroupFooterPerson
			// 
			this.GroupFooterPerson.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLineDivider});
			resources.ApplyResources(this.GroupFooterPerson, "GroupFooterPerson");
			this.GroupFooterPerson.Level = 1;
			this.GroupFooterPerson.Name = "GroupFooterPerson";
			// 
			// xrLabelNotes
			// 
			resources.ApplyResources(this.xrLabelNotes, "xrLabelNotes");
			this.xrLabelNotes.CanShrink = true;
			this.xrLabelNotes.Name = "xrLabelNotes";
			this.xrLabelNotes.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrLabelNotes.StylePriority.UseBackColor = false;
			this.xrLabelNotes.StylePriority.UseBorderColor = false;
			this.xrLabelNotes.WordWrap = false;
			// 
			// xrRichTextNotes
			// 
			resources.ApplyResources(this.xrRichTextNotes, "xrRichTextNotes");
			this.xrRichTextNotes.CanShrink = true;
			this.xrRichTextNotes.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "tabSourceUsage.colSourceNotes")});
			this.xrRichTextNotes.Name = "xrRichTextNotes";
			this.xrRichTextNotes.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrRichTextNotes.SerializableRtfString = resources.GetString("xrRichTextNotes.SerializableRtfString");
			this.xrRichTextNotes.StylePriority.UseBackColor = false;
			this.xrRichTextNotes.StylePriority.UseBorderColor = false;
			// 
			// xrLabelRating
			// 
			resources.ApplyResources(this.xrLabelRating, "xrLabelRating");
			this.xrLabelRating.CanShrink = true;
			this.xrLabelRating.Name = "xrLabelRating";
			this.xrLabelRating.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrLabelRating.StylePriority.UseBackColor = false;
			this.xrLabelRating.WordWrap = false;
			// 
			// xrLabelRatingNote
			// 
			resources.ApplyResources(this.xrLabelRatingNote, "xrLabelRatingNote");
			this.xrLabelRatingNote.CanShrink = true;
			this.xrLabelRatingNote.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabSourceUsage.colSourceRating")});
			this.xrLabelRatingNote.Multiline = true;
			this.xrLabelRatingNote.Name = "xrLabelRatingNote";
			this.xrLabelRatingNote.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrLabelRatingNote.StylePriority.UseBackColor = false;
			// 
			// xrPictStar1
			// 
			resources.ApplyResources(this.xrPictStar1, "xrPictStar1");
			this.xrPictStar1.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabSourceUsage.colSourceRating")});
			this.xrPictStar1.Name = "xrPictStar1";
			this.xrPictStar1.Sizing = DevExpress.XtraPrinting.ImageSizeMode.CenterImage;
			this.xrPictStar1.StylePriority.UseBackColor = false;
			this.xrPictStar1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictStar_BeforePrint);
			// 
			// xrPictStar2
			// 
			resources.ApplyResources(this.xrPictStar2, "xrPictStar2");
			this.xrPictStar2.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabSourceUsage.colSourceRating")});
			this.xrPictStar2.Name = "xrPictStar2";
			this.xrPictStar2.Sizing = DevExpress.XtraPrinting.ImageSizeMode.CenterImage;
			this.xrPictStar2.StylePriority.UseBackColor = false;
			this.xrPictStar2.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictStar_BeforePrint);
			// 
			// xrPictStar3
			// 
			resources.ApplyResources(this.xrPictStar3, "xrPictStar3");
			this.xrPictStar3.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabSourceUsage.colSourceRating")});
			this.xrPictStar3.Name = "xrPictStar3";
			this.xrPictStar3.Sizing = DevExpress.XtraPrinting.ImageSizeMode.CenterImage;
			this.xrPictStar3.StylePriority.UseBackColor = false;
			this.xrPictStar3.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictStar_BeforePrint);
			// 
			// xrPictStar4
			// 
			resources.ApplyResources(this.xrPictStar4, "xrPictStar4");
			this.xrPictStar4.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabSourceUsage.colSourceRating")});
			this.xrPictStar4.Name = "xrPictStar4";
			this.xrPictStar4.Sizing = DevExpress.XtraPrinting.ImageSizeMode.CenterImage;
			this.xrPictStar4.StylePriority.UseBackColor = false;
			this.xrPictStar4.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictStar_BeforePrint);
			// 
			// DocumentedFactsReport
			// 
			this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.GroupHeaderFact,
            this.GroupHeaderPerson,
            this.GroupFooterFact,
            this.GroupFooterPerson,
            this.topMarginBand1,
            this.bottomMarginBand1});
			this.Version = "12.2";
			this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
			this.Controls.SetChildIndex(this.topMarginBand1, 0);
			this.Controls.SetChildIndex(this.GroupFooterPerson, 0);
			this.Controls.SetChildIndex(this.GroupFooterFact, 0);
			this.Controls.SetChildIndex(this.GroupHeaderPerson, 0);
			this.Controls.SetChildIndex(this.GroupHeaderFact, 0);
			this.Controls.SetChildIndex(this.PageFooter, 0);
			this.Controls.SetChildIndex(this.ReportFooter, 0);
			this.Controls.SetChildIndex(this.Detail, 0);
			this.Controls.SetChildIndex(this.PageHeader, 0);
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xrDataSourceCitation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xrRichTextNotes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        #endregion

        private DevExpress.XtraReports.UI.XRLine xrLineTitle;
        private DevExpress.XtraReports.UI.XRLabel xrDataPerson;
        private DevExpress.XtraReports.UI.XRLine xrLineDivider;
        private DevExpress.XtraReports.UI.XRLabel xrLabelType;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeaderFact;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeaderPerson;
        private DevExpress.XtraReports.UI.GroupFooterBand GroupFooterFact;
        private DevExpress.XtraReports.UI.GroupFooterBand GroupFooterPerson;
        private DevExpress.XtraReports.UI.XRLabel xrDataFactData;
        private DevExpress.XtraReports.UI.XRRichText xrDataSourceCitation;
        private DevExpress.XtraReports.UI.XRLabel xrDataSourceNo;
        private DevExpress.XtraReports.UI.XRRichText xrRichTextNotes;
        private DevExpress.XtraReports.UI.XRLabel xrLabelNotes;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictStar4;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictStar3;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictStar2;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictStar1;
        private DevExpress.XtraReports.UI.XRLabel xrLabelRatingNote;
        private DevExpress.XtraReports.UI.XRLabel xrLabelRating;
    }
}
