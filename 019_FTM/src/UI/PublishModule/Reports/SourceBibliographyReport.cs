/*
 * Lays out a source bibliography report in which each detail row renders one RTF entry from
 * tabSourceBibliography, followed by a dotted divider line. InitializeFromOptions reads the
 * divider choice. SetupReportSpecificSections then applies the body text options, stretches the
 * lines to the report width and removes the divider when it is turned off.
 */
using DevExpress.XtraReports.UI;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;
using System.Drawing.Drawing2D;


namespace FTM.UI.PublishModule.Reports
{
	public class SourceBibliographyReport : BaseReport
	{
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraReports.UI.XRLine xrLineTitle;
		private DevExpress.XtraReports.UI.XRLine xrLineDivider;
		private DevExpress.XtraReports.UI.XRRichText xrDataSourceBibliography;

		private bool _showDivider = true;
		public bool ShowDivider
		{
			set { _showDivider = value; }
		}

		#region Constructors

		public SourceBibliographyReport()
		{
			InitializeComponent();

			this.reportName = "SourceBibliographyReport";
			this.Name = SourceReportsResource.SourceReport_B_Bibliography;
		}

		#endregion

		#region Methods

		protected override void SetupReportSpecificSections()
		{
			FTM.Charting.Shared.Models.TextOptions options;
			this.fontOptions.TextOptionsDictionary.TryGetValue((int)FTM.Charting.Shared.Models.TextType.Report_Body, out options);
			ReportUtils.SetControlOptions(this.xrDataSourceBibliography, options, false);
			this.xrLineTitle.Width = this.width;
			this.xrLineDivider.Width = this.width;

			this.xrLineFooter.Width = this.width;

			// Removing the line and subtracting its height, rather than only hiding it, keeps its
			// empty space out of every detail row. This runs only during setup, so a later
			// ShowDivider change has no effect.
			if(!_showDivider)
			{
				xrLineDivider.Visible = false;
				Detail.Controls.Remove(this.xrLineDivider);
				Detail.Height -= this.xrLineDivider.Height;
			}

			this.xrDataSourceBibliography.Width = this.width;
		}


		public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
		{
			base.InitializeFromOptions(options, dataManager);
			// The options must be DividedSectionsReportOptions; otherwise the cast yields null and
			// reading ShowDivider throws.
			var sourceReportOptions = options as DividedSectionsReportOptions;
			this._showDivider = sourceReportOptions.ShowDivider;
		}

		#endregion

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SourceBibliographyReport));
			this.xrDataSourceBibliography = new DevExpress.XtraReports.UI.XRRichText();
			this.xrLineTitle = new DevExpress.XtraReports.UI.XRLine();
			this.xrLineDivider = new DevExpress.XtraReports.UI.XRLine();
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xrDataSourceBibliography)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// PageHeader
			// 
			this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
			this.xrLineTitle});
			this.PageHeader.Controls.SetChildIndex(this.xrLineTitle, 0);
			this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
			this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
			// 
			// Detail
			// 
			this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
			this.xrDataSourceBibliography,
			this.xrLineDivider});
			this.Detail.Height = 25;
			this.Detail.KeepTogether = true;
			// 
			// PageFooter
			// 
			this.PageFooter.Height = 33;
			// 
			// xrLabelReportTitle
			// 
			resources.ApplyResources(this.xrLabelReportTitle, "xrLabelReportTitle");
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
			// xrLabelPageNumber
			// 
			this.xrLabelPageNumber.StylePriority.UseFont = false;
			this.xrLabelPageNumber.StylePriority.UseTextAlignment = false;
			// 
			// xrLabelDateTime
			// 
			this.xrLabelDateTime.StylePriority.UseFont = false;
			this.xrLabelDateTime.StylePriority.UseTextAlignment = false;
			// 
			// xrDataSourceBibliography
			// 
			this.xrDataSourceBibliography.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
			new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "tabSourceBibliography.colSourceBibliography", "")});
			resources.ApplyResources(this.xrDataSourceBibliography, "xrDataSourceBibliography");
			this.xrDataSourceBibliography.Name = "xrDataSourceBibliography";
			this.xrDataSourceBibliography.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrDataSourceBibliography.SerializableRtfString = resources.GetString("xrDataSourceBibliography.SerializableRtfString");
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
			// 
			// SourceBibliographyReport
			// 
			this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
			this.PageHeader,
			this.Detail,
			this.ReportFooter,
			this.PageFooter});
			this.Version = "8.2";
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xrDataSourceBibliography)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}

		#endregion
	}
}
