using System;
using System.ComponentModel;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Reports
{
	/// <summary>
	/// Summary description for ResearchNoteReport.
	/// </summary>
	public class ResearchNoteReport : BaseReport
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		private XRLine xrLineTitle;
		private XRLabel xrDataPerson;
		private XRLine xrLineDivider;
		private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
		private DevExpress.XtraReports.UI.DetailBand Detail1;
		private DevExpress.XtraReports.UI.XRRichText xrDataNote;
		private DevExpress.XtraReports.UI.XRLabel xrLabelNote;
		private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter1;
		public bool ShowDivider
		{
			set
			{
				showDivider = value;
			}
		}
		private bool showDivider = true;
		public ResearchNoteReport()
		{
			//
			// Required for Designer support
			//
			InitializeComponent();
			base.Name = PersonReportsResource.PersonReport_C_ResearchNote;
			this.RegisterClickableReportItem(xrDataPerson);
		}

		protected override void SetupReportSpecificSections()
		{
			TextOptions options;

			fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out options);
			xrDataPerson.SetControlOptions(options, false);

			fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Headers, out options);
			xrLabelNote.SetControlOptions(options, false);

			fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out options);
			xrDataNote.SetControlOptions(options, false);

			xrLineTitle.Width = width;
			xrLineDivider.Width = width;
			xrLineFooter.Width = width;
			xrDataPerson.Width = width;
			xrLabelNote.Width = width;
			xrDataNote.Width = width - xrDataNote.Left;
			this.xrLineDivider.Visible = showDivider;
		}

		public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
		{
			base.InitializeFromOptions(options, dataManager);

			this.showDivider = ((ResearchNoteReportOptions)options).ShowDivider;
        }

        protected override void CreateDataSet()
        {
        }

        public override object ReportDataSource
        {
            set { DataSource = value; }
        }

#region Report components
/// <summary>
/// Clean up any resources being used.
/// </summary>
protected override void Dispose(bool disposing)
{
if(disposing && (components != null))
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
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResearchNoteReport));
    this.xrLineDivider = new DevExpress.XtraReports.UI.XRLine();
    this.xrDataPerson = new DevExpress.XtraReports.UI.XRLabel();
    this.xrLineTitle = new DevExpress.XtraReports.UI.XRLine();
    this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
    this.Detail1 = new DevExpress.XtraReports.UI.DetailBand();
    this.xrDataNote = new DevExpress.XtraReports.UI.XRRichText();
    this.xrLabelNote = new DevExpress.XtraReports.UI.XRLabel();
    this.ReportFooter1 = new DevExpress.XtraReports.UI.ReportFooterBand();
    ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.xrDataNote)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
    // 
    // PageHeader
    // 
    this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLineTitle});
    resources.ApplyResources(this.PageHeader, "PageHeader");
    this.PageHeader.StylePriority.UseBackColor = false;
    this.PageHeader.Controls.SetChildIndex(this.xrLineTitle, 0);
    this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
    this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
    // 
    // Detail
    // 
    this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDataPerson});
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
    // xrLineDivider
    // 
    resources.ApplyResources(this.xrLineDivider, "xrLineDivider");
    this.xrLineDivider.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
    this.xrLineDivider.Name = "xrLineDivider";
    // 
    // xrDataPerson
    // 
    resources.ApplyResources(this.xrDataPerson, "xrDataPerson");
    this.xrDataPerson.Borders = ((DevExpress.XtraPrinting.BorderSide)((DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom)));
    this.xrDataPerson.CanShrink = true;
    this.xrDataPerson.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "PersonName"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "PersonId"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "PersonId")});
    this.xrDataPerson.Name = "xrDataPerson";
    this.xrDataPerson.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
    this.xrDataPerson.StylePriority.UseBackColor = false;
    this.xrDataPerson.StylePriority.UseFont = false;
    // 
    // xrLineTitle
    // 
    this.xrLineTitle.BorderWidth = 3;
    this.xrLineTitle.LineWidth = 3;
    resources.ApplyResources(this.xrLineTitle, "xrLineTitle");
    this.xrLineTitle.Name = "xrLineTitle";
    // 
    // DetailReport
    // 
    this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail1,
            this.ReportFooter1});
    this.DetailReport.DataMember = "NoteInfos";
    this.DetailReport.Level = 0;
    this.DetailReport.Name = "DetailReport";
    // 
    // Detail1
    // 
    this.Detail1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDataNote,
            this.xrLabelNote});
    resources.ApplyResources(this.Detail1, "Detail1");
    this.Detail1.Name = "Detail1";
    // 
    // xrDataNote
    // 
    resources.ApplyResources(this.xrDataNote, "xrDataNote");
    this.xrDataNote.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "NoteInfos.NoteText")});
    this.xrDataNote.Name = "xrDataNote";
    this.xrDataNote.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
    this.xrDataNote.SerializableRtfString = resources.GetString("xrDataNote.SerializableRtfString");
    this.xrDataNote.StylePriority.UseBackColor = false;
    this.xrDataNote.StylePriority.UseFont = false;
    this.xrDataNote.StylePriority.UsePadding = false;
    // 
    // xrLabelNote
    // 
    resources.ApplyResources(this.xrLabelNote, "xrLabelNote");
    this.xrLabelNote.CanShrink = true;
    this.xrLabelNote.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "NoteInfos.NoteType")});
    this.xrLabelNote.Name = "xrLabelNote";
    this.xrLabelNote.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
    this.xrLabelNote.StylePriority.UseBackColor = false;
    this.xrLabelNote.StylePriority.UseFont = false;
    this.xrLabelNote.StylePriority.UseTextAlignment = false;
    // 
    // ReportFooter1
    // 
    this.ReportFooter1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLineDivider});
    resources.ApplyResources(this.ReportFooter1, "ReportFooter1");
    this.ReportFooter1.Name = "ReportFooter1";
    // 
    // BaseReport
    // 
    this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.DetailReport,
            this.topMarginBand1,
            this.bottomMarginBand1});
    this.Version = "12.2";
    this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
    this.Controls.SetChildIndex(this.topMarginBand1, 0);
    this.Controls.SetChildIndex(this.DetailReport, 0);
    this.Controls.SetChildIndex(this.PageFooter, 0);
    this.Controls.SetChildIndex(this.ReportFooter, 0);
    this.Controls.SetChildIndex(this.Detail, 0);
    this.Controls.SetChildIndex(this.PageHeader, 0);
    ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.xrDataNote)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

}

#endregion
#endregion
    }
}
