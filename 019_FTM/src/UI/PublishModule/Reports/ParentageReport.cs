/*
 * Lays out a DevExpress report that lists each person with their father and mother, and each
 * parent's relationship text, bound to the tabPersonParents columns. The constructor builds the
 * layout and makes the person, father and mother cells clickable. InitializeFromOptions reads the
 * divider flag and then defers to the base. SetupReportSpecificSections applies title and body
 * fonts, stretches lines and tables to the report width, and drops the dotted divider when it is
 * turned off.
 */
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;
using System;
using System.ComponentModel;

namespace FTM.UI.PublishModule.Reports
{
	/// <summary>
	/// Summary description for ParentageReport.
	/// </summary>
	public class ParentageReport : BaseReport
	{		
		#region Parentage Report Components
		private DevExpress.XtraReports.UI.XRLine xrLineTitle;
		private DevExpress.XtraReports.UI.XRLine xrLineHeader;
		private DevExpress.XtraReports.UI.XRTable xrTable;
		private DevExpress.XtraReports.UI.XRTableRow xrTableRowPersonFatherInfo;
		private DevExpress.XtraReports.UI.XRTableCell xrTableCellPerson;
		private DevExpress.XtraReports.UI.XRTableCell xrTableCellFather;
		private DevExpress.XtraReports.UI.XRTableCell xrTableCellFatherRelation;
		private DevExpress.XtraReports.UI.XRTableRow xrTableRowMotherInfo;
		/// <summary>
		/// Blank first cell of the mother row, so the mother appears under the father rather than
		/// under the person.
		/// </summary>
		private DevExpress.XtraReports.UI.XRTableCell xrTableCell1;
		private DevExpress.XtraReports.UI.XRTableCell xrTableCellMother;
		private DevExpress.XtraReports.UI.XRTableCell xrTableCellMotherRelation;
		private DevExpress.XtraReports.UI.XRLine xrLineDivider;
		private DevExpress.XtraReports.UI.XRTable xrTableHeader;
		private DevExpress.XtraReports.UI.XRTableRow xrTableRowHeaderContents;
		private DevExpress.XtraReports.UI.XRTableCell xrTableCellHeaderName;
		private DevExpress.XtraReports.UI.XRTableCell xrTableCellHeaderParents;
		private DevExpress.XtraReports.UI.XRTableCell xrTableCellHeaderRelationship;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Defaults to true. It can be changed through ShowDivider or InitializeFromOptions.
		/// </summary>
		private bool showDivider = true;
		#endregion

		#region Constructors
		public ParentageReport()
		{
			InitializeComponent();
			this.reportName = "ParentageReport";
			this.Name = RelationshipReportsResource.RelationshipReport_D_Parentage;

			// Make cells clickable
			RegisterClickableReportItem( xrTableCellPerson );
			RegisterClickableReportItem( xrTableCellFather );
			RegisterClickableReportItem( xrTableCellMother );
		}
		#endregion

		#region Properties
		/// <summary>
		/// Write-only. The value takes effect only when SetupReportSpecificSections next runs.
		/// </summary>
		public bool ShowDivider
		{
			set { showDivider = value; }
		}
		#endregion

		#region Basic Report functions
		protected override void SetupReportSpecificSections()
		{
			TextOptions options;

			// TryGetValue leaves options null when the title key is absent, and that null is passed on
			// as is. Header cells use the title font and body cells the body font.
			fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Title, out options);
			ReportUtils.SetControlOptions( xrTableCellHeaderName, options, false );
			ReportUtils.SetControlOptions( xrTableCellHeaderParents, options, false );
			ReportUtils.SetControlOptions( xrTableCellHeaderRelationship, options, false );

			fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out options);
			ReportUtils.SetControlOptions( xrTableCellPerson, options, false );
			ReportUtils.SetControlOptions( xrTableCellFather, options, false );
			ReportUtils.SetControlOptions( xrTableCellMother, options, false );
			ReportUtils.SetControlOptions( xrTableCellFatherRelation, options, false );
			ReportUtils.SetControlOptions( xrTableCellMotherRelation, options, false );
		
			// width comes from the base report. Both tables and all four lines take it, so their
			// edges line up.
			xrLineTitle.Width = width;
			xrLineHeader.Width = width;
			xrLineFooter.Width = width;
			xrLineDivider.Width = width;
			xrTable.Width = width;
			xrTableHeader.Width = width;

			// Removing the line alone would leave a blank strip, so the Detail band also shrinks
			// by the divider's height.
			if (!showDivider)
			{
				xrLineDivider.Visible = false;
				this.Detail.Controls.Remove(xrLineDivider);
				this.Detail.Height -= xrLineDivider.Height;
			}
		}

		public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
		{
			// options must be a SelectedIndividualReportOptions. Any other type makes the as cast
			// yield null, and reading ShowDivider then throws.
			showDivider = (options as SelectedIndividualReportOptions).ShowDivider;
			base.InitializeFromOptions(options, dataManager);
		}


		#endregion
	

		#region Component Designer generated code
		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary>
		/// Header cells and both body rows use the weights 0.41076923, 0.40923077 and 0.18, which
		/// sum to 1. This keeps the three columns aligned from the header down through every detail
		/// row.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParentageReport));
			this.xrLineTitle = new DevExpress.XtraReports.UI.XRLine();
			this.xrLineHeader = new DevExpress.XtraReports.UI.XRLine();
			this.xrTable = new DevExpress.XtraReports.UI.XRTable();
			this.xrTableRowPersonFatherInfo = new DevExpress.XtraReports.UI.XRTableRow();
			this.xrTableCellPerson = new DevExpress.XtraReports.UI.XRTableCell();
			this.xrTableCellFather = new DevExpress.XtraReports.UI.XRTableCell();
			this.xrTableCellFatherRelation = new DevExpress.XtraReports.UI.XRTableCell();
			this.xrTableRowMotherInfo = new DevExpress.XtraReports.UI.XRTableRow();
			this.xrTableCell1 = new DevExpress.XtraReports.UI.XRTableCell();
			this.xrTableCellMother = new DevExpress.XtraReports.UI.XRTableCell();
			this.xrTableCellMotherRelation = new DevExpress.XtraReports.UI.XRTableCell();
			this.xrLineDivider = new DevExpress.XtraReports.UI.XRLine();
			this.xrTableHeader = new DevExpress.XtraReports.UI.XRTable();
			this.xrTableRowHeaderContents = new DevExpress.XtraReports.UI.XRTableRow();
			this.xrTableCellHeaderName = new DevExpress.XtraReports.UI.XRTableCell();
			this.xrTableCellHeaderParents = new DevExpress.XtraReports.UI.XRTableCell();
			this.xrTableCellHeaderRelationship = new DevExpress.XtraReports.UI.XRTableCell();
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xrTable)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xrTableHeader)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// PageHeader
			// 
			this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrTableHeader,
            this.xrLineHeader,
            this.xrLineTitle});
			resources.ApplyResources(this.PageHeader, "PageHeader");
			this.PageHeader.StylePriority.UseBackColor = false;
			this.PageHeader.Controls.SetChildIndex(this.xrLineTitle, 0);
			this.PageHeader.Controls.SetChildIndex(this.xrLineHeader, 0);
			this.PageHeader.Controls.SetChildIndex(this.xrTableHeader, 0);
			this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
			this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
			// 
			// Detail
			// 
			this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLineDivider,
            this.xrTable});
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
			// xrLineTitle
			// 
			this.xrLineTitle.BorderWidth = 3;
			this.xrLineTitle.LineWidth = 3;
			resources.ApplyResources(this.xrLineTitle, "xrLineTitle");
			this.xrLineTitle.Name = "xrLineTitle";
			// 
			// xrLineHeader
			// 
			resources.ApplyResources(this.xrLineHeader, "xrLineHeader");
			this.xrLineHeader.Name = "xrLineHeader";
			// 
			// xrTable
			// 
			resources.ApplyResources(this.xrTable, "xrTable");
			this.xrTable.Name = "xrTable";
			this.xrTable.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRowPersonFatherInfo,
            this.xrTableRowMotherInfo});
			// 
			// xrTableRowPersonFatherInfo
			// 
			this.xrTableRowPersonFatherInfo.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCellPerson,
            this.xrTableCellFather,
            this.xrTableCellFatherRelation});
			resources.ApplyResources(this.xrTableRowPersonFatherInfo, "xrTableRowPersonFatherInfo");
			this.xrTableRowPersonFatherInfo.Name = "xrTableRowPersonFatherInfo";
			this.xrTableRowPersonFatherInfo.StylePriority.UseFont = false;
			this.xrTableRowPersonFatherInfo.Weight = 0.5;
			// 
			// xrTableCellPerson
			// 
			this.xrTableCellPerson.CanShrink = true;
			this.xrTableCellPerson.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPersonParents.colPerson"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPersonParents.colPersonID"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPersonParents.colPersonID")});
			this.xrTableCellPerson.Name = "xrTableCellPerson";
			this.xrTableCellPerson.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrTableCellPerson.StylePriority.UseBorders = false;
			this.xrTableCellPerson.Weight = 0.41076923076923078;
			// 
			// xrTableCellFather
			// 
			this.xrTableCellFather.CanShrink = true;
			this.xrTableCellFather.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPersonParents.colFather"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPersonParents.colFatherID"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPersonParents.colFatherID")});
			this.xrTableCellFather.Name = "xrTableCellFather";
			this.xrTableCellFather.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			resources.ApplyResources(this.xrTableCellFather, "xrTableCellFather");
			this.xrTableCellFather.Weight = 0.40923076923076923;
			// 
			// xrTableCellFatherRelation
			// 
			this.xrTableCellFatherRelation.CanShrink = true;
			this.xrTableCellFatherRelation.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPersonParents.colFatherRelation")});
			this.xrTableCellFatherRelation.Name = "xrTableCellFatherRelation";
			this.xrTableCellFatherRelation.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			resources.ApplyResources(this.xrTableCellFatherRelation, "xrTableCellFatherRelation");
			this.xrTableCellFatherRelation.Weight = 0.18;
			// 
			// xrTableRowMotherInfo
			// 
			this.xrTableRowMotherInfo.Borders = DevExpress.XtraPrinting.BorderSide.None;
			this.xrTableRowMotherInfo.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCell1,
            this.xrTableCellMother,
            this.xrTableCellMotherRelation});
			this.xrTableRowMotherInfo.Name = "xrTableRowMotherInfo";
			this.xrTableRowMotherInfo.StylePriority.UseBorderColor = false;
			this.xrTableRowMotherInfo.StylePriority.UseBorders = false;
			this.xrTableRowMotherInfo.Weight = 0.5;
			// 
			// xrTableCell1
			// 
			this.xrTableCell1.CanShrink = true;
			this.xrTableCell1.Name = "xrTableCell1";
			this.xrTableCell1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrTableCell1.Weight = 0.41076923076923078;
			// 
			// xrTableCellMother
			// 
			this.xrTableCellMother.CanShrink = true;
			this.xrTableCellMother.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPersonParents.colMother"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPersonParents.colMotherID"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPersonParents.colMotherID")});
			resources.ApplyResources(this.xrTableCellMother, "xrTableCellMother");
			this.xrTableCellMother.Name = "xrTableCellMother";
			this.xrTableCellMother.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrTableCellMother.StylePriority.UseFont = false;
			this.xrTableCellMother.Weight = 0.40923076923076923;
			// 
			// xrTableCellMotherRelation
			// 
			this.xrTableCellMotherRelation.CanShrink = true;
			this.xrTableCellMotherRelation.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPersonParents.colMotherRelation")});
			resources.ApplyResources(this.xrTableCellMotherRelation, "xrTableCellMotherRelation");
			this.xrTableCellMotherRelation.Name = "xrTableCellMotherRelation";
			this.xrTableCellMotherRelation.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrTableCellMotherRelation.StylePriority.UseFont = false;
			this.xrTableCellMotherRelation.Weight = 0.18;
			// 
			// xrLineDivider
			// 
			resources.ApplyResources(this.xrLineDivider, "xrLineDivider");
			this.xrLineDivider.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			this.xrLineDivider.Name = "xrLineDivider";
			this.xrLineDivider.StylePriority.UseForeColor = false;
			// 
			// xrTableHeader
			// 
			resources.ApplyResources(this.xrTableHeader, "xrTableHeader");
			this.xrTableHeader.Name = "xrTableHeader";
			this.xrTableHeader.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRowHeaderContents});
			// 
			// xrTableRowHeaderContents
			// 
			this.xrTableRowHeaderContents.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCellHeaderName,
            this.xrTableCellHeaderParents,
            this.xrTableCellHeaderRelationship});
			this.xrTableRowHeaderContents.Name = "xrTableRowHeaderContents";
			this.xrTableRowHeaderContents.Weight = 1D;
			// 
			// xrTableCellHeaderName
			// 
			resources.ApplyResources(this.xrTableCellHeaderName, "xrTableCellHeaderName");
			this.xrTableCellHeaderName.Name = "xrTableCellHeaderName";
			this.xrTableCellHeaderName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrTableCellHeaderName.StylePriority.UseFont = false;
			this.xrTableCellHeaderName.Weight = 0.41076923076923078;
			// 
			// xrTableCellHeaderParents
			// 
			resources.ApplyResources(this.xrTableCellHeaderParents, "xrTableCellHeaderParents");
			this.xrTableCellHeaderParents.Name = "xrTableCellHeaderParents";
			this.xrTableCellHeaderParents.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrTableCellHeaderParents.StylePriority.UseFont = false;
			this.xrTableCellHeaderParents.Weight = 0.40923076923076923;
			// 
			// xrTableCellHeaderRelationship
			// 
			resources.ApplyResources(this.xrTableCellHeaderRelationship, "xrTableCellHeaderRelationship");
			this.xrTableCellHeaderRelationship.Name = "xrTableCellHeaderRelationship";
			this.xrTableCellHeaderRelationship.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.xrTableCellHeaderRelationship.StylePriority.UseFont = false;
			this.xrTableCellHeaderRelationship.Weight = 0.18;
			// 
			// ParentageReport
			// 
			this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.topMarginBand1,
            this.bottomMarginBand1});
			this.Version = "12.2";
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xrTable)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xrTableHeader)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion
		#endregion
	}
}
