/*
 * Builds the shared DevExpress report layout that derived reports extend: a page header with the
 * title, a page footer with page number and print date or time, a preparer-info subreport in the
 * report footer, and optional book-mode header and footer text. A caller configures it through
 * InitializeFromOptions or the properties, optionally calls SetupForBookMode, sets ReportXml, then
 * awaits GenerateReport. GenerateReport runs SetupReport (title, footer, preparer, then the
 * derived SetupReportSpecificSections), loads the XML into the DataSet and builds the document.
 * Print-time handlers fill in page numbers and book text on each page. OnBeforePrint and
 * PageHeader_BeforePrint share a counter and a flag that decide whether the title repeats on later
 * pages. Derived reports can register preview controls as clickable: a click highlights one and a
 * double click opens the person whose ID is the brick's value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Controls;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Reports
{
    /// <summary>
    /// The base report from which all other reports should inherit.
    ///
    /// It provides the basic structure for reports, and most also have it's own Header and Footer, but may be
    /// overridden by child reports if needed.
    ///
    /// Child reports must implement the SetupReportSpecificSections method
    /// </summary>
    public partial class BaseReport : DevExpress.XtraReports.UI.XtraReport
    {
        #region fields

        /// <summary>
        /// Default name; the ReportName property reads and replaces it.
        /// </summary>
        protected string reportName = "BaseReport";
        // If printInProgress across the whole report, useful to know if
        //  report is actually being printed or being used for instant preview
        bool printInProgress = false;
        // Used to track how many times the header has been printed so
        // that the Title can be conditionally toggled.
        int pageHeaderPrintCount = 0;

        /// <summary>
        /// showFooter through footerIncludePageNumber are write-only settings read by
        /// SetupReportFooterSection outside book mode, where they decide footer visibility, which
        /// footer labels show and the date or time pattern used.
        /// </summary>
        bool showFooter = false;
        bool showReportTitleOnEveryPage = false;
        bool footerIncludePrintDate;
        bool footerIncludePrintTime;
        bool footerIncludePageNumber;
        /// <summary>
        /// Combined with the book's roman-numeral option, this forms the last flag passed to the
        /// book header and footer formatter.
        /// </summary>
        protected bool isPreliminaryPage;
        /// <summary>
        /// chapterNo and chapterName are stored by SetupForBookMode and go into every book header
        /// and footer string.
        /// </summary>
        private int chapterNo;
        protected BookProperties bookProps;
        private BookItemProperties bookItemProps;
        private string chapterName;
        /// <summary>
        /// Added to the zero-based page index before book headers and footers are formatted, so a
        /// report placed after earlier pages continues their numbering; offset 12 with page index 0
        /// formats 12.
        /// </summary>
        protected int pagenumberOffset;
        protected IDataService dbManager;
        protected string title;
        protected ItemsToIncludeOptions itemsToIncludeOptions;
        protected FontOptions fontOptions;
        protected DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        protected DevExpress.XtraReports.UI.DetailBand Detail;
        protected DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
        protected DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        protected DevExpress.XtraReports.UI.XRLabel xrLabelReportTitle;
        protected DevExpress.XtraReports.UI.XRLine xrLineFooter;
        protected DevExpress.XtraReports.UI.XRLabel xrAdditionalFooterInfo;
        /// <summary>
        /// Filled from reportXml by CreateDataSet and set as the report's DataSource in
        /// InitializeComponent, so bands bind to its tables.
        /// </summary>
        protected DataSet dataSet;
        protected bool showPreparerInfo;
        /// <summary>
        /// Printable width, PageWidth minus the left and right margins, computed in SetupReport and
        /// reused to size the title, the footer labels and the preparer subreport.
        /// </summary>
        protected int width;
        protected SubmitterInfo submitterInfo;
        /// <summary>
        /// XML text parsed by CreateDataSet, set through ReportXml or ReportDataSource.
        /// </summary>
        protected string reportXml;
        protected WorkItem workItem;
        protected DevExpress.XtraReports.UI.XRLabel xrLabelBookFooter;
        protected DevExpress.XtraReports.UI.XRLabel xrLabelBookHeader;
        /// <summary>
        /// Brick currently highlighted in preview; IndicateClickableReportItemWithColor swaps its
        /// back color and Dispose disposes it.
        /// </summary>
        private VisualBrick lastClickedBrick;
        /// <summary>
        /// Set after the first header with a visible book header, so PageHeader_BeforePrint shifts
        /// the other header controls down only once; nothing resets it.
        /// </summary>
        private bool headerControlsRelocated = false;
        /// <summary>
        /// Set by SetupForBookMode; SetupReportFooterSection then leaves footer layout to the book
        /// settings, and GenerateReport keeps the bookmark tree.
        /// </summary>
        protected bool inBookMode = false;
        protected bool disposed;
        protected DevExpress.XtraReports.UI.XRSubreport xrSubreportPreparerInfo;
        /// <summary>
        /// Created on first registration; Dispose uses it to unhook the preview handlers.
        /// </summary>
        private List<XRControl> registeredClickables;
        protected XRLabel xrLabelPageNumber;
        protected XRLabel xrLabelDateTime;
        protected TopMarginBand topMarginBand1;
        protected BottomMarginBand bottomMarginBand1;
        private PreparerInfoReport preparerInfo;
        /// <summary>
        /// When true, GenerateReport calls CreateDocument(true) instead of the parameterless
        /// overload.
        /// </summary>
        protected bool buildForInstantPreview = false;
        #endregion

        #region constructors/initializers

        public BaseReport()
        {
            // InitializeComponent must run first because it creates the subreport control that is
            // given its source below.
            InitializeComponent();

            // Bail if we're in the designer
            if (DesignMode) return;

            // Outside the designer, defaults are created so options and submitter info are
            // non-null even if the caller never sets them; in the designer they stay null and
            // SetupReport supplies the option defaults.
            showPreparerInfo = false;
            fontOptions = new FontOptions();
            submitterInfo = new SubmitterInfo();

            // The preparer-info report belongs to this instance and is disposed in Dispose after
            // being detached from the subreport.
            preparerInfo = new PreparerInfoReport();
            xrSubreportPreparerInfo.ReportSource = preparerInfo;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Unhooks the handlers attached in InitializeComponent and the clickable handlers, then
        /// disposes owned objects; any exception is swallowed, and disposed is set only after base
        /// disposal returns, which GenerateReport checks before doing any work.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    PageHeader.BeforePrint -= PageHeader_BeforePrint;
                    xrLabelBookHeader.PrintOnPage -= xrLabelBookHeader_PrintOnPage;
                    xrLabelReportTitle.BeforePrint -= xrLabelReportTitle_BeforePrint;
                    xrLabelBookFooter.PrintOnPage -= xrLabelBookFooter_PrintOnPage;

                    // Clickables are registered lazily, so the list is null when none were
                    // registered.
                    if (registeredClickables != null)
                    {
                        UnregisterClickableReportItems();
                        registeredClickables.Clear();
                    }
                    if (fontOptions != null)
                    {
                        fontOptions.Dispose();
                    }
                    if (lastClickedBrick != null)
                    {
                        lastClickedBrick.Dispose();
                    }
                    if (preparerInfo != null)
                    {
                        preparerInfo.Dispose();
                        preparerInfo = null;
                    }
                    if (xrSubreportPreparerInfo != null)
                    {
                        // The source is cleared before the subreport is disposed since the
                        // preparer report it pointed to was disposed just above.
                        xrSubreportPreparerInfo.ReportSource = null;
                        xrSubreportPreparerInfo.Dispose();
                    }
                    this.DataSource = null;
                }
                base.Dispose(disposing);
                disposed = true;
            }
            catch { }

        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Besides being readable, this feeds the roman-numeral flag of the book header and footer
        /// formatter.
        /// </summary>
        public bool IsPreliminaryPage
        {
            get { return isPreliminaryPage; }
            set { isPreliminaryPage = value; }
        }

        public bool ShowFooter
        {
            set { showFooter = value; }
        }

        public bool ShowReportTitleOnEveryPage
        {
            set { showReportTitleOnEveryPage = value; }
        }

        public bool FooterIncludePrintDate
        {
            set { footerIncludePrintDate = value; }
        }

        public bool FooterIncludePrintTime
        {
            set { footerIncludePrintTime = value; }
        }

        public bool FooterIncludePageNumber
        {
            set { footerIncludePageNumber = value; }
        }

        /// <summary>
        /// Switches the report to book layout: the standard page-number and date labels are hidden,
        /// the book labels take the book fonts and full printable width, and the stored book and
        /// chapter values are read later by the PrintOnPage handlers. Call it before GenerateReport
        /// so SetupReportFooterSection sees inBookMode and skips its non-book layout.
        /// </summary>
        public virtual void SetupForBookMode(BookProperties bookProperties, BookItemProperties itemProperties, string chapterTitle, int chapterNumber)
        {
            PageFooter.Visible = true;
            xrLabelDateTime.Visible = false;
            xrLabelPageNumber.Visible = false;

            // With no header or footer format (None) the book header and footer labels stay hidden.
            // The normal date/time and page-number labels are also hidden in book mode.
            xrLabelBookFooter.Visible = itemProperties.IncludeFooter && bookProperties.FooterFormat != BookHeaderFooterFormat.None;
            xrLabelBookFooter.Font = bookProperties.FooterFont;

            xrLabelBookHeader.Visible = itemProperties.IncludeHeader && bookProperties.HeaderFormat != BookHeaderFooterFormat.None;
            xrLabelBookHeader.Font = bookProperties.HeaderFont;

            SizeHeaderFooterToPageWidth(xrLabelBookHeader);
            SizeHeaderFooterToPageWidth(xrLabelBookFooter);

            // The footer band takes the book footer label's height whether or not that label is
            // visible.
            PageFooter.Height = xrLabelBookFooter.Height;

            chapterName = chapterTitle;
            chapterNo = chapterNumber;

            bookProps = bookProperties;
            bookItemProps = itemProperties;

            inBookMode = true;
        }

        public int PageNumberOffset
        {
            get { return pagenumberOffset; }
            set { pagenumberOffset = value; }
        }
        public string ReportName
        {
            get { return reportName; }
            set { reportName = value; }
        }

        public IDataService DataManager
        {
            get { return dbManager; }
            set { dbManager = value; }
        }
        /// <summary>
        /// Setting Title also renames the report through ReportUtils.ReportNameFromTitle;
        /// InitializeFromOptions assigns the field directly and leaves Name unchanged.
        /// </summary>
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                Name = ReportUtils.ReportNameFromTitle(value);
            }
        }

        public ItemsToIncludeOptions ItemsToIncludeOptions
        {
            get { return itemsToIncludeOptions; }
            set { itemsToIncludeOptions = value; }
        }

        public FontOptions FontOptions
        {
            get { return fontOptions; }
            set { fontOptions = value; }
        }

        public bool ShowPreparerInfo
        {
            get { return showPreparerInfo; }
            set { showPreparerInfo = value; }
        }

        public SubmitterInfo SubmitterInfo
        {
            set { submitterInfo = value; }
        }

        public WorkItem WorkItem
        {
            get { return workItem; }
            set { workItem = value; }
        }

        public string ReportXml
        {
            get { return reportXml; }
            set { reportXml = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a task that completes with true once the PrintingSystem reports its first
        /// painted page, or with false at once if the report is disposed or any step throws. The
        /// handler removes itself on its first call so later pages don't call SetResult again,
        /// which a TaskCompletionSource rejects once completed. If no page is ever painted, the
        /// task stays pending.
        /// </summary>
        public virtual Task GenerateReport()
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();

            PagePaintEventHandler afterPagePaint = null;
            afterPagePaint = (sender, e) =>
            {
                // Unhook from the event
                PrintingSystem.AfterPagePaint -= afterPagePaint;
                taskCompletionSource.SetResult(true);
            };

            try
            {

                // Bail if we've been disposed
                if (disposed) { taskCompletionSource.SetResult(false); return taskCompletionSource.Task; }

                // Do generic report setup
                SetupReport();

                // Get the data and respond to it...
                CreateDataSet();

                // The task completes once the first page has been painted
                PrintingSystem.AfterPagePaint += afterPagePaint;


                // Reports aren't allowed to have duplicate bookmarks, so turn off suppression  of duplicates
                // for Maps because it has to create multiple maps for contours.  They have to have bookmarks, because
                // that's how Books finds the PageIndex for the Map Report.
                BookmarkDuplicateSuppress = false;

                // create document for instant preview (true flag)
                if (buildForInstantPreview)
                {
                    // The true argument builds pages in the background for instant preview;
                    // otherwise the document is built before CreateDocument returns.
                    CreateDocument(true);
                }
                else
                {
                    CreateDocument();
                }

                // DevExpress will save the bookmarknodes in a collection even when not printing a book.  On certain systems this
                // was consuming a ton (~2GB) of memory, so we're resetting the bookmark collection because we only need the bookmarks
                // for the TOC of a book.
                if (!inBookMode)
                {
                    PrintingSystem.Document.BookmarkNodes.Clear();
                }
            }

            catch (Exception)
            {
                // Unhook from the event
                PrintingSystem.AfterPagePaint -= afterPagePaint;
                // The handler is removed before the failure result is set, so a later paint cannot
                // try to complete the task a second time.
                taskCompletionSource.SetResult(false);
            }
            finally
            {
                // Runs after success and failure alike, forcing a full collection once the
                // document is built.
                GC.Collect();
            }
            return  taskCompletionSource.Task;
        }

        #endregion

        #region Internal Methods
        

        /// <summary>
        /// Order matters: width is needed by the title, footer and preparer steps, and the derived
        /// SetupReportSpecificSections runs last so it finds the shared sections already sized. For
        /// example, PageWidth 850 with margins of 100 on each side gives width 650.
        /// </summary>
        protected void SetupReport()
        {
            // We won't have options if we're in the designer...
            if (itemsToIncludeOptions == null)
            {
                itemsToIncludeOptions = new ItemsToIncludeOptions();
            }
            if (fontOptions == null)
            {
                fontOptions = new FontOptions();
            }

            // determine the width of the report area
            width = PageWidth - Margins.Left - Margins.Right;

            SetupReportTitle();
            SetupReportFooterSection();
            SetupReportPreparerSection();
            SetupReportSpecificSections();
        }

        /// <summary>
        /// This implementation throws, so each derived report has to override it; SetupReport calls
        /// it on every GenerateReport.
        /// </summary>
        protected virtual void SetupReportSpecificSections()
        {
            throw new NotImplementedException("Inheritors must implement SetupReportSpecificSections()!");
        }

        /// <summary>
        /// Applies the Report_Title text options when FontOptions holds them, then fills and widens
        /// the label; a missing entry leaves the label's resource styling in place.
        /// </summary>
        protected void SetupReportTitle()
        {
            TextOptions options;
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Title, out options);
            if (options != null)
            {
                ReportUtils.SetControlOptions(xrLabelReportTitle, options, false);
            }
            xrLabelReportTitle.Text = title;
            xrLabelReportTitle.Width = width;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Gets or sets a data source for the report.
        /// </summary>
        /// <remarks>You can assign an XML string as the data source</remarks>
        public virtual object ReportDataSource
        {
            // Any value that is not a string stores null in reportXml.
            set { reportXml = value as string; }
        }

        /// <summary>
        /// Clears the rows and reloads them from reportXml; a null reportXml makes the StringReader
        /// constructor throw ArgumentNullException, which GenerateReport catches and reports as
        /// false.
        /// </summary>
        protected virtual void CreateDataSet()
        {
            dataSet.Clear();
            using (StringReader reader = new StringReader(reportXml))
            {
                dataSet.ReadXml(reader);
            }
        }

        /// <summary>
        /// Builds the bands and labels, loads their sizes and positions from resources, hooks the
        /// BeforePrint and PrintOnPage handlers, and binds the report to dataSet.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseReport));
            this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.xrLabelBookHeader = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelReportTitle = new DevExpress.XtraReports.UI.XRLabel();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.ReportFooter = new DevExpress.XtraReports.UI.ReportFooterBand();
            this.xrSubreportPreparerInfo = new DevExpress.XtraReports.UI.XRSubreport();
            this.PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            this.xrLabelBookFooter = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLineFooter = new DevExpress.XtraReports.UI.XRLine();
            this.xrAdditionalFooterInfo = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPageNumber = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelDateTime = new DevExpress.XtraReports.UI.XRLabel();
            this.dataSet = new System.Data.DataSet();
            this.topMarginBand1 = new DevExpress.XtraReports.UI.TopMarginBand();
            this.bottomMarginBand1 = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelBookHeader,
            this.xrLabelReportTitle});
            resources.ApplyResources(this.PageHeader, "PageHeader");
            this.PageHeader.Name = "PageHeader";
            this.PageHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.PageHeader_BeforePrint);
            // 
            // xrLabelBookHeader
            // 
            this.xrLabelBookHeader.CanShrink = true;
            resources.ApplyResources(this.xrLabelBookHeader, "xrLabelBookHeader");
            this.xrLabelBookHeader.Name = "xrLabelBookHeader";
            this.xrLabelBookHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelBookHeader.StylePriority.UseTextAlignment = false;
            this.xrLabelBookHeader.PrintOnPage += new DevExpress.XtraReports.UI.PrintOnPageEventHandler(this.xrLabelBookHeader_PrintOnPage);
            // 
            // xrLabelReportTitle
            // 
            this.xrLabelReportTitle.CanShrink = true;
            resources.ApplyResources(this.xrLabelReportTitle, "xrLabelReportTitle");
            this.xrLabelReportTitle.Multiline = true;
            this.xrLabelReportTitle.Name = "xrLabelReportTitle";
            this.xrLabelReportTitle.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelReportTitle.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabelReportTitle_BeforePrint);
            // 
            // Detail
            // 
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.Detail.StylePriority.UseBackColor = false;
            resources.ApplyResources(this.Detail, "Detail");
            // 
            // ReportFooter
            // 
            this.ReportFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrSubreportPreparerInfo});
            resources.ApplyResources(this.ReportFooter, "ReportFooter");
            this.ReportFooter.KeepTogether = true;
            this.ReportFooter.Name = "ReportFooter";
            this.ReportFooter.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.ReportFooter.PrintAtBottom = true;
            // 
            // xrSubreportPreparerInfo
            // 
            resources.ApplyResources(this.xrSubreportPreparerInfo, "xrSubreportPreparerInfo");
            this.xrSubreportPreparerInfo.Name = "xrSubreportPreparerInfo";
            // 
            // PageFooter
            // 
            this.PageFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelBookFooter,
            this.xrAdditionalFooterInfo,
            this.xrLineFooter,
            this.xrLabelPageNumber,
            this.xrLabelDateTime});
            resources.ApplyResources(this.PageFooter, "PageFooter");
            this.PageFooter.Name = "PageFooter";
            this.PageFooter.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.PageFooter.StylePriority.UseBackColor = false;
            // 
            // xrLabelBookFooter
            // 
            resources.ApplyResources(this.xrLabelBookFooter, "xrLabelBookFooter");
            this.xrLabelBookFooter.Name = "xrLabelBookFooter";
            this.xrLabelBookFooter.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelBookFooter.StylePriority.UseBackColor = false;
            this.xrLabelBookFooter.StylePriority.UseFont = false;
            this.xrLabelBookFooter.StylePriority.UseTextAlignment = false;
            this.xrLabelBookFooter.PrintOnPage += new DevExpress.XtraReports.UI.PrintOnPageEventHandler(this.xrLabelBookFooter_PrintOnPage);
            // 
            // xrLineFooter
            // 
            this.xrLineFooter.BorderWidth = 1F;
            resources.ApplyResources(this.xrLineFooter, "xrLineFooter");
            this.xrLineFooter.Name = "xrLineFooter";
            this.xrLineFooter.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            // 
            // xrLabelPageNumber
            // 
            resources.ApplyResources(this.xrLabelPageNumber, "xrLabelPageNumber");
            this.xrLabelPageNumber.Name = "xrLabelPageNumber";
            this.xrLabelPageNumber.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelPageNumber.StylePriority.UseBackColor = false;
            this.xrLabelPageNumber.StylePriority.UseFont = false;
            this.xrLabelPageNumber.StylePriority.UseTextAlignment = false;
            this.xrLabelPageNumber.PrintOnPage += new DevExpress.XtraReports.UI.PrintOnPageEventHandler(this.xrLabelPageNumber_PrintOnPage);
            // 
            // xrLabelDateTime
            // 
            resources.ApplyResources(this.xrLabelDateTime, "xrLabelDateTime");
            this.xrLabelDateTime.Name = "xrLabelDateTime";
            this.xrLabelDateTime.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelDateTime.StylePriority.UseFont = false;
            this.xrLabelDateTime.StylePriority.UseTextAlignment = false;
            // 
            // dataSet
            // 
            this.dataSet.DataSetName = "dataSet";
            // 
            // topMarginBand1
            // 
            resources.ApplyResources(this.topMarginBand1, "topMarginBand1");
            this.topMarginBand1.Name = "topMarginBand1";
            // 
            // bottomMarginBand1
            // 
            resources.ApplyResources(this.bottomMarginBand1, "bottomMarginBand1");
            this.bottomMarginBand1.Name = "bottomMarginBand1";
            // 
            // BaseReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.topMarginBand1,
            this.bottomMarginBand1});
            resources.ApplyResources(this, "$this");
            this.DataSource = this.dataSet;
            this.Version = "10.1";
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        /// <summary>
        /// Hands the font options, the preparer flag, the width and the submitter info to the
        /// preparer subreport, then sets the report footer band height to 0.
        /// </summary>
        private void SetupReportPreparerSection()
        {
            // set report pre-formatted track info style
            if (preparerInfo != null)
            {
                preparerInfo.SetupReportSpecificSettings(fontOptions, showPreparerInfo, width, submitterInfo);
            }
            // The Bands dictionary provides access to report bands
            Bands["ReportFooter"].Height = 0;
        }

        /// <summary>
        /// The page-number label gets 24 percent of the width and is centered, and the date label
        /// gets 40 percent and sits at the right, using integer math: width 650 gives a 156-wide
        /// page number at left 247 and a 260-wide date at left 390. Outside book mode the labels
        /// are then stacked under the line and the extra-info label, shown or hidden by the footer
        /// flags, and realigned by the footer text alignment.
        /// </summary>
        private void SetupReportFooterSection()
        {
            // set report footer/page number font style
            TextOptions options;
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Footer, out options);
            if (options != null)
            {
                ReportUtils.SetControlOptions(xrLabelPageNumber, options, false);
                ReportUtils.SetControlOptions(xrLabelDateTime, options, false);
            }
            xrLabelPageNumber.Width = width * 24 / 100;
            xrLabelDateTime.Width = width * 40 / 100;

            xrLabelPageNumber.Left = (width - xrLabelPageNumber.Width) / 2;
            xrLabelDateTime.Left = width - xrLabelDateTime.Width;

            xrLineFooter.Width = width;

            // If we're in book mode, the book dialog option will determine these properties
            // Otherwise we'll rely on the options passed in...
            if (!inBookMode)
            {
                xrAdditionalFooterInfo.Width = width;
                xrAdditionalFooterInfo.Top = xrLineFooter.Height;

                // position and size print info in first footer line (page number, print date/time)
                if (xrLabelPageNumber != null)
                {
                    // Page number and date share one row directly below the additional-info label,
                    // which itself sits below the footer line.
                    xrLabelPageNumber.Top = xrAdditionalFooterInfo.Bottom;
                }
                if (xrLabelDateTime != null)
                {
                    xrLabelDateTime.Top = xrAdditionalFooterInfo.Bottom;
                }
                PageFooter.Visible = showFooter;
                xrLabelPageNumber.Visible = footerIncludePageNumber;
                // With neither date nor time selected the label is hidden, and none of the
                // branches below set its text.
                xrLabelDateTime.Visible = footerIncludePrintTime || footerIncludePrintDate;
                if (footerIncludePrintTime && footerIncludePrintDate)
                {
                    if (DateTimeFormatInfo.CurrentInfo != null)
                    {
                        // The date and time are taken now, during setup, rather than as each page
                        // prints; the current culture's pattern is used, or the UI culture's
                        // pattern when CurrentInfo is null.
                        xrLabelDateTime.Text = DateTime.Now.ToString(DateTimeFormatInfo.CurrentInfo.FullDateTimePattern);
                    }
                    else
                    {
                        xrLabelDateTime.Text = DateTime.Now.ToString(Thread.CurrentThread.CurrentUICulture.DateTimeFormat.FullDateTimePattern);
                    }
                }
                else if (footerIncludePrintDate && !footerIncludePrintTime)
                {
                    if (DateTimeFormatInfo.CurrentInfo != null)
                    {
                        xrLabelDateTime.Text = DateTime.Now.ToString(DateTimeFormatInfo.CurrentInfo.LongDatePattern);
                    }
                    else
                    {
                        xrLabelDateTime.Text = DateTime.Now.ToString(Thread.CurrentThread.CurrentUICulture.DateTimeFormat.LongDatePattern);
                    }
                }
                else if (footerIncludePrintTime && !footerIncludePrintDate)
                {
                    if (DateTimeFormatInfo.CurrentInfo != null)
                    {
                        xrLabelDateTime.Text = DateTime.Now.ToString(DateTimeFormatInfo.CurrentInfo.LongTimePattern);
                    }
                    else
                    {
                        xrLabelDateTime.Text = DateTime.Now.ToString(Thread.CurrentThread.CurrentUICulture.DateTimeFormat.LongTimePattern);
                    }
                }

                // Alignment changes apply only when Report_Footer options exist, and any exception
                // while applying them is swallowed.
                if (options != null)
                {
                    // position and size print info in first footer line (page number, print date/time)
                    try
                    {
                        switch (options.TextAlignment)
                        {
                            case FTM.Charting.Shared.Models.TextAlignment.Left:
                                // A lone visible label spans the full width and carries the chosen
                                // alignment.
                                if (xrLabelPageNumber.Visible && !xrLabelDateTime.Visible)
                                {
                                    xrLabelPageNumber.Left = 0;
                                    xrLabelPageNumber.Width = width;
                                    xrLabelPageNumber.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft; ;
                                }
                                else if (!xrLabelPageNumber.Visible && xrLabelDateTime.Visible)
                                {
                                    xrLabelDateTime.Left = 0;
                                    xrLabelDateTime.Width = width;
                                    xrLabelDateTime.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
                                }
                                else if (xrLabelPageNumber.Visible && xrLabelDateTime.Visible)
                                {
                                    // With both labels visible the page number stays in its 24
                                    // percent slot at the left and the date fills the rest: width
                                    // 650 gives the date left 156 and width 494.
                                    xrLabelPageNumber.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
                                    xrLabelPageNumber.Left = 0;
                                    xrLabelDateTime.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
                                    xrLabelDateTime.Left = xrLabelPageNumber.Width;
                                    xrLabelDateTime.Width = width - xrLabelDateTime.Left;
                                }
                                break;
                            case FTM.Charting.Shared.Models.TextAlignment.Center:
                                if (xrLabelPageNumber.Visible && !xrLabelDateTime.Visible)
                                {
                                    xrLabelPageNumber.Left = 0;
                                    xrLabelPageNumber.Width = width;
                                    xrLabelPageNumber.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                                }
                                else if (!xrLabelPageNumber.Visible && xrLabelDateTime.Visible)
                                {
                                    xrLabelDateTime.Left = 0;
                                    xrLabelDateTime.Width = width;
                                    xrLabelDateTime.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                                }
                                else if (xrLabelPageNumber.Visible && xrLabelDateTime.Visible)
                                {
                                    xrLabelPageNumber.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                                    xrLabelDateTime.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
                                    xrLabelDateTime.Left = xrLabelPageNumber.Left = xrLabelPageNumber.Width;
                                    xrLabelDateTime.Width = width - xrLabelDateTime.Left;
                                }
                                break;
                            case FTM.Charting.Shared.Models.TextAlignment.Right:
                                if (xrLabelPageNumber.Visible && !xrLabelDateTime.Visible)
                                {
                                    xrLabelPageNumber.Left = 0;
                                    xrLabelPageNumber.Width = width;
                                    xrLabelPageNumber.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
                                }
                                else if (!xrLabelPageNumber.Visible && xrLabelDateTime.Visible)
                                {
                                    xrLabelDateTime.Left = 0;
                                    xrLabelDateTime.Width = width;
                                    xrLabelDateTime.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
                                }
                                else if (xrLabelPageNumber.Visible && xrLabelDateTime.Visible)
                                {
                                    // With both labels visible only the text alignments change;
                                    // the positions from the 24 and 40 percent layout above are
                                    // kept.
                                    xrLabelPageNumber.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                                    xrLabelDateTime.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
                                }
                                break;
                        }
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Opens the person shown in the double-clicked report item for editing
        /// </summary>
        /// <param name="sender">The report item double clicked on</param>
        /// <param name="e">click args</param>
        protected virtual void EditPersonOnDoubleClick(object sender, DevExpress.XtraReports.UI.PreviewMouseEventArgs e)
        {
            // First we'll switch the Cursor to a waitCursor to notify the user we are working on it.
            Cursor.Current = Cursors.WaitCursor;

            // The brick's value is converted to a string and cast to PersonID; a failed conversion
            // or lookup is swallowed, and the cursor is set back to default afterwards.
            try
            {
                // First restore the label colors if we need to
                if (e.Brick.BackColor == Color.DarkGray)
                {
                    // A brick highlighted by the preceding single click is cleared before the
                    // editor opens, and the preview is repainted.
                    e.Brick.BackColor = Color.Transparent;
                    e.PreviewControl.Invalidate();
                }

                // Valid selection, let's do our stuff...
                PersonID id = (PersonID)Convert.ToString( e.Brick.Value);
                // DisplayEditPersonUI looks the person up through dbManager and opens the editor
                // only when a match is found.
                DisplayEditPersonUI(id);
            }
            catch { } // We don't care about these exceptions... it just means the user
            // clicked on an empty label. 

            // Let the user know that we're done...
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Shows a hand cursor over a clickable report item
        /// </summary>
        /// <param name="sender">The label the mouse is over</param>
        /// <param name="e">mouse args</param>
        protected virtual void IndicateClickableReportItemWithCursor(object sender, DevExpress.XtraReports.UI.PreviewMouseEventArgs e)
        {
            // Sets the cursor on the preview's top-level control, not on the brick, on every mouse
            // move over a registered item.
            e.PreviewControl.TopLevelControl.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Performs manual highlighting of the control by changing the background colors...
        /// </summary>
        /// <param name="sender">The label clicked on</param>
        /// <param name="e">click args</param>
        protected virtual void IndicateClickableReportItemWithColor(object sender, DevExpress.XtraReports.UI.PreviewMouseEventArgs e)
        {
            // Clicking the same brick again toggles DarkGray on and off; clicking another brick
            // highlights it and clears the previously clicked one.
            if (Equals(lastClickedBrick, e.Brick))
            {
                // The last clicked brick is this brick, so just toggle it's color and quit!
                if (lastClickedBrick.BackColor == Color.DarkGray)
                {
                    lastClickedBrick.BackColor = Color.Transparent;
                }
                else
                {
                    lastClickedBrick.BackColor = Color.DarkGray;
                }
            }
            else if (!Equals(lastClickedBrick, e.Brick))
            {
                // We've clicked on a different brick...
                // Restore the label colors if we need to...
                e.Brick.BackColor = Color.DarkGray;
                if (lastClickedBrick != null) // Might not be any last brick
                {
                    lastClickedBrick.BackColor = Color.Transparent;
                }
            }

            // Remembered even after a toggle-off, so the next click on the same brick turns the
            // highlight back on.
            lastClickedBrick = e.Brick;
            // The preview must repaint for the changed back colors to show.
            e.PreviewControl.Invalidate();
        }

        /// <summary>
        /// Derived reports call this for each control whose bricks hold a person ID as their value;
        /// registering the same control twice attaches the handlers twice and adds two list
        /// entries.
        /// </summary>
        protected void RegisterClickableReportItem(XRControl label)
        {
            label.PreviewDoubleClick += EditPersonOnDoubleClick;
            label.PreviewMouseMove += IndicateClickableReportItemWithCursor;
            label.PreviewClick += IndicateClickableReportItemWithColor;

            if (registeredClickables == null)
            {
                registeredClickables = new List<XRControl>();
            }
            registeredClickables.Add(label);
        }

        /// <summary>
        /// Removes the three preview handlers from every registered control; Dispose calls it only
        /// when the list exists.
        /// </summary>
        private void UnregisterClickableReportItems()
        {
            foreach (XRControl label in registeredClickables)
            {
                label.PreviewDoubleClick -= EditPersonOnDoubleClick;
                label.PreviewMouseMove -= IndicateClickableReportItemWithCursor;
                label.PreviewClick -= IndicateClickableReportItemWithColor;
            }
        }

        /// <summary>
        /// Requires dataManager to be an FTM.Data.DataManager, since its Settings supply the
        /// submitter info. Page setup, printer, title and item options are taken from options, and
        /// a new FontOptions is created and filled through Set.
        /// </summary>
        public virtual void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            var dataManagerImpl = dataManager as FTM.Data.DataManager;
            submitterInfo = dataManagerImpl.Settings.SubmitterInfo;

            // Page setup from UI
            showPreparerInfo = options.IncludePreparerInfo;
            Landscape = options.Landscape;
            PaperKind = options.PaperSize.Kind;
            Margins = options.Margins;

            PrinterName = options.PrinterName;

            title = options.ReportTitle;

            itemsToIncludeOptions = new ItemsToIncludeOptions(options.ItemsToIncludeOptions);
            fontOptions = new FontOptions();
            fontOptions.Set(options.FontOptions);
            showReportTitleOnEveryPage = options.ShowReportTitleOnEveryPage;
            dbManager = dataManager;

            // Setup background image/watermark (if we have one)
            if (options.WatermarkImage != null)
            {
                var metaData = new ImageGadgetMetaData();
                // Example: ImageTransparency 30 gives 1 - 0.3 = 0.7.
                metaData.Transparency = 1f - (options.ImageTransparency / 100f);
                metaData.FileName = options.BackgroundImagePath;

                // In case the file has been removed, the ImageGadget constructor will throw an ArgumentException.
                // In such a case, we just won't draw a background image.
                try
                {
                    // The image is loaded from BackgroundImagePath; WatermarkImage only decides
                    // whether a watermark is set up at all.
                    var backgroundImageGadget = new BackgroundImageGadget(new Bitmap(options.BackgroundImagePath), metaData, string.Empty);

                    //transparency does not really work for the background image as that creates complicated issues.
                    Watermark.Image = backgroundImageGadget.Image;
                }
                catch(ArgumentException)
                {
                    // Any ArgumentException, such as a missing file, leaves the report without a
                    // watermark image while tiling and alignment are still set below.
                    Watermark.Image = null;
                }

                Watermark.ImageTiling = options.TiledImage;

                // If the layout is set to stretch, make it full page size
                if (options.BackgroundImageLayout == LayoutPosition.STRETCH)
                {
                    // Stretch anchors at the top left so the image covers the whole page; other
                    // layouts are centered and mapped through ReportUtils.GetImageViewMode.
                    Watermark.ImageAlign = ContentAlignment.TopLeft;
                    Watermark.ImageViewMode = ImageViewMode.Stretch;
                }
                else
                {
                    Watermark.ImageAlign = ContentAlignment.MiddleCenter;
                    Watermark.ImageViewMode = ReportUtils.GetImageViewMode(options.BackgroundImageLayout);
                }
            }
        }
        #endregion

        #region Report draw methods

        /// <summary>
        /// Cancels the footer on this report's first page when the book item hides page numbers
        /// there and the footer format includes one; otherwise it formats the text from page index
        /// plus offset, book title, chapter and the roman-numeral flag. Offset 4 with page index 2
        /// passes 6. It reads bookProps and bookItemProps stored by SetupForBookMode.
        /// </summary>
        protected virtual void xrLabelBookFooter_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            if (bookItemProps.NoPageNumberOnFirstPage && e.PageIndex == 0 && ReportUtils.FormatContainsPageNumber(bookProps.FooterFormat))
            {
                e.Cancel = true;
                return;
            }

            string text = ReportUtils.FormatBookHeaderFooter(e.PageIndex + pagenumberOffset, bookProps.FooterFormat, bookProps.BookTitle, chapterName, bookProps.UseChapterPageNumbering, chapterNo, isPreliminaryPage && bookProps.UseRomanNumbersForPreliminaries);
            ((sender as XRLabel) as XRControl).Text = text;
        }

        /// <summary>
        /// Uses the same formula as width in SetupReport, so it gives the printable width even
        /// before SetupReport has run.
        /// </summary>
        private void SizeHeaderFooterToPageWidth(XRLabel sender)
        {
            sender.Width = PageWidth - Margins.Left - Margins.Right;
        }

        /// <summary>
        /// Same as the footer handler but uses HeaderFormat, and likewise depends on
        /// SetupForBookMode having stored the book properties.
        /// </summary>
        protected virtual void xrLabelBookHeader_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            // The header is suppressed on the first page when it contains a page number
            // and the book item is set to show no page number on its first page.
            if (bookItemProps.NoPageNumberOnFirstPage && e.PageIndex == 0 && ReportUtils.FormatContainsPageNumber(bookProps.HeaderFormat))
            {
                e.Cancel = true;
                return;
            }

            string text = ReportUtils.FormatBookHeaderFooter(e.PageIndex + pagenumberOffset, bookProps.HeaderFormat, bookProps.BookTitle, chapterName, bookProps.UseChapterPageNumbering, chapterNo, isPreliminaryPage && bookProps.UseRomanNumbersForPreliminaries);
            ((sender as XRLabel) as XRControl).Text = text;
        }

        /// <summary>
        /// Forwarding to a virtual method lets derived reports change title behavior while keeping
        /// the handler hooked in InitializeComponent.
        /// </summary>
        void xrLabelReportTitle_BeforePrint(object sender, PrintEventArgs e)
        {
            OnBeforeTitlePrint(sender, e);
        }

        /// <summary>
        /// Without a visible book header the title moves to the header's top-left. While
        /// printInProgress is true and the title does not repeat, the count from
        /// PageHeader_BeforePrint is 1 on the first page, so the title shows; it is 2 on the next
        /// page, so the text is blanked. When printInProgress is false the title always shows.
        /// </summary>
        protected virtual void OnBeforeTitlePrint(object sender, PrintEventArgs e)
        {
            XRLabel reportTitle = sender as XRLabel;

            if (!xrLabelBookHeader.Visible)
            {
                reportTitle.Location = new Point(0, 0);
            }

            // When we're printing and not previewing, the title should only be displayed
            // on the first page to mimic the behavior of Previewing
            bool titleVisible = !printInProgress || showReportTitleOnEveryPage || pageHeaderPrintCount <= 1;

            reportTitle.Text = titleVisible ? Title : string.Empty;
        }

        /// <summary>
        /// Runs before each page header. The one-time shift moves every header control except the
        /// book header and the title down by the book header's height: a control at Y 20 under a
        /// 30-high book header moves to Y 50.
        /// </summary>
        void PageHeader_BeforePrint(object sender, PrintEventArgs e)
        {
            // If the header is visible, we need to reposition the controls in the page
            // header that aren't the book header or report title.
            if (xrLabelBookHeader.Visible && !headerControlsRelocated)
            {
                foreach (XRControl control in PageHeader.Controls)
                {
                    if (control.Equals(xrLabelBookHeader) || control.Equals(xrLabelReportTitle))
                    {
                        continue;
                    }
                    control.Location = new Point(control.Location.X, control.Location.Y + xrLabelBookHeader.Height);
                }
                headerControlsRelocated = true;
            }

            // Counts every header, including the first, since OnBeforePrint resets the count to 0.
            pageHeaderPrintCount++;
        }

        /// <summary>
        /// Page index 0 of 5 pages fills the first two placeholders of GlobalStrings.PageXofY with
        /// 1 and 5; unlike the book labels, this ignores pagenumberOffset.
        /// </summary>
        void xrLabelPageNumber_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            (sender as XRLabel).Text = string.Format(GlobalStrings.PageXofY, e.PageIndex + 1 /* page index starts at 0 */, e.PageCount);
        }


        protected override void OnAfterPrint(EventArgs e)
        {
            // Clearing the flag makes the title visible on every page again until the next
            // OnBeforePrint.
            printInProgress = false;
            base.OnAfterPrint(e);
        }

        protected override void OnBeforePrint(PrintEventArgs e)
        {
            printInProgress = true;
            // Resetting the header count means the first page of each print run shows the title.
            pageHeaderPrintCount = 0;
            base.OnBeforePrint(e);
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Uses dbManager, so DataManager or InitializeFromOptions must have set it; when no person
        /// matches nothing happens, otherwise workItem and the person go to
        /// MessagePumper.EditPerson.
        /// </summary>
        protected void DisplayEditPersonUI(PersonID id)
        {
            IPerson person = dbManager.People.Get(id);

            if (person != null)
            {
                MessagePumper.EditPerson(workItem, person);
            }
        }
        #endregion

    }
}
