/*
 * Builds a DevExpress report that lists media items together with their recorded errors. Rows are
 * grouped by the error text, which prints in a repeating group header. Each detail row shows a
 * thumbnail, the media title and filename, and a lock icon for private items. The two BeforePrint
 * handlers fill the images row by row from the values bound to each picture box's Tag.
 * _showDivider is read in SetupReportSpecificSections, so InitializeFromOptions or ShowDivider
 * only takes effect if it runs before that method.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;

using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models.ReportOptions;

namespace FTM.UI.PublishModule.Reports
{
	/// <summary>
	/// Summary description for Report_MediaErrors.
	/// </summary>
	public class MediaErrorsReport : BaseReport
	{
		/// <summary>
		/// Defaults to showing the dotted line between detail rows.
		/// </summary>
		private bool _showDivider = true;

		/// <summary> Required designer variable. </summary>
		private System.ComponentModel.IContainer components = null;

		private DevExpress.XtraReports.UI.XRLine xrLineTitle;
		private DevExpress.XtraReports.UI.XRLine xrLineDivider;
		private DevExpress.XtraReports.UI.XRLabel xrDataMediaTitle;
		private DevExpress.XtraReports.UI.XRLabel xrLabelFilename;
		private DevExpress.XtraReports.UI.XRLabel xrDataErrors;
		private DevExpress.XtraReports.UI.XRLabel xrDataFilename;
		private DevExpress.XtraReports.UI.XRPictureBox xrPictMedia;
		private DevExpress.XtraReports.UI.XRPictureBox xrPictPrivate;
		private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeaderError;

		public MediaErrorsReport()
		{
			InitializeComponent();

			Name = ErrorReportsResource.MediaReport_D_MediaErrors;
			reportName = "MediaErrorsReport";
		}

		public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
		{
			base.InitializeFromOptions(options, dataManager);
			var reportOptions = options as MediaErrorsReportOptions;
			// Options of any other type leave the current divider setting unchanged, because the
			// as-cast yields null instead of throwing.
			if (reportOptions != null) { _showDivider = reportOptions.ShowDivider; }
		}

		public bool ShowDivider { set { _showDivider = value; } }

		protected override void SetupReportSpecificSections()
		{
			Charting.Shared.Models.TextOptions options;

			// When the text type has no entry, TryGetValue leaves options at its default, and that
			// value is what gets passed on.
			fontOptions.TextOptionsDictionary.TryGetValue((int)Charting.Shared.Models.TextType.Report_Body, out options);
			ReportUtils.SetControlOptions(xrDataErrors, options);

			fontOptions.TextOptionsDictionary.TryGetValue((int)Charting.Shared.Models.TextType.Report_BodyLabel, out options);
			ReportUtils.SetControlOptions(xrLabelFilename, options);

			fontOptions.TextOptionsDictionary.TryGetValue((int)Charting.Shared.Models.TextType.Report_Body, out options);
			ReportUtils.SetControlOptions(xrDataMediaTitle, options);
			ReportUtils.SetControlOptions(xrDataFilename, options);

			xrLineTitle.Width = width;
			xrLineDivider.Width = width;
			xrLineFooter.Width = width;
			xrLineDivider.Visible = _showDivider;
			// Removing the line and subtracting its height collapses the detail band, so a hidden
			// divider leaves no blank gap.
			if (!_showDivider)
			{
				Detail.Controls.Remove(xrLineDivider);
				Detail.Height -= xrLineDivider.Height;
			}

			// Resize
			xrDataErrors.Width = width - xrDataErrors.Left;
			// The title is narrowed by the icon's width and the icon is placed at the title's
			// right edge, so both end at width. Example: width 650, title Left 80, icon width 20
			// gives a title 550 wide and an icon Left of 630.
			xrDataMediaTitle.Width = width - xrPictPrivate.Width - xrDataMediaTitle.Left;
			xrPictPrivate.Left = xrDataMediaTitle.Right;
			xrDataFilename.Width = width - xrDataFilename.Left;
		}

		private void xrPictMedia_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			var pictBox = (XRPictureBox)sender;
			// The Tag is bound to tabMediaError.colID, so rows with no id get no image.
			if (pictBox.Tag == null) { return; }

			try
			{
				// Any failure in this block is caught and clears the image rather than stopping
				// the report, including a non-numeric tag or a failed cast of dbManager.
				var mediaId = (MediaID)int.Parse((string)pictBox.Tag);
				IMedia media = ((IMediaContainer)dbManager).Media.Get(mediaId);
				if (media == null) { return; }

				Image thumbnail = media.Thumbnail;
				if (thumbnail != null)
					pictBox.Image = thumbnail.HorizontalResolution > 96f ? new Bitmap(thumbnail) : thumbnail;
				else
					pictBox.Image = new Bitmap(Shared.ImageUtils.GetMediaImage(media));
			}
			catch (Exception)
			{
				pictBox.Image = null;
			}
		}

		private void xrPictPrivate_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			var pictBox = sender as XRPictureBox;
			if (pictBox == null) { return; }

			bool isPrivate;
			// TryParse leaves isPrivate false for a null or unparsable tag, so the lock appears
			// only for text that parses as true.
			bool.TryParse(pictBox.Tag as string, out isPrivate);

			pictBox.Image = isPrivate ? Shared.GlobalResources.lock_mini : null;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaErrorsReport));
			xrDataErrors = new DevExpress.XtraReports.UI.XRLabel();
			xrLineTitle = new DevExpress.XtraReports.UI.XRLine();
			xrLineDivider = new DevExpress.XtraReports.UI.XRLine();
			xrPictPrivate = new DevExpress.XtraReports.UI.XRPictureBox();
			xrDataFilename = new DevExpress.XtraReports.UI.XRLabel();
			xrLabelFilename = new DevExpress.XtraReports.UI.XRLabel();
			xrPictMedia = new DevExpress.XtraReports.UI.XRPictureBox();
			xrDataMediaTitle = new DevExpress.XtraReports.UI.XRLabel();
			GroupHeaderError = new DevExpress.XtraReports.UI.GroupHeaderBand();
			((System.ComponentModel.ISupportInitialize)(dataSet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// PageHeader
			// 
			PageHeader.BackColor = System.Drawing.Color.Black;
			PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLineTitle});
			PageHeader.StylePriority.UseBackColor = false;
			PageHeader.Controls.SetChildIndex(this.xrLineTitle, 0);
			PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
			PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
			// 
			// Detail
			// 
			Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrPictMedia,
            xrDataMediaTitle,
            xrLabelFilename,
            xrDataFilename,
            xrPictPrivate,
            xrLineDivider});
			resources.ApplyResources(Detail, "Detail");
			Detail.KeepTogether = true;
			Detail.StylePriority.UseBackColor = false;
			// 
			// PageFooter
			// 
			PageFooter.StylePriority.UseBackColor = false;
			// 
			// xrLabelReportTitle
			// 
			resources.ApplyResources(xrLabelReportTitle, "xrLabelReportTitle");
			// 
			// xrLabelBookFooter
			// 
			xrLabelBookFooter.StylePriority.UseBackColor = false;
			xrLabelBookFooter.StylePriority.UseFont = false;
			xrLabelBookFooter.StylePriority.UseTextAlignment = false;
			// 
			// xrLabelBookHeader
			// 
			xrLabelBookHeader.StylePriority.UseTextAlignment = false;
			// 
			// xrLabelPageNumber
			// 
			xrLabelPageNumber.StylePriority.UseBackColor = false;
			xrLabelPageNumber.StylePriority.UseFont = false;
			xrLabelPageNumber.StylePriority.UseTextAlignment = false;
			// 
			// xrLabelDateTime
			// 
			xrLabelDateTime.StylePriority.UseFont = false;
			xrLabelDateTime.StylePriority.UseTextAlignment = false;
			// 
			// xrDataErrors
			// 
			resources.ApplyResources(xrDataErrors, "xrDataErrors");
			xrDataErrors.Borders = ((DevExpress.XtraPrinting.BorderSide)(DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom));
			xrDataErrors.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabMediaError.colErrors")});
			xrDataErrors.KeepTogether = true;
			xrDataErrors.Multiline = true;
			xrDataErrors.Name = "xrDataErrors";
			xrDataErrors.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			xrDataErrors.StylePriority.UseBackColor = false;
			xrDataErrors.StylePriority.UseBorderColor = false;
			xrDataErrors.StylePriority.UseBorders = false;
			// 
			// xrLineTitle
			// 
			xrLineTitle.BorderWidth = 3;
			xrLineTitle.LineWidth = 3;
			resources.ApplyResources(xrLineTitle, "xrLineTitle");
			xrLineTitle.Name = "xrLineTitle";
			// 
			// xrLineDivider
			// 
			xrLineDivider.BorderWidth = 3;
			resources.ApplyResources(xrLineDivider, "xrLineDivider");
			xrLineDivider.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			xrLineDivider.Name = "xrLineDivider";
			xrLineDivider.StylePriority.UseForeColor = false;
			// 
			// xrPictPrivate
			// 
			resources.ApplyResources(xrPictPrivate, "xrPictPrivate");
			xrPictPrivate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabMediaError.colIsPrivate")});
			xrPictPrivate.Name = "xrPictPrivate";
			xrPictPrivate.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
			xrPictPrivate.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictPrivate_BeforePrint);
			// 
			// xrDataFilename
			// 
			xrDataFilename.CanShrink = true;
			xrDataFilename.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabMedia.colFilename")});
			xrDataFilename.KeepTogether = true;
			resources.ApplyResources(xrDataFilename, "xrDataFilename");
			xrDataFilename.Multiline = true;
			xrDataFilename.Name = "xrDataFilename";
			xrDataFilename.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			// 
			// xrLabelFilename
			// 
			xrLabelFilename.CanShrink = true;
			xrLabelFilename.KeepTogether = true;
			resources.ApplyResources(xrLabelFilename, "xrLabelFilename");
			xrLabelFilename.Name = "xrLabelFilename";
			xrLabelFilename.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			// 
			// xrPictMedia
			// 
			resources.ApplyResources(xrPictMedia, "xrPictMedia");
			xrPictMedia.Borders = DevExpress.XtraPrinting.BorderSide.None;
			xrPictMedia.BorderWidth = 0;
			xrPictMedia.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabMediaError.colID")});
			xrPictMedia.Name = "xrPictMedia";
			xrPictMedia.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
			xrPictMedia.StylePriority.UseBorders = false;
			xrPictMedia.StylePriority.UseBorderWidth = false;
			xrPictMedia.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictMedia_BeforePrint);
			// 
			// xrDataMediaTitle
			// 
			resources.ApplyResources(xrDataMediaTitle, "xrDataMediaTitle");
			xrDataMediaTitle.CanShrink = true;
			xrDataMediaTitle.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabMediaError.colMedia"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabMediaError.colID")});
			xrDataMediaTitle.Name = "xrDataMediaTitle";
			xrDataMediaTitle.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			xrDataMediaTitle.StylePriority.UseBackColor = false;
			// 
			// GroupHeaderError
			// 
			GroupHeaderError.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrDataErrors});
			GroupHeaderError.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("colErrors", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
			resources.ApplyResources(GroupHeaderError, "GroupHeaderError");
			GroupHeaderError.KeepTogether = true;
			GroupHeaderError.Name = "GroupHeaderError";
			GroupHeaderError.RepeatEveryPage = true;
			// 
			// MediaErrorsReport
			// 
			Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            PageHeader,
            Detail,
            ReportFooter,
            PageFooter,
            topMarginBand1,
            bottomMarginBand1,
            GroupHeaderError});
			Version = "12.2";
			Controls.SetChildIndex(GroupHeaderError, 0);
			Controls.SetChildIndex(bottomMarginBand1, 0);
			Controls.SetChildIndex(topMarginBand1, 0);
			Controls.SetChildIndex(PageFooter, 0);
			Controls.SetChildIndex(ReportFooter, 0);
			Controls.SetChildIndex(Detail, 0);
			Controls.SetChildIndex(PageHeader, 0);
			((System.ComponentModel.ISupportInitialize)(dataSet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}

		#endregion
	}
}
