namespace FTM.UI.PublishModule.Reports {
  using System;
  using System.Collections.Generic;
  using System.Drawing.Printing;

  using FTM.Charting.Shared.Models;
  using FTM.Shared.Interfaces;
  using FTM.UI.PublishModule.Models.Books;
  using FTM.UI.PublishModule.Utilities;

  using DevExpress.Utils;
  using DevExpress.XtraPrinting;
  using DevExpress.XtraReports.UI;

  /// <summary>
  /// Table of contents report
  /// </summary>
  public class TableOfContentsReport : BaseBookIndexReport
  {
    #region Fields 

    private bool useRomanNumerals;
    private System.ComponentModel.IContainer components;

    #endregion Fields 

    #region Constructors 

    /// <summary>
    /// Initializes a new instance of the <see cref="TableOfContentsReport" /> class.
    /// </summary>
    public TableOfContentsReport()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TableOfContentsReport" /> class.
    /// </summary>
    /// <param name="bookItemProps">The book item props.</param>
    /// <param name="bookProps">The book props.</param>
    /// <param name="chapterName">Name of the chapter.</param>
    /// <param name="chapterNo">The chapter no.</param>
    public TableOfContentsReport(
      BookItemProperties bookItemProps,
      BookProperties    bookProps,
      string            chapterName,
      int               chapterNo) : base(bookItemProps, bookProps, chapterName, chapterNo) 
    {
      // The base constructor runs first with the book and chapter settings, then the designer
      // controls of this report are built.
      InitializeComponent ();
    }

    #endregion Constructors 

    #region Methods 

    // Protected Methods 

    /// <summary>
    /// Creates the data set.
    /// </summary>
    protected override void CreateDataSet ()
    {
    }

    /// <summary>
    /// Setups the report specific sections.
    /// </summary>
    protected override void SetupReportSpecificSections ()
    {
      // Reused for both lookups; each TryGetValue overwrites it, so a missing second entry sets it
      // back to null rather than keeping the title options.
      TextOptions textOptions;

      // get the text options for the report title
      fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Title, out textOptions);
      // TryGetValue leaves textOptions null when no title entry exists; the title then keeps the
      // font and layout from the resource file.
      if (textOptions != null)
        ReportUtils.SetControlOptions(xrLabelReportTitle, textOptions, false);

      // Get text options for the name and page labels
      fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out textOptions);

      // The same options go to both name and page labels so the item name and its page number
      // share one font; when no entry exists both keep their designer settings.
      if (textOptions != null)
      {
        ReportUtils.SetControlOptions(xrLabelName, textOptions, false);
        ReportUtils.SetControlOptions(xrLabelPage, textOptions, false);
      }
    }

    // Public Properties 

    /// <summary>
    /// Gets or sets a value indicating whether [use roman numerals].
    /// </summary>
    /// <value>
    /// <c>true</c> if [use roman numerals]; otherwise, <c>false</c>.
    /// </value>
    public bool UseRomanNumerals
    {
      // Stored only here; no code shown reads it to change how page numbers print.
      get { return useRomanNumerals; }
      set { useRomanNumerals = value; }
    }

    // Private Methods 

    /// <summary>
    /// Handles the AfterPrint event of the xrLabelName control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void xrLabelName_AfterPrint(object sender, EventArgs e)
    {
      // The name label's AfterPrint stores it as the left edge for the dotted leader; it must run
      // before xrLineDots' BeforePrint in the same row so SizeDotsToFit sees this row's label
      // rather than the previous one.
      leftHandLabel = sender as XRLabel;
    }

    /// <summary>
    /// Handles the AfterPrint event of the xrLabelPage control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void xrLabelPage_AfterPrint(object sender, EventArgs e)
    {
      // Stores the page label as the right edge the dotted leader stretches to; a null sender
      // leaves rightHandLabel null.
      rightHandLabel = sender as XRLabel;
    }

    /// <summary>
    /// Handles the BeforePrint event of the xrLineDots control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Drawing.Printing.PrintEventArgs"/> instance containing the event data.</param>
    private void xrLineDots_BeforePrint(object sender, PrintEventArgs e)
    {
      // The leader is sized per row from the two labels captured in AfterPrint, so it fills only
      // the gap between name and page number.
      SizeDotsToFit(sender);
    }

    /// <summary>
    /// Handles the BeforePrint event of the xrLabelName control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Drawing.Printing.PrintEventArgs"/> instance containing the event data.</param>
    private void xrLabelName_BeforePrint(object sender, PrintEventArgs e)
    {
      // Each row's name label is resized to its own text before printing, so the leader start
      // follows the actual text width rather than the designer width.
      SizeToFitText(sender, e);
    }

    /// <summary>
    /// Handles the BeforePrint event of the xrLabelPage control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Drawing.Printing.PrintEventArgs"/> instance containing the event data.</param>
    private void xrLabelPage_BeforePrint(object sender, PrintEventArgs e)
    {
      SizeToFitText(sender, e);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // components holds only designer-created items such as bindingSource; it is null when
      // InitializeComponent has not run.
      if (disposing && (components != null))
        components.Dispose();

      // The base report disposes its own bands and controls, so it is called even when disposing
      // is false.
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent ()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableOfContentsReport));
      this.xrLineDots = new DevExpress.XtraReports.UI.XRLine();
      this.xrLabelPage = new DevExpress.XtraReports.UI.XRLabel();
      this.xrLabelName = new DevExpress.XtraReports.UI.XRLabel();
      this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      // 
      // PageHeader
      // 
      this.PageHeader.Height = 60;
      this.PageHeader.StylePriority.UseBackColor = false;
      // 
      // Detail
      // 
      this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLineDots,
            this.xrLabelPage,
            this.xrLabelName});
      this.Detail.Height = 20;
      // Keeps a row's name, leader and page number on one page so an entry is never split across a
      // page break.
      this.Detail.KeepTogether = true;
      // 
      // PageFooter
      // 
      this.PageFooter.Height = 32;
      // 
      // xrLabelReportTitle
      // 
      this.xrLabelReportTitle.StylePriority.UseBackColor = false;
      this.xrLabelReportTitle.StylePriority.UseTextAlignment = false;
      resources.ApplyResources(this.xrLabelReportTitle, "xrLabelReportTitle");
      // 
      // xrLineFooter
      // 
      resources.ApplyResources(this.xrLineFooter, "xrLineFooter");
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
      // xrLineDots
      // 
      this.xrLineDots.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
      // A dotted line of width 2 draws the leader between name and page number.
      this.xrLineDots.LineWidth = 2;
      resources.ApplyResources(this.xrLineDots, "xrLineDots");
      this.xrLineDots.Name = "xrLineDots";
			this.xrLineDots.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLineDots_BeforePrint);
      // 
      // xrLabelPage
      // 
      resources.ApplyResources(this.xrLabelPage, "xrLabelPage");
      // CanShrink lets an empty page number collapse instead of reserving its full designer width.
      this.xrLabelPage.CanShrink = true;
      // Binds to TableOfContentsItem.PageNumber; the bound text is what the page label is sized
      // to.
      this.xrLabelPage.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "PageNumber", "")});
      this.xrLabelPage.Name = "xrLabelPage";
      this.xrLabelPage.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
      this.xrLabelPage.StylePriority.UseBackColor = false;
      this.xrLabelPage.StylePriority.UseTextAlignment = false;
      this.xrLabelPage.AfterPrint += new System.EventHandler(this.xrLabelPage_AfterPrint);
      this.xrLabelPage.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelPage_BeforePrint);
      // 
      // xrLabelName
      // 
      resources.ApplyResources(this.xrLabelName, "xrLabelName");
      // CanShrink lets a short or empty item name shrink, which SizeToFitText relies on to measure
      // the text.
      this.xrLabelName.CanShrink = true;
      // Binds to TableOfContentsItem.ItemName, the text shown on the left of each entry.
      this.xrLabelName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "ItemName", "")});
      this.xrLabelName.Name = "xrLabelName";
      this.xrLabelName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
      this.xrLabelName.StylePriority.UseBackColor = false;
      // Turning off the style's font priority lets the font set in SetupReportSpecificSections
      // take effect for this label.
      this.xrLabelName.StylePriority.UseFont = false;
      this.xrLabelName.StylePriority.UseTextAlignment = false;
      this.xrLabelName.AfterPrint += new System.EventHandler(this.xrLabelName_AfterPrint);
      this.xrLabelName.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelName_BeforePrint);
      // 
      // bindingSource
      // 
      this.bindingSource.DataSource = typeof(FTM.UI.PublishModule.Models.Books.TableOfContentsItem);
      // 
      // TableOfContentsReport
      // 
      this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter});
      this.DataSource = this.bindingSource;
      this.Version = "8.2";
      ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

    }
    private DevExpress.XtraReports.UI.XRLabel xrLabelPage;
    private DevExpress.XtraReports.UI.XRLabel xrLabelName;
		private System.Windows.Forms.BindingSource bindingSource;
		private DevExpress.XtraReports.UI.XRLine xrLineDots;

    #endregion Component Designer generated code
    #endregion Methods 
  }
}
