/*
 * Builds a DevExpress report of source usage from the tabSourceUsage table, grouped by source
 * title (Level 2, outermost), then source citation (Level 1), then person, with Detail rows
 * showing each fact's type and data. InitializeFromOptions copies the divider, notes and citation
 * flags from SourceUsageReportOptions, and SetupReportSpecificSections reads them, so options must
 * be applied before that setup runs. BeforePrint handlers hide empty labels and mark a source
 * title that prints again with the same ID.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.PublishModule.Reports
{
  public class SourceUsageReport : BaseReport
  {
    public SourceUsageReport()
    {
      InitializeComponent();

      reportName = "SourceUsageReport";
      Name = SourceReportsResource.SourceReport_A_Source_Usage;
    }

    #region Initialization

    /// <summary>
    /// Applies fonts from fontOptions and stretches data controls to the report width. It also
    /// drops the notes or citation controls when they are switched off.
    /// </summary>
    protected override void SetupReportSpecificSections()
    {
      TextOptions titleTextOptions;
      fontOptions.TextOptionsDictionary.TryGetValue(10, out titleTextOptions);
      ReportUtils.SetControlOptions(xrLabelSourceTitle, titleTextOptions, false);
      ReportUtils.SetControlOptions(xrDataSourceTitle, titleTextOptions, false);

      TextOptions labelTextOptions;
      fontOptions.TextOptionsDictionary.TryGetValue(11, out labelTextOptions);
      ReportUtils.SetControlOptions(xrLabelSourceCitation, labelTextOptions, false);
      ReportUtils.SetControlOptions(xrLabelRepository, labelTextOptions, false);
      ReportUtils.SetControlOptions(xrLabelType, labelTextOptions, false);
      ReportUtils.SetControlOptions(xrLabelNotes, labelTextOptions, false);

      TextOptions dataTextOptions;
      fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out dataTextOptions);
      ReportUtils.SetControlOptions(xrDataData, dataTextOptions, false);
      ReportUtils.SetControlOptions(xrDataRepository, dataTextOptions, false);
      ReportUtils.SetControlOptions(xrDataPerson, dataTextOptions, false);
      ReportUtils.SetControlOptions(xrDataSourceCitation, dataTextOptions, false);
      ReportUtils.SetControlOptions(xrRichTextNotes, dataTextOptions, false);

      // Some lines stay the width of the entire person list regardless;
      xrLineTitle.Width = width;
      xrLineDivider.Width = width;
      xrLineFooter.Width = width;

      xrLineDivider.Visible = showDivider;

      // Some data needs to be resized to the width of the report;
      xrDataSourceTitle.Width = width - (int)xrDataSourceTitle.Left;
      xrDataRepository.Width = width - (int)xrDataRepository.Left;
      xrDataData.Width = width - (int)xrDataData.Left;
      xrDataPerson.Width = width - (int)xrDataPerson.Left;
      xrDataSourceCitation.Width = width - (int)xrDataSourceCitation.Left;
      xrRichTextNotes.Width = width - (int)xrRichTextNotes.Left;

      xrLabelNotes.Visible = showNotes;
      xrRichTextNotes.Visible = showNotes;

      // The controls are taken out of the band and the band height is reduced, so no blank gap is
      // left where they were. Hiding them alone would leave that gap.
      if (!showNotes)
      {
        GroupHeaderSourceCitation.Controls.Remove(xrRichTextNotes);
        GroupHeaderSourceCitation.Controls.Remove(xrLabelNotes);
        GroupHeaderSourceCitation.Height -= xrRichTextNotes.Height;
      }

      if (!showCitations)
      {
        GroupHeaderSourceCitation.Controls.Remove(xrDataSourceCitation);
        GroupHeaderSourceCitation.Controls.Remove(xrLabelSourceCitation);
        GroupHeaderSourceCitation.Height -= xrDataSourceCitation.Height;
      }
    }

    /// <summary>
    /// Compares the title's Tag (colSourceTitleID) with the ID printed last. On a match, such as a
    /// header repeated on a new page, GlobalStrings.ConT is appended. A null Tag never matches and
    /// sets lastSource to null.
    /// </summary>
    private void xrDataSourceTitle_BeforePrint(object sender, PrintEventArgs e)
    {
      var dataSourceTitle = (XRLabel)sender;
      var dataSourceTitleId = dataSourceTitle.Tag as string;

      if (dataSourceTitleId != null && dataSourceTitleId.Equals(lastSource))
      {
        dataSourceTitle.Text += GlobalStrings.ConT;
      }

      lastSource = dataSourceTitleId;
    }

    #endregion


    #region Properties

    /// <summary>
    /// Write-only. The value is read only by SetupReportSpecificSections.
    /// </summary>
    public bool ShowDivider {
      set { showDivider = value; }
    }

    bool showNotes;
    public bool ShowNotes
    {
      get { return showNotes; }
      set { showNotes = value; }
    }

    bool showCitations;
    public bool ShowCitations
    {
      get { return showCitations; }
      set { showCitations = value; }
    }

    #endregion


    #region Overrides

    public override void InitializeFromOptions(BaseReportOptions options, TaldaTor.Shared.Interfaces.IDataService dataManager)
    {
      base.InitializeFromOptions(options, dataManager);

      // The cast throws InvalidCastException if any other options type is passed.
      var reportOptions = (SourceUsageReportOptions)options;
      showDivider = reportOptions.ShowDivider;
      showNotes = reportOptions.ShowNotes;
      showCitations = reportOptions.ShowCitations;
    }

    private void xrLabelRepository_BeforePrint(object sender, PrintEventArgs e)
    {
      // Suppresses the "Repository" caption when the current row's colRepository is null, empty or
      // not a string.
      if (string.IsNullOrEmpty(GetCurrentColumnValue("colRepository") as string))
      {
        e.Cancel = true;
      }
    }

    private void xrLabelType_BeforePrint(object sender, PrintEventArgs e)
    {
      // The binding formats the type as "{0}:", so an empty colFactType prints just ":". That lone
      // colon is cancelled here.
      if (string.Compare((sender as XRLabel).Text, ":", StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        e.Cancel = true;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion


    #region Local Attributes

    /// <summary>
    /// Divider shows unless options turn it off. lastSource holds the title ID seen by the previous
    /// title BeforePrint.
    /// </summary>
    bool showDivider = true;
    string lastSource = string.Empty;

    #region Child Component Declarations

    private System.ComponentModel.IContainer components;
    private XRLine xrLineTitle;
    private XRLabel xrDataPerson;
    private GroupHeaderBand GroupHeaderPerson;
    private GroupFooterBand GroupFooterPerson;
    private XRLine xrLineDivider;
    private XRLabel xrLabelType;
    private GroupHeaderBand GroupHeaderSourceCitation;
    private GroupHeaderBand GroupHeaderSourceTitle;
    private GroupFooterBand GroupFooterSourceCitation;
    private GroupFooterBand GroupFooterSourceTitle;
    private XRLabel xrDataData;
    private XRLabel xrLabelSourceCitation;
    private XRLabel xrDataRepository;
    private XRLabel xrDataSourceTitle;
    private XRLabel xrLabelRepository;
    private XRLabel xrLabelSourceTitle;
    private XRRichText xrDataSourceCitation;
    private XRRichText xrRichTextNotes;
    private XRLabel xrLabelNotes;
    #endregion
    #endregion

    /// <summary>
    /// Each group sorts ascending by name and then by ID, so two equal names with different IDs
    /// form separate groups.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SourceUsageReport));
      this.xrDataData = new DevExpress.XtraReports.UI.XRLabel();
      this.xrLabelType = new DevExpress.XtraReports.UI.XRLabel();
      this.xrLineTitle = new DevExpress.XtraReports.UI.XRLine();
      this.xrDataPerson = new DevExpress.XtraReports.UI.XRLabel();
      this.GroupHeaderPerson = new DevExpress.XtraReports.UI.GroupHeaderBand();
      this.GroupFooterPerson = new DevExpress.XtraReports.UI.GroupFooterBand();
      this.xrLineDivider = new DevExpress.XtraReports.UI.XRLine();
      this.GroupHeaderSourceCitation = new DevExpress.XtraReports.UI.GroupHeaderBand();
      this.xrRichTextNotes = new DevExpress.XtraReports.UI.XRRichText();
      this.xrLabelNotes = new DevExpress.XtraReports.UI.XRLabel();
      this.xrDataSourceCitation = new DevExpress.XtraReports.UI.XRRichText();
      this.xrLabelSourceCitation = new DevExpress.XtraReports.UI.XRLabel();
      this.GroupHeaderSourceTitle = new DevExpress.XtraReports.UI.GroupHeaderBand();
      this.xrDataRepository = new DevExpress.XtraReports.UI.XRLabel();
      this.xrDataSourceTitle = new DevExpress.XtraReports.UI.XRLabel();
      this.xrLabelRepository = new DevExpress.XtraReports.UI.XRLabel();
      this.xrLabelSourceTitle = new DevExpress.XtraReports.UI.XRLabel();
      this.GroupFooterSourceCitation = new DevExpress.XtraReports.UI.GroupFooterBand();
      this.GroupFooterSourceTitle = new DevExpress.XtraReports.UI.GroupFooterBand();
      ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.xrRichTextNotes)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.xrDataSourceCitation)).BeginInit();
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
            this.xrDataData,
            this.xrLabelType});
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
      // xrDataData
      // 
      resources.ApplyResources(this.xrDataData, "xrDataData");
      this.xrDataData.CanShrink = true;
      this.xrDataData.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabSourceUsage.colFactData"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabSourceUsage.colFactID")});
      this.xrDataData.Name = "xrDataData";
      this.xrDataData.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
      this.xrDataData.StylePriority.UseBackColor = false;
      // 
      // xrLabelType
      // 
      this.xrLabelType.CanShrink = true;
      this.xrLabelType.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabSourceUsage.colFactType", "{0}:")});
      this.xrLabelType.KeepTogether = true;
      resources.ApplyResources(this.xrLabelType, "xrLabelType");
      this.xrLabelType.Name = "xrLabelType";
      this.xrLabelType.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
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
      resources.ApplyResources(this.xrDataPerson, "xrDataPerson");
      this.xrDataPerson.CanShrink = true;
      this.xrDataPerson.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabSourceUsage.colPerson"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabSourceUsage.colPersonID"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabSourceUsage.colPersonID")});
      this.xrDataPerson.Name = "xrDataPerson";
      this.xrDataPerson.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
      this.xrDataPerson.StylePriority.UseBackColor = false;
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
      this.GroupHeaderPerson.Name = "GroupHeaderPerson";
      this.GroupHeaderPerson.RepeatEveryPage = true;
      // 
      // GroupFooterPerson
      // 
      resources.ApplyResources(this.GroupFooterPerson, "GroupFooterPerson");
      this.GroupFooterPerson.Name = "GroupFooterPerson";
      // 
      // xrLineDivider
      // 
      this.xrLineDivider.BorderWidth = 3;
      resources.ApplyResources(this.xrLineDivider, "xrLineDivider");
      this.xrLineDivider.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
      this.xrLineDivider.Name = "xrLineDivider";
      // 
      // GroupHeaderSourceCitation
      // 
      this.GroupHeaderSourceCitation.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrRichTextNotes,
            this.xrLabelNotes,
            this.xrDataSourceCitation,
            this.xrLabelSourceCitation});
      this.GroupHeaderSourceCitation.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("colSourceCitation", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending),
            new DevExpress.XtraReports.UI.GroupField("colSourceCitationID", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
      resources.ApplyResources(this.GroupHeaderSourceCitation, "GroupHeaderSourceCitation");
      this.GroupHeaderSourceCitation.KeepTogether = true;
      this.GroupHeaderSourceCitation.Level = 1;
      this.GroupHeaderSourceCitation.Name = "GroupHeaderSourceCitation";
      this.GroupHeaderSourceCitation.RepeatEveryPage = true;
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
      // 
      // xrLabelNotes
      // 
      this.xrLabelNotes.CanShrink = true;
      resources.ApplyResources(this.xrLabelNotes, "xrLabelNotes");
      this.xrLabelNotes.Name = "xrLabelNotes";
      this.xrLabelNotes.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
      // 
      // xrDataSourceCitation
      // 
      resources.ApplyResources(this.xrDataSourceCitation, "xrDataSourceCitation");
      this.xrDataSourceCitation.CanShrink = true;
      this.xrDataSourceCitation.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "tabSourceUsage.colSourceCitation"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabSourceUsage.colSourceCitationID")});
      this.xrDataSourceCitation.Name = "xrDataSourceCitation";
      this.xrDataSourceCitation.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
      this.xrDataSourceCitation.SerializableRtfString = resources.GetString("xrDataSourceCitation.SerializableRtfString");
      this.xrDataSourceCitation.StylePriority.UseBackColor = false;
      // 
      // xrLabelSourceCitation
      // 
      this.xrLabelSourceCitation.CanShrink = true;
      resources.ApplyResources(this.xrLabelSourceCitation, "xrLabelSourceCitation");
      this.xrLabelSourceCitation.Name = "xrLabelSourceCitation";
      this.xrLabelSourceCitation.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
      // 
      // GroupHeaderSourceTitle
      // 
      this.GroupHeaderSourceTitle.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDataRepository,
            this.xrDataSourceTitle,
            this.xrLabelRepository,
            this.xrLabelSourceTitle});
      this.GroupHeaderSourceTitle.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("colSourceTitle", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending),
            new DevExpress.XtraReports.UI.GroupField("colSourceTitleID", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
      resources.ApplyResources(this.GroupHeaderSourceTitle, "GroupHeaderSourceTitle");
      this.GroupHeaderSourceTitle.KeepTogether = true;
      this.GroupHeaderSourceTitle.Level = 2;
      this.GroupHeaderSourceTitle.Name = "GroupHeaderSourceTitle";
      this.GroupHeaderSourceTitle.RepeatEveryPage = true;
      // 
      // xrDataRepository
      // 
      this.xrDataRepository.CanShrink = true;
      this.xrDataRepository.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabSourceUsage.colRepository")});
      resources.ApplyResources(this.xrDataRepository, "xrDataRepository");
      this.xrDataRepository.Name = "xrDataRepository";
      this.xrDataRepository.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
      // 
      // xrDataSourceTitle
      // 
      this.xrDataSourceTitle.CanShrink = true;
      this.xrDataSourceTitle.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabSourceUsage.colSourceTitle"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabSourceUsage.colSourceTitleID")});
      resources.ApplyResources(this.xrDataSourceTitle, "xrDataSourceTitle");
      this.xrDataSourceTitle.Name = "xrDataSourceTitle";
      this.xrDataSourceTitle.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
      this.xrDataSourceTitle.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrDataSourceTitle_BeforePrint);
      // 
      // xrLabelRepository
      // 
      this.xrLabelRepository.CanShrink = true;
      resources.ApplyResources(this.xrLabelRepository, "xrLabelRepository");
      this.xrLabelRepository.Name = "xrLabelRepository";
      this.xrLabelRepository.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
      this.xrLabelRepository.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelRepository_BeforePrint);
      // 
      // xrLabelSourceTitle
      // 
      this.xrLabelSourceTitle.CanShrink = true;
      resources.ApplyResources(this.xrLabelSourceTitle, "xrLabelSourceTitle");
      this.xrLabelSourceTitle.Name = "xrLabelSourceTitle";
      this.xrLabelSourceTitle.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
      // 
      // GroupFooterSourceCitation
      // 
      resources.ApplyResources(this.GroupFooterSourceCitation, "GroupFooterSourceCitation");
      this.GroupFooterSourceCitation.Level = 1;
      this.GroupFooterSourceCitation.Name = "GroupFooterSourceCitation";
      // 
      // GroupFooterSourceTitle
      // 
      this.GroupFooterSourceTitle.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLineDivider});
      resources.ApplyResources(this.GroupFooterSourceTitle, "GroupFooterSourceTitle");
      this.GroupFooterSourceTitle.Level = 2;
      this.GroupFooterSourceTitle.Name = "GroupFooterSourceTitle";
      // 
      // SourceUsageReport
      // 
      this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.GroupHeaderPerson,
            this.GroupFooterPerson,
            this.GroupHeaderSourceCitation,
            this.GroupHeaderSourceTitle,
            this.GroupFooterSourceCitation,
            this.GroupFooterSourceTitle,
            this.topMarginBand1,
            this.bottomMarginBand1});
      this.Version = "12.2";
      this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
      this.Controls.SetChildIndex(this.topMarginBand1, 0);
      this.Controls.SetChildIndex(this.GroupFooterSourceTitle, 0);
      this.Controls.SetChildIndex(this.GroupFooterSourceCitation, 0);
      this.Controls.SetChildIndex(this.GroupHeaderSourceTitle, 0);
      this.Controls.SetChildIndex(this.GroupHeaderSourceCitation, 0);
      this.Controls.SetChildIndex(this.GroupFooterPerson, 0);
      this.Controls.SetChildIndex(this.GroupHeaderPerson, 0);
      this.Controls.SetChildIndex(this.PageFooter, 0);
      this.Controls.SetChildIndex(this.ReportFooter, 0);
      this.Controls.SetChildIndex(this.Detail, 0);
      this.Controls.SetChildIndex(this.PageHeader, 0);
      ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.xrRichTextNotes)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.xrDataSourceCitation)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

    }
  }
}
