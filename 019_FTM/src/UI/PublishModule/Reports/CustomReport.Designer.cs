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
	/// Summary description for CustomReport.
	/// </summary>
	public class CustomReport : BaseReport
	{
		private bool _showDivider;

		public bool ShowDivider
		{
			set
			{
				this._showDivider = value;
			}
		}
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		private string lastPerson = "";
        private XRLine xrLine1;
        private XRLabel xrDataPerson;
        private GroupHeaderBand GroupHeaderPerson;
        private GroupFooterBand GroupFooterPerson;
        private XRLine xrLine2;
        private XRLabel xrDataData;
        private XRLabel xrLabelType;
	    public CustomReport()
		{
			//
			// Required for Designer support
			//
			InitializeComponent();
		    reportName = nameof(CustomReport);
			base.Name = PersonReportsResource.PersonReport_B_Custom;
			this.RegisterClickableReportItem(xrDataPerson);
		}

        protected override void SetupReportSpecificSections()
        {
            if (itemsToIncludeOptions == null)
                itemsToIncludeOptions = new ItemsToIncludeOptions();

            TextOptions options;

            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out options);
            xrDataPerson.SetControlOptions(options, false);

            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Headers, out options);
            xrLabelType.SetControlOptions(options, false);

            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out options);
            xrDataData.SetControlOptions(options, false);

            xrLine1.Width = width;
            xrLine2.Width = width;
            xrLineFooter.Width = width;
            xrDataPerson.Width = width;
            xrDataData.Width = width - xrDataData.Left;
            var grpFtr = Bands[nameof(GroupFooterPerson)];
            grpFtr.Visible = _showDivider;
            grpFtr.Height = _showDivider ? 1 : 0;
        }

		private void xrDataPerson_BeforePrint(object sender, PrintEventArgs e)
		{
			var control = sender as XRLabel;

			string personId = control.Tag as string;

			if (personId != null && personId.Equals(lastPerson))
			{
				control.Text += GlobalStrings.ConT;
			}

			lastPerson = personId;
		}

        private void xrLabelType_BeforePrint(object sender, PrintEventArgs e)
        {
            var label = sender as XRLabel;
            if (label.Text.Length == 1)
            {
                e.Cancel = true;
            }
            else if (reportName == PersonReportsResource.PersonReport_D_LDS && label.Text.Contains(@"(LDS)"))
            {
                label.Text = label.Text.Replace(@"(LDS)", string.Empty).Trim();
            }
        }

        public override void InitializeFromOptions(BaseReportOptions options,
		                                           IDataService dataManager)
        {
            base.InitializeFromOptions(options, dataManager);

            this._showDivider = (options as DividedSectionsReportOptions).ShowDivider;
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
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomReport));
    this.xrLabelType = new DevExpress.XtraReports.UI.XRLabel();
    this.xrDataData = new DevExpress.XtraReports.UI.XRLabel();
    this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
    this.xrDataPerson = new DevExpress.XtraReports.UI.XRLabel();
    this.GroupHeaderPerson = new DevExpress.XtraReports.UI.GroupHeaderBand();
    this.GroupFooterPerson = new DevExpress.XtraReports.UI.GroupFooterBand();
    this.xrLine2 = new DevExpress.XtraReports.UI.XRLine();
    ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
    // 
    // PageHeader
    // 
    this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine1});
    this.PageHeader.StylePriority.UseBackColor = false;
    this.PageHeader.Controls.SetChildIndex(this.xrLine1, 0);
    this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
    this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
    // 
    // Detail
    // 
    this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelType,
            this.xrDataData});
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
    // xrLabelType
    // 
    resources.ApplyResources(this.xrLabelType, "xrLabelType");
    this.xrLabelType.CanShrink = true;
    this.xrLabelType.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "colIndividualFact.colType", "{0}:")});
    this.xrLabelType.KeepTogether = true;
    this.xrLabelType.Name = "xrLabelType";
    this.xrLabelType.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
    this.xrLabelType.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelType_BeforePrint);
    // 
    // xrDataData
    // 
    this.xrDataData.CanShrink = true;
    this.xrDataData.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "colIndividualFact.colData")});
    this.xrDataData.KeepTogether = true;
    resources.ApplyResources(this.xrDataData, "xrDataData");
    this.xrDataData.Multiline = true;
    this.xrDataData.Name = "xrDataData";
    this.xrDataData.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
    // 
    // xrLine1
    // 
    this.xrLine1.BorderWidth = 3;
    this.xrLine1.LineWidth = 3;
    resources.ApplyResources(this.xrLine1, "xrLine1");
    this.xrLine1.Name = "xrLine1";
    // 
    // xrDataPerson
    // 
    this.xrDataPerson.CanShrink = true;
    this.xrDataPerson.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabIndividualFact.colPerson"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabIndividualFact.colID"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabIndividualFact.colID")});
    resources.ApplyResources(this.xrDataPerson, "xrDataPerson");
    this.xrDataPerson.Multiline = true;
    this.xrDataPerson.Name = "xrDataPerson";
    this.xrDataPerson.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
    this.xrDataPerson.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrDataPerson_BeforePrint);
    // 
    // GroupHeaderPerson
    // 
    this.GroupHeaderPerson.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDataPerson});
    this.GroupHeaderPerson.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("ColPerson", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending),
            new DevExpress.XtraReports.UI.GroupField("colID", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
    this.GroupHeaderPerson.GroupUnion = DevExpress.XtraReports.UI.GroupUnion.WithFirstDetail;
    resources.ApplyResources(this.GroupHeaderPerson, "GroupHeaderPerson");
    this.GroupHeaderPerson.KeepTogether = true;
    this.GroupHeaderPerson.Name = "GroupHeaderPerson";
    this.GroupHeaderPerson.RepeatEveryPage = true;
    // 
    // GroupFooterPerson
    // 
    this.GroupFooterPerson.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine2});
    resources.ApplyResources(this.GroupFooterPerson, "GroupFooterPerson");
    this.GroupFooterPerson.KeepTogether = true;
    this.GroupFooterPerson.Name = "GroupFooterPerson";
    // 
    // xrLine2
    // 
    this.xrLine2.BorderWidth = 3;
    resources.ApplyResources(this.xrLine2, "xrLine2");
    this.xrLine2.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
    this.xrLine2.Name = "xrLine2";
    // 
    // BaseReport
    // 
    this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.topMarginBand1,
            this.bottomMarginBand1,
            this.GroupHeaderPerson,
            this.GroupFooterPerson});
    this.Version = "12.2";
    this.Controls.SetChildIndex(this.GroupFooterPerson, 0);
    this.Controls.SetChildIndex(this.GroupHeaderPerson, 0);
    this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
    this.Controls.SetChildIndex(this.topMarginBand1, 0);
    this.Controls.SetChildIndex(this.PageFooter, 0);
    this.Controls.SetChildIndex(this.ReportFooter, 0);
    this.Controls.SetChildIndex(this.Detail, 0);
    this.Controls.SetChildIndex(this.PageHeader, 0);
    ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

}

#endregion
#endregion
    }
}
