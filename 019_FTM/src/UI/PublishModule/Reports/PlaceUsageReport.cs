/*
 * Lays out a report of place usage, with rows grouped first by place and then by person. Each
 * detail row prints a fact type label beside its fact data. SetupReportSpecificSections applies
 * the font options and stretches lines and labels to the report width. The BeforePrint handler on
 * the place header compares each place ID with the previous one.
 */
using DevExpress.XtraReports.UI;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;


namespace FTM.UI.PublishModule.Reports
{
	public class PlaceUsageReport : BaseReport
	{
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraReports.UI.XRLine xrLineTitle;
		private DevExpress.XtraReports.UI.XRLabel xrDataPerson;
		private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeaderPerson;
		private DevExpress.XtraReports.UI.XRLine xrLineDivider;
		private DevExpress.XtraReports.UI.XRLabel xrLabelFactType;
		private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeaderPlaceTitle;
		private DevExpress.XtraReports.UI.GroupFooterBand GroupFooterPlaceTitle;
		private XRLabel xrDataFactData;
		private XRLabel xrDataPlaceTitle;

		public bool ShowDivider
		{
			set { _showDivider = value; }
		}
		private bool _showDivider = true;

		/// <summary>
		/// ID of the place whose header printed last. It persists across BeforePrint calls so that
		/// a header repeated on a new page for the same place can be recognised.
		/// </summary>
		private string lastPlace = string.Empty;

		public PlaceUsageReport()
		{
			InitializeComponent();

			reportName = "PlaceUsageReport";
			this.Name = SpecialtyChartResource.PlaceReport_A_PlaceUsage;
		}

		protected override void SetupReportSpecificSections()
		{
			FTM.Charting.Shared.Models.TextOptions options;
			this.fontOptions.TextOptionsDictionary.TryGetValue((int)FTM.Charting.Shared.Models.TextType.Report_Headers, out options);
			ReportUtils.SetControlOptions(this.xrDataPlaceTitle, options, false);

			this.fontOptions.TextOptionsDictionary.TryGetValue((int)FTM.Charting.Shared.Models.TextType.Report_BodyLabel, out options);
			ReportUtils.SetControlOptions(this.xrLabelFactType, options, false);

			this.fontOptions.TextOptionsDictionary.TryGetValue((int)FTM.Charting.Shared.Models.TextType.Report_Body, out options);
			ReportUtils.SetControlOptions(this.xrDataPerson, options, false);
			ReportUtils.SetControlOptions(this.xrDataFactData, options, false);

			#region Set Widths

			xrLineTitle.Width = width;
			xrLineDivider.Width = width;
			xrLineFooter.Width = width;

			// The dotted line sits in the place group footer, so hiding it drops the separator
			// after every place.
			xrLineDivider.Visible = _showDivider;
			xrDataPlaceTitle.Width = width;
			// Keeps each label's right edge on the report edge: with width 650 and Left 20, the
			// label gets 630.
			xrDataPerson.Width = width - xrDataPerson.Left;
			xrDataFactData.Width = width - xrDataFactData.Left;


			#endregion
		}


		public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
		{
			// The options must be a PlaceUsageReportOptions; any other type makes the cast yield
			// null, and reading ShowDivider then throws.
			_showDivider = (options as PlaceUsageReportOptions).ShowDivider;

			base.InitializeFromOptions(options, dataManager);
		}


		private void xrDataPlaceTitle_BeforePrint(object sender, PrintEventArgs e)
		{
			XRLabel label = sender as XRLabel;

			string thisPlace = label.Tag as string;

			// The place header repeats on every page, so a header whose ID matches the previous
			// one is a continuation and gets GlobalStrings.ConT appended. A null Tag never
			// matches.
			if(thisPlace != null && string.Compare(thisPlace,lastPlace) == 0)
			{
				label.Text += GlobalStrings.ConT;
			}

			// Stored even when null, so a place with no ID resets the comparison for the next
			// header.
			this.lastPlace = thisPlace;
		}
		#region Disposal Methods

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

		#region Designer-Generated Code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaceUsageReport));
			this.xrDataFactData = new DevExpress.XtraReports.UI.XRLabel();
			this.xrLabelFactType = new DevExpress.XtraReports.UI.XRLabel();
			this.xrLineTitle = new DevExpress.XtraReports.UI.XRLine();
			this.xrDataPerson = new DevExpress.XtraReports.UI.XRLabel();
			this.GroupHeaderPerson = new DevExpress.XtraReports.UI.GroupHeaderBand();
			this.xrLineDivider = new DevExpress.XtraReports.UI.XRLine();
			this.GroupHeaderPlaceTitle = new DevExpress.XtraReports.UI.GroupHeaderBand();
			this.xrDataPlaceTitle = new DevExpress.XtraReports.UI.XRLabel();
			this.GroupFooterPlaceTitle = new DevExpress.XtraReports.UI.GroupFooterBand();
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// PageHeader
			// 
			this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
			this.xrLineTitle});
			this.PageHeader.Height = 45;
			this.PageHeader.Controls.SetChildIndex(this.xrLineTitle, 0);
			this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
			this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
			// 
			// Detail
			// 
			this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
			this.xrDataFactData,
			this.xrLabelFactType});
			this.Detail.Height = 16;
			this.Detail.KeepTogether = true;
			// 
			// PageFooter
			// 
			this.PageFooter.Height = 33;
			// 
			// xrLabelReportTitle
			// 
			resources.ApplyResources(this.xrLabelReportTitle, "xrLabelReportTitle");
			this.xrLabelReportTitle.StylePriority.UseTextAlignment = false;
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
			// xrDataFactData
			// 
			this.xrDataFactData.CanShrink = true;
			this.xrDataFactData.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
			new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPlaceUsage.colFactData", "")});
			resources.ApplyResources(this.xrDataFactData, "xrDataFactData");
			this.xrDataFactData.Name = "xrDataFactData";
			this.xrDataFactData.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			// 
			// xrLabelFactType
			// 
			this.xrLabelFactType.CanShrink = true;
			this.xrLabelFactType.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
			new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPlaceUsage.colFactType", "{0}:")});
			this.xrLabelFactType.KeepTogether = true;
			resources.ApplyResources(this.xrLabelFactType, "xrLabelFactType");
			this.xrLabelFactType.Name = "xrLabelFactType";
			this.xrLabelFactType.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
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
			new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPlaceUsage.colPerson", ""),
			new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPlaceUsage.colPersonID", "")});
			resources.ApplyResources(this.xrDataPerson, "xrDataPerson");
			this.xrDataPerson.Name = "xrDataPerson";
			this.xrDataPerson.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			// 
			// GroupHeaderPerson
			// 
			this.GroupHeaderPerson.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
			this.xrDataPerson});
			this.GroupHeaderPerson.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
			new DevExpress.XtraReports.UI.GroupField("colPerson", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending),
			new DevExpress.XtraReports.UI.GroupField("colPersonID", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
			this.GroupHeaderPerson.Height = 16;
			this.GroupHeaderPerson.KeepTogether = true;
			this.GroupHeaderPerson.Name = "GroupHeaderPerson";
			// 
			// xrLineDivider
			// 
			this.xrLineDivider.BorderWidth = 3;
			resources.ApplyResources(this.xrLineDivider, "xrLineDivider");
			this.xrLineDivider.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			this.xrLineDivider.Name = "xrLineDivider";
			// 
			// GroupHeaderPlaceTitle
			// 
			this.GroupHeaderPlaceTitle.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
			this.xrDataPlaceTitle});
			this.GroupHeaderPlaceTitle.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
			new DevExpress.XtraReports.UI.GroupField("colPlace", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending),
			new DevExpress.XtraReports.UI.GroupField("colPlaceID", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
			this.GroupHeaderPlaceTitle.Height = 16;
			this.GroupHeaderPlaceTitle.Level = 1;
			this.GroupHeaderPlaceTitle.Name = "GroupHeaderPlaceTitle";
			this.GroupHeaderPlaceTitle.RepeatEveryPage = true;
			// 
			// xrDataPlaceTitle
			// 
			this.xrDataPlaceTitle.CanShrink = true;
			this.xrDataPlaceTitle.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
			new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPlaceUsage.colPlace", ""),
			new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPlaceUsage.colPlaceID", "")});
			resources.ApplyResources(this.xrDataPlaceTitle, "xrDataPlaceTitle");
			this.xrDataPlaceTitle.Name = "xrDataPlaceTitle";
			this.xrDataPlaceTitle.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrDataPlaceTitle.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrDataPlaceTitle_BeforePrint);
			// 
			// GroupFooterPlaceTitle
			// 
			this.GroupFooterPlaceTitle.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
			this.xrLineDivider});
			this.GroupFooterPlaceTitle.Height = 8;
			this.GroupFooterPlaceTitle.Level = 1;
			this.GroupFooterPlaceTitle.Name = "GroupFooterPlaceTitle";
			// 
			// PlaceUsageReport
			// 
			this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
			this.PageHeader,
			this.Detail,
			this.ReportFooter,
			this.PageFooter,
			this.GroupHeaderPerson,
			this.GroupHeaderPlaceTitle,
			this.GroupFooterPlaceTitle});
			this.Version = "8.2";
			this.Controls.SetChildIndex(this.GroupFooterPlaceTitle, 0);
			this.Controls.SetChildIndex(this.GroupHeaderPlaceTitle, 0);
			this.Controls.SetChildIndex(this.GroupHeaderPerson, 0);
			this.Controls.SetChildIndex(this.PageFooter, 0);
			this.Controls.SetChildIndex(this.ReportFooter, 0);
			this.Controls.SetChildIndex(this.Detail, 0);
			this.Controls.SetChildIndex(this.PageHeader, 0);
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}

		#endregion

	}
}
