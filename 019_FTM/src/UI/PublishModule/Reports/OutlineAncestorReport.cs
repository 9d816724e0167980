/*
 * Prints an indented outline of ancestors, one detail row per person. In each row a number label
 * and a person label sit side by side. xrDataLevel_BeforePrint pads the number with the indent
 * character according to the row's generation, sizes the label to fit, and moves the person label
 * to its right. xrDataAncestor_BeforePrint reads _lastGenerationNumberControlPrinted, which the
 * number handler sets, so the number label must print first. State carries across rows: the very
 * first row is never indented.
 */
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Text;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;

using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models.ReportOptions;

namespace FTM.UI.PublishModule.Reports
{
	/// <summary>
	/// Outline Ancestor Report.
	/// </summary>
	public class OutlineAncestorReport : BaseReport
	{
		private bool			_showNumbers			= true;
		private string			_indentChar;
		/// <summary>
		/// Stays false until the first row has printed; that first row gets no indent.
		/// </summary>
		private bool			_firstPersonShown;

		/// <summary>
		/// Stays null until xrDataLevel_BeforePrint has run once.
		/// </summary>
		private XRControl		_lastGenerationNumberControlPrinted;

		/// <summary>
		/// Records, for each person, the Left position of the first row that printed them; later
		/// rows for the same person do not overwrite it.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<PersonID, int> _spousePositionLookup;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private DevExpress.XtraReports.UI.XRLine xrLineTitle;
		private DevExpress.XtraReports.UI.XRLabel xrDataAncestor;
		private DevExpress.XtraReports.UI.XRLabel xrDataLevel;

		/// <summary>
		/// Tell us whether to show book number in the report.
		/// </summary>
		public bool ShowNumbers 
		{ 
			set { _showNumbers = value; } 
		}

		/// <summary>
		/// The indentation char we will use.
		/// </summary>
		public string IndentChar
		{
			get { return _indentChar; }
			set { _indentChar = value; }
		}

		public int NumberOfLeadingCharacters { get; set; }

		public OutlineAncestorReport()
		{
			InitializeComponent();
			reportName = "OutlineAncestorReport";
			Name = RelationshipReportsResource.RelationshipReport_G_OutlineAncestor;

			RegisterClickableReportItem(xrDataAncestor);

			_firstPersonShown = false;
			_spousePositionLookup = new System.Collections.Generic.Dictionary<PersonID, int>();
		}

		protected override void SetupReportSpecificSections()
		{
			TextOptions options;

			fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_BodyLabel, out options);
			ReportUtils.SetControlOptions(xrDataLevel, options, true);

			fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out options);
			ReportUtils.SetControlOptions(xrDataAncestor, options);

			xrLineTitle.Width = width;
			xrLineFooter.Width = width;
			xrDataAncestor.Width = width - xrDataAncestor.Left;
		}

		private void xrDataLevel_BeforePrint(object sender, PrintEventArgs e)
		{
			var xrlabel = (XRLabel)sender;

			int gen = 0;
			// The Tag is bound to colGeneration; a missing or empty tag counts as generation 0.
			if (!String.IsNullOrEmpty((string)xrlabel.Tag))
				gen = int.Parse((string)xrlabel.Tag);

			// A "+" or "-" marker is indented one level deeper than a numbered row of the same
			// generation.
			bool isSpecialAnc = xrlabel.Text.Equals("+") || xrlabel.Text.Equals("-");

			string number = xrlabel.Text;
			// clear out the text
			xrlabel.Text = string.Empty;
			if (_firstPersonShown)
			{
				// Example: with NumberOfLeadingCharacters 2, a numbered row at generation 3 gets
				// 2*2=4 indent characters, while a "+" row at generation 3 gets 6. Math.Max stops
				// generation 0 from giving a negative count.
				int space = NumberOfLeadingCharacters * Math.Max(0, gen - (isSpecialAnc ? 0 : 1));
				var indentBuilder = new StringBuilder(space);
				for (int i = 0; i < space; i++)
					indentBuilder.Append(_indentChar);
				xrlabel.Text += indentBuilder.ToString();
			}

			xrlabel.Text += number;
			// The label is sized while it still holds both the indent and the number, so the width
			// keeps that full measure after the text is cut back below.
			ReportUtils.SizeXRControlToFitText(ReportUnit, xrlabel);
			if (isSpecialAnc)
				xrlabel.Text = number;
		    else if (!_showNumbers)
		        xrlabel.Text = xrlabel.Text.Replace(number, "");

			_firstPersonShown = true;
			_lastGenerationNumberControlPrinted = xrlabel;
			// Places the person label just right of this row's number label.
			xrDataAncestor.Left = xrlabel.Right;
		}

		private void xrDataAncestor_BeforePrint(object sender, PrintEventArgs e)
		{
			var xrLabelPerson = (XRLabel)sender;
			// The position is set again here because the person label's width is recomputed from
			// it for every row.
			xrLabelPerson.Left = _lastGenerationNumberControlPrinted.Right;
			xrLabelPerson.Width = width - xrLabelPerson.Left;

			var personIdValue = GetCurrentColumnValue("colPersonID");
			// Only a non-empty string is converted; Convert.ToInt32 throws if that string is not
			// numeric.
			if (personIdValue != null && personIdValue is string && (personIdValue as string).Length > 0)
			{
				var personId = (PersonID)Convert.ToInt32(personIdValue);
				if (!_spousePositionLookup.ContainsKey(personId))
					_spousePositionLookup[personId] = xrLabelPerson.Left;
			}
		}

		public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
		{
			base.InitializeFromOptions(options, dataManager);
			// A direct cast, so passing any other options type throws an InvalidCastException.
			var reportOptions = (OutlineAncestorReportOptions)options;
			_showNumbers = reportOptions.IncludeGenNumber;
			_indentChar = reportOptions.IndentCharacter;
			NumberOfLeadingCharacters = reportOptions.NumberOfCharactersPerIndent;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutlineAncestorReport));
            this.xrDataAncestor = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataLevel = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLineTitle = new DevExpress.XtraReports.UI.XRLine();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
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
            this.xrDataAncestor,
            this.xrDataLevel});
            this.Detail.Height = 16;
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
            // xrDataAncestor
            // 
            this.xrDataAncestor.CanShrink = true;
            this.xrDataAncestor.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabAncestor.colPerson", ""),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabAncestor.colPersonID", ""),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabAncestor.colPersonID", "")});
            resources.ApplyResources(this.xrDataAncestor, "xrDataAncestor");
            this.xrDataAncestor.Multiline = true;
            this.xrDataAncestor.Name = "xrDataAncestor";
            this.xrDataAncestor.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataAncestor.StylePriority.UseBackColor = false;
            this.xrDataAncestor.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrDataAncestor_BeforePrint);
            // 
            // xrDataLevel
            // 
            this.xrDataLevel.CanShrink = true;
            this.xrDataLevel.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabAncestor.colGeneration", ""),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabAncestor.colDisplayNumber", "")});
            resources.ApplyResources(this.xrDataLevel, "xrDataLevel");
            this.xrDataLevel.Name = "xrDataLevel";
            this.xrDataLevel.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataLevel.StylePriority.UseBackColor = false;
            this.xrDataLevel.WordWrap = false;
            this.xrDataLevel.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrDataLevel_BeforePrint);
            // 
            // xrLineTitle
            // 
            this.xrLineTitle.BorderWidth = 3;
            this.xrLineTitle.LineWidth = 3;
            resources.ApplyResources(this.xrLineTitle, "xrLineTitle");
            this.xrLineTitle.Name = "xrLineTitle";
            // 
            // OutlineAncestorReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter});
            this.Version = "8.2";
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion
	}
}
