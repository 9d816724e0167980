/*
 * Builds printable reports on DevExpress XtraReport: a page header with the title and an optional
 * book header, a detail band, a report footer holding a preparer-info subreport, and a page footer
 * with page number, print date/time or a book footer. Callers set options first, through the
 * setters or InitializeFromOptions, and optionally through SetupForBookMode. They then call
 * GenerateReport, which lays out the sections, loads reportXml into the DataSet and builds the
 * document. Print-time handlers fill in page numbers and book header/footer text, and blank the
 * title on later pages. Controls registered as clickable get preview handlers that highlight a
 * brick and open the person it names.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.Events;
using FTM.UI.PublishModule.Events;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Controls;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Reports
{
    public class BaseReport : XtraReport
    {
        /// <summary>
        /// Incremented once per PageHeader BeforePrint; OnBeforeTitlePrint compares it with 1 to
        /// tell the first page header from later ones.
        /// </summary>
        private int pageHeaderPrintCount;
        private bool showFooter;
        private bool showReportTitleOnEveryPage;
        private bool footerIncludePrintDate;
        private bool footerIncludePrintTime;
        private bool footerIncludePageNumber;
        protected bool isPreliminaryPage;
        private int chapterNo;
        protected BookProperties bt;
        private BookItemProperties bookItemProps;
        private string chapterName;
        /// <summary>
        /// Added to the zero-based page index in the book header and footer, so a chapter can
        /// continue numbering from earlier chapters.
        /// </summary>
        protected int pagenumberOffset;
        protected IDataService dbManager;
        protected string title;
        protected ItemsToIncludeOptions itemsToIncludeOptions;
        protected FontOptions fontOptions;
        protected PageHeaderBand PageHeader;
        protected DetailBand Detail;
        protected ReportFooterBand ReportFooter;
        protected PageFooterBand PageFooter;
        protected XRLabel xrLabelReportTitle;
        protected XRLabel xrLabelPageNumber;
        protected XRLabel xrLabelDateTime;
        protected XRLine xrLineFooter;
        protected XRLabel xrAdditionalFooterInfo;
        protected DataSet dataSet;
        protected bool showPreparerInfo;
        protected SubmitterInfo submitterInfo;
        /// <summary>
        /// Printable width (page width minus left and right margins), computed in SetupReport and
        /// used to size the title and footer controls.
        /// </summary>
        protected int width;
        protected string reportName = "BaseReport";
        protected string reportXml;
        protected WorkItem workItem;
        protected XRLabel xrLabelBookFooter;
        protected XRLabel xrLabelBookHeader;
        /// <summary>
        /// The brick most recently highlighted by a preview click; the next click on it toggles it,
        /// and a click elsewhere clears it.
        /// </summary>
        private VisualBrick lastClickedBrick;
        protected XRSubreport xrSubreportPreparerInfo;
        /// <summary>
        /// Created lazily by RegisterClickableReportItem, and kept so Dispose can detach the
        /// preview handlers again.
        /// </summary>
        private List<XRControl> registeredClickables;
        protected TopMarginBand topMarginBand1;
        protected BottomMarginBand bottomMarginBand1;
        private PreparerInfoReport preparerInfo;
        /// <summary>
        /// Guards against shifting the header controls down more than once, since PageHeader
        /// BeforePrint runs for every page.
        /// </summary>
        private bool headerControlsRelocated;
        /// <summary>
        /// Set only by SetupForBookMode; it skips the non-book footer layout and keeps bookmarks in
        /// the generated document.
        /// </summary>
        protected bool inBookMode;
        /// <summary>
        /// Set after base disposal; GenerateReport checks it so a disposed report is never rebuilt.
        /// </summary>
        protected bool disposed;

        public BaseReport()
        {
            this.InitializeComponent();
            // In the designer only the designed controls exist; the option objects and preparer
            // subreport are created for runtime use only.
            if (this.DesignMode)
                return;
            this.showPreparerInfo = false;
            this.fontOptions = new FontOptions();
            this.submitterInfo = new SubmitterInfo();
            this.preparerInfo = new PreparerInfoReport();
            // The preparer report is owned by this report and disposed with it in Dispose.
            this.xrSubreportPreparerInfo.ReportSource = (XtraReport)this.preparerInfo;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // Each detach mirrors a subscription made in InitializeComponent, so the bands
                    // and labels no longer hold this report through its handlers.
                    this.PageHeader.BeforePrint -= new PrintEventHandler(this.PageHeader_BeforePrint);
                    this.xrLabelBookHeader.PrintOnPage -= new PrintOnPageEventHandler(this.xrLabelBookHeader_PrintOnPage);
                    this.xrLabelReportTitle.BeforePrint -= new PrintEventHandler(this.xrLabelReportTitle_BeforePrint);
                    this.xrLabelBookFooter.PrintOnPage -= new PrintOnPageEventHandler(this.xrLabelBookFooter_PrintOnPage);
                    if (this.registeredClickables != null)
                    {
                        // The list is cleared after the handlers are removed, so the controls no
                        // longer reference this report's methods.
                        this.UnregisterClickableReportItems();
                        this.registeredClickables.Clear();
                    }
                    if (this.fontOptions != null)
                        this.fontOptions.Dispose();
                    if (this.lastClickedBrick != null)
                        this.lastClickedBrick.Dispose();
                    if (this.preparerInfo != null)
                    {
                        this.preparerInfo.Dispose();
                        this.preparerInfo = (PreparerInfoReport)null;
                    }
                    if (this.xrSubreportPreparerInfo != null)
                    {
                        // The subreport's source is cleared before disposing it because
                        // preparerInfo has already been disposed just above.
                        this.xrSubreportPreparerInfo.ReportSource = (XtraReport)null;
                        this.xrSubreportPreparerInfo.Dispose();
                    }
                    this.DataSource = (object)null;
                }
                base.Dispose(disposing);
                this.disposed = true;
            }
            catch
            {
            }
        }

        public bool IsPreliminaryPage
        {
            set
            {
                this.isPreliminaryPage = value;
            }
        }

        public bool ShowFooter
        {
            set
            {
                this.showFooter = value;
            }
        }

        public bool ShowReportTitleOnEveryPage
        {
            set
            {
                this.showReportTitleOnEveryPage = value;
            }
        }

        public bool FooterIncludePrintDate
        {
            set
            {
                this.footerIncludePrintDate = value;
            }
        }

        public bool FooterIncludePrintTime
        {
            set
            {
                this.footerIncludePrintTime = value;
            }
        }

        public bool FooterIncludePageNumber
        {
            set
            {
                this.footerIncludePageNumber = value;
            }
        }

        /// <summary>
        /// Switches the footer to book layout: the date and page-number labels are hidden, and the
        /// book header and footer show only when the item asks for them and the book format is not
        /// None. The book properties, chapter title and number stored here are what the PrintOnPage
        /// handlers read on each page, so this must run before the document is created.
        /// </summary>
        public virtual void SetupForBookMode(BookProperties bookProperties, BookItemProperties itemProperties, string chapterTitle, int chapterNumber)
        {
            this.PageFooter.Visible = true;
            this.xrLabelDateTime.Visible = false;
            this.xrLabelPageNumber.Visible = false;
            this.xrLabelBookFooter.Visible = itemProperties.IncludeFooter && bookProperties.FooterFormat != BookHeaderFooterFormat.None;
            this.xrLabelBookFooter.Font = bookProperties.FooterFont;
            this.xrLabelBookHeader.Visible = itemProperties.IncludeHeader && bookProperties.HeaderFormat != BookHeaderFooterFormat.None;
            this.xrLabelBookHeader.Font = bookProperties.HeaderFont;
            this.SizeHeaderFooterToPageWidth(this.xrLabelBookHeader);
            this.SizeHeaderFooterToPageWidth(this.xrLabelBookFooter);
            // The footer band takes the book footer label's height, so the band is sized to that
            // label alone.
            this.PageFooter.Height = this.xrLabelBookFooter.Height;
            this.chapterName = chapterTitle;
            this.chapterNo = chapterNumber;
            this.bt = bookProperties;
            this.bookItemProps = itemProperties;
            this.inBookMode = true;
        }

        public int PageNumberOffset
        {
            get
            {
                return this.pagenumberOffset;
            }
            set
            {
                this.pagenumberOffset = value;
            }
        }

        public string ReportName
        {
            get
            {
                return this.reportName;
            }
            set
            {
                this.reportName = value;
            }
        }

        public IDataService DataManager
        {
            get
            {
                return this.dbManager;
            }
            set
            {
                this.dbManager = value;
            }
        }

        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
                // Line breaks in a multi-line title become spaces before the name is derived; for
                // example "Family\r\nTree" becomes "Family Tree".
                string filename = value.Replace("\r\n", " ");
                string restrictedFilenameChars;
                string str = Utils.CleanFileName2(filename, 100, out restrictedFilenameChars, false).Trim();
                char[] chArray = new char[1] { ',' };
                // CleanFileName2 reports the characters it rejects as a comma-separated list; each
                // non-empty entry is replaced with "_" in the report's Name.
                foreach (string str2 in restrictedFilenameChars.Split(chArray))
                {
                    if (!string.IsNullOrEmpty(str2))
                        filename = filename.Replace(str2, "_");
                }
                this.Name = filename;
            }
        }

        public ItemsToIncludeOptions ItemsToIncludeOptions
        {
            get
            {
                return this.itemsToIncludeOptions;
            }
            set
            {
                this.itemsToIncludeOptions = value;
            }
        }

        public FontOptions FontOptions
        {
            get
            {
                return this.fontOptions;
            }
            set
            {
                this.fontOptions = value;
            }
        }

        public bool ShowPreparerInfo
        {
            get
            {
                return this.showPreparerInfo;
            }
            set
            {
                this.showPreparerInfo = value;
            }
        }

        public SubmitterInfo SubmitterInfo
        {
            set
            {
                this.submitterInfo = value;
            }
        }

        public WorkItem WorkItem
        {
            get
            {
                return this.workItem;
            }
            set
            {
                this.workItem = value;
            }
        }

        public string ReportXml
        {
            get
            {
                return this.reportXml;
            }
            set
            {
                this.reportXml = value;
            }
        }

        /// <summary>
        /// Runs the build in a fixed order: sections are laid out before the data is loaded, and
        /// both happen before CreateDocument renders pages. Exceptions from any step are caught
        /// here, so a failed build leaves whatever document state was reached.
        /// </summary>
        public virtual void GenerateReport()
        {
            try
            {
                if (this.disposed)
                    return;
                this.SetupReport();
                this.CreateDataSet();
                this.CreateDocument();
                // Outside book mode the generated bookmark tree is emptied; in book mode the
                // bookmarks are kept.
                if (!this.inBookMode)
                    this.PrintingSystem.Document.BookmarkNodes.Clear();
            }
            catch (Exception)
            {
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Missing option objects are replaced with defaults so the setup steps below can read them
        /// without null checks. With a page width of 850 and margins of 100 each, width becomes
        /// 650.
        /// </summary>
        protected void SetupReport()
        {
            if (this.itemsToIncludeOptions == null)
                this.itemsToIncludeOptions = new ItemsToIncludeOptions();
            if (this.fontOptions == null)
                this.fontOptions = new FontOptions();
            this.width = this.PageWidth - this.Margins.Left - this.Margins.Right;
            this.SetupReportTitle();
            this.SetupReportFooterSection();
            this.SetupReportPreparerSection();
            // Runs last so subclasses can rely on width, the title and the footer already being
            // set up.
            this.SetupReportSpecificSections();
        }

        /// <summary>
        /// The base version throws, so every report class that is built through GenerateReport has
        /// to override this.
        /// </summary>
        protected virtual void SetupReportSpecificSections()
        {
            throw new NotImplementedException("Inheritors must implement SetupReportSpecificSections()!");
        }

        protected void SetupReportTitle()
        {
            TextOptions options;
            // A missing ReportTitle entry leaves options null, and the title keeps its designed
            // font and alignment.
            this.fontOptions.TextOptionsDictionary.TryGetValue(FontScheme.ReportTitle, out options);
            if (options != null)
                ReportUtils.SetControlOptions((XRControl)this.xrLabelReportTitle, options, false);
            this.xrLabelReportTitle.Text = this.title;
            this.xrLabelReportTitle.Width = this.width;
        }

        public virtual object ReportDataSource
        {
            set
            {
                // Any value that is not a string leaves reportXml null, and CreateDataSet then
                // fails when it reads it.
                this.reportXml = value as string;
            }
        }

        protected virtual void CreateDataSet()
        {
            // Clearing first keeps rows from an earlier build out of the new one; ReadXml then
            // fills the DataSet, which InitializeComponent bound as the DataSource.
            this.dataSet.Clear();
            using (StringReader stringReader = new StringReader(this.reportXml))
                this.dataSet.ReadXml((TextReader)stringReader);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BaseReport));
            this.PageHeader = new PageHeaderBand();
            this.xrLabelBookHeader = new XRLabel();
            this.xrLabelReportTitle = new XRLabel();
            this.Detail = new DetailBand();
            this.ReportFooter = new ReportFooterBand();
            this.xrSubreportPreparerInfo = new XRSubreport();
            this.PageFooter = new PageFooterBand();
            this.xrLabelBookFooter = new XRLabel();
            this.xrLineFooter = new XRLine();
            this.xrAdditionalFooterInfo = new XRLabel();
            this.xrLabelPageNumber = new XRLabel();
            this.xrLabelDateTime = new XRLabel();
            this.dataSet = new DataSet();
            this.topMarginBand1 = new TopMarginBand();
            this.bottomMarginBand1 = new BottomMarginBand();
            this.dataSet.BeginInit();
            this.BeginInit();
            this.PageHeader.Controls.AddRange(new XRControl[2]
	{
		(XRControl) this.xrLabelBookHeader,
		(XRControl) this.xrLabelReportTitle
	});
            resources.ApplyResources((object)this.PageHeader, "PageHeader");
            this.PageHeader.Name = "PageHeader";
            this.PageHeader.Padding = new PaddingInfo(0, 0, 0, 0, 100f);
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.BeforePrint += new PrintEventHandler(this.PageHeader_BeforePrint);
            this.xrLabelBookHeader.CanShrink = true;
            resources.ApplyResources((object)this.xrLabelBookHeader, "xrLabelBookHeader");
            this.xrLabelBookHeader.Name = "xrLabelBookHeader";
            this.xrLabelBookHeader.Padding = new PaddingInfo(2, 2, 0, 0, 100f);
            this.xrLabelBookHeader.StylePriority.UseTextAlignment = false;
            this.xrLabelBookHeader.PrintOnPage += new PrintOnPageEventHandler(this.xrLabelBookHeader_PrintOnPage);
            this.xrLabelReportTitle.CanShrink = true;
            resources.ApplyResources((object)this.xrLabelReportTitle, "xrLabelReportTitle");
            this.xrLabelReportTitle.Multiline = true;
            this.xrLabelReportTitle.Name = "xrLabelReportTitle";
            this.xrLabelReportTitle.Padding = new PaddingInfo(2, 2, 0, 0, 100f);
            this.xrLabelReportTitle.BeforePrint += new PrintEventHandler(this.xrLabelReportTitle_BeforePrint);
            this.Detail.Name = "Detail";
            this.Detail.Padding = new PaddingInfo(0, 0, 0, 0, 100f);
            this.Detail.StylePriority.UseBackColor = false;
            resources.ApplyResources((object)this.Detail, "Detail");
            this.ReportFooter.Controls.AddRange(new XRControl[1]
	{
		(XRControl) this.xrSubreportPreparerInfo
	});
            resources.ApplyResources((object)this.ReportFooter, "ReportFooter");
            this.ReportFooter.KeepTogether = true;
            this.ReportFooter.Name = "ReportFooter";
            this.ReportFooter.Padding = new PaddingInfo(0, 0, 0, 0, 100f);
            this.ReportFooter.PrintAtBottom = true;
            resources.ApplyResources((object)this.xrSubreportPreparerInfo, "xrSubreportPreparerInfo");
            this.xrSubreportPreparerInfo.Name = "xrSubreportPreparerInfo";
            this.PageFooter.Controls.AddRange(new XRControl[5]
	{
		(XRControl) this.xrLabelBookFooter,
		(XRControl) this.xrAdditionalFooterInfo,
		(XRControl) this.xrLineFooter,
		(XRControl) this.xrLabelPageNumber,
		(XRControl) this.xrLabelDateTime
	});
            resources.ApplyResources((object)this.PageFooter, "PageFooter");
            this.PageFooter.Name = "PageFooter";
            this.PageFooter.Padding = new PaddingInfo(0, 0, 0, 0, 100f);
            this.PageFooter.StylePriority.UseBackColor = false;
            resources.ApplyResources((object)this.xrLabelBookFooter, "xrLabelBookFooter");
            this.xrLabelBookFooter.Name = "xrLabelBookFooter";
            this.xrLabelBookFooter.Padding = new PaddingInfo(2, 2, 0, 0, 100f);
            this.xrLabelBookFooter.StylePriority.UseBackColor = false;
            this.xrLabelBookFooter.StylePriority.UseFont = false;
            this.xrLabelBookFooter.StylePriority.UseTextAlignment = false;
            this.xrLabelBookFooter.PrintOnPage += new PrintOnPageEventHandler(this.xrLabelBookFooter_PrintOnPage);
            this.xrLineFooter.BorderWidth = 1;
            resources.ApplyResources((object)this.xrLineFooter, "xrLineFooter");
            this.xrLineFooter.Name = "xrLineFooter";
            this.xrLineFooter.Padding = new PaddingInfo(0, 0, 0, 0, 100f);
            resources.ApplyResources((object)this.xrLabelPageNumber, "xrLabelPageNumber");
            this.xrLabelPageNumber.Name = "xrLabelPageNumber";
            this.xrLabelPageNumber.Padding = new PaddingInfo(2, 2, 0, 0, 100f);
            this.xrLabelPageNumber.StylePriority.UseBackColor = false;
            this.xrLabelPageNumber.StylePriority.UseFont = false;
            this.xrLabelPageNumber.StylePriority.UseTextAlignment = false;
            this.xrLabelPageNumber.PrintOnPage += new PrintOnPageEventHandler(this.xrLabelPageNumber_PrintOnPage);
            resources.ApplyResources((object)this.xrLabelDateTime, "xrLabelDateTime");
            this.xrLabelDateTime.Name = "xrLabelDateTime";
            this.xrLabelDateTime.Padding = new PaddingInfo(2, 2, 0, 0, 100f);
            this.xrLabelDateTime.StylePriority.UseFont = false;
            this.xrLabelDateTime.StylePriority.UseTextAlignment = false;
            this.dataSet.DataSetName = "dataSet";
            resources.ApplyResources((object)this.topMarginBand1, "topMarginBand1");
            this.topMarginBand1.Name = "topMarginBand1";
            resources.ApplyResources((object)this.bottomMarginBand1, "bottomMarginBand1");
            this.bottomMarginBand1.Name = "bottomMarginBand1";
            this.Bands.AddRange(new Band[6]
	{
		(Band) this.PageHeader,
		(Band) this.Detail,
		(Band) this.ReportFooter,
		(Band) this.PageFooter,
		(Band) this.topMarginBand1,
		(Band) this.bottomMarginBand1
	});
            resources.ApplyResources((object)this, "$this");
            this.DataSource = (object)this.dataSet;
            this.Version = "10.1";
            this.dataSet.EndInit();
            this.EndInit();
        }

        /// <summary>
        /// Passes the current fonts, width and submitter details to the preparer subreport. The
        /// footer band's designed height is then set to 0.
        /// </summary>
        private void SetupReportPreparerSection()
        {
            if (this.preparerInfo != null)
                this.preparerInfo.SetupReportSpecificSettings(this.fontOptions, this.showPreparerInfo, this.width, this.submitterInfo);
            this.Bands["ReportFooter"].Height = 0;
        }

        /// <summary>
        /// Sizes the page number at 24% and the date at 40% of width, with the number centred and
        /// the date flush right. With width 650, the number is 156 wide at left 247 and the date is
        /// 260 wide at left 390. Book mode stops after this sizing, because SetupForBookMode has
        /// already chosen what the footer shows.
        /// </summary>
        private void SetupReportFooterSection()
        {
            TextOptions options;
            this.fontOptions.TextOptionsDictionary.TryGetValue(FontScheme.ReportFooter, out options);
            if (options != null)
            {
                ReportUtils.SetControlOptions((XRControl)this.xrLabelPageNumber, options, false);
                ReportUtils.SetControlOptions((XRControl)this.xrLabelDateTime, options, false);
            }
            this.xrLabelPageNumber.Width = this.width * 24 / 100;
            this.xrLabelDateTime.Width = this.width * 40 / 100;
            this.xrLabelPageNumber.Left = (this.width - this.xrLabelPageNumber.Width) / 2;
            this.xrLabelDateTime.Left = this.width - this.xrLabelDateTime.Width;
            this.xrLineFooter.Width = this.width;
            if (this.inBookMode)
                return;
            // Only SyncChangeLogReport keeps the extra footer label's height; every other report
            // collapses it to 0, so the labels below sit right under the line.
            if (!(this is SyncChangeLogReport))
                this.xrAdditionalFooterInfo.Height = 0;
            this.xrAdditionalFooterInfo.Width = this.width;
            this.xrAdditionalFooterInfo.Top = this.xrLineFooter.Height;
            if (this.xrLabelPageNumber != null)
                this.xrLabelPageNumber.Top = this.xrAdditionalFooterInfo.Bottom;
            if (this.xrLabelDateTime != null)
                this.xrLabelDateTime.Top = this.xrAdditionalFooterInfo.Bottom;
            this.PageFooter.Visible = this.showFooter;
            this.xrLabelPageNumber.Visible = this.footerIncludePageNumber;
            this.xrLabelDateTime.Visible = this.footerIncludePrintTime || this.footerIncludePrintDate;
            // Date and time together use the full date-time pattern, date alone the long date
            // pattern and time alone the long time pattern. With neither, the label stays hidden
            // and keeps its designed text.
            if (this.footerIncludePrintTime && this.footerIncludePrintDate)
            {
                if (DateTimeFormatInfo.CurrentInfo != null)
                    this.xrLabelDateTime.Text = DateTime.Now.ToString(DateTimeFormatInfo.CurrentInfo.FullDateTimePattern);
                else
                    this.xrLabelDateTime.Text = DateTime.Now.ToString(Thread.CurrentThread.CurrentUICulture.DateTimeFormat.FullDateTimePattern);
            }
            else if (this.footerIncludePrintDate && !this.footerIncludePrintTime)
            {
                if (DateTimeFormatInfo.CurrentInfo != null)
                    this.xrLabelDateTime.Text = DateTime.Now.ToString(DateTimeFormatInfo.CurrentInfo.LongDatePattern);
                else
                    this.xrLabelDateTime.Text = DateTime.Now.ToString(Thread.CurrentThread.CurrentUICulture.DateTimeFormat.LongDatePattern);
            }
            else if (this.footerIncludePrintTime && !this.footerIncludePrintDate)
            {
                if (DateTimeFormatInfo.CurrentInfo != null)
                    this.xrLabelDateTime.Text = DateTime.Now.ToString(DateTimeFormatInfo.CurrentInfo.LongTimePattern);
                else
                    this.xrLabelDateTime.Text = DateTime.Now.ToString(Thread.CurrentThread.CurrentUICulture.DateTimeFormat.LongTimePattern);
            }
            // Without ReportFooter font options the default layout computed above stays in place.
            if (options == null)
                return;
            try
            {
                // When only one label is visible it spans the full width with the chosen
                // alignment. When both are visible the pair is arranged around the page number's
                // width, 156 in the 650 example.
                switch (options.TextAlignment)
                {
                    case FTM.Charting.Shared.Models.TextAlignment.Left:
                        if (this.xrLabelPageNumber.Visible && !this.xrLabelDateTime.Visible)
                        {
                            this.xrLabelPageNumber.Left = 0;
                            this.xrLabelPageNumber.Width = this.width;
                            this.xrLabelPageNumber.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
                            break;
                        }
                        else if (!this.xrLabelPageNumber.Visible && this.xrLabelDateTime.Visible)
                        {
                            this.xrLabelDateTime.Left = 0;
                            this.xrLabelDateTime.Width = this.width;
                            this.xrLabelDateTime.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
                            break;
                        }
                        else
                        {
                            if (!this.xrLabelPageNumber.Visible || !this.xrLabelDateTime.Visible)
                                break;
                            this.xrLabelPageNumber.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
                            this.xrLabelPageNumber.Left = 0;
                            this.xrLabelDateTime.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
                            // The date starts where the page number ends and fills the rest of the
                            // line; with width 650 that is left 156 and width 494.
                            this.xrLabelDateTime.Left = this.xrLabelPageNumber.Width;
                            this.xrLabelDateTime.Width = this.width - this.xrLabelDateTime.Left;
                            break;
                        }
                    case FTM.Charting.Shared.Models.TextAlignment.Center:
                        if (this.xrLabelPageNumber.Visible && !this.xrLabelDateTime.Visible)
                        {
                            this.xrLabelPageNumber.Left = 0;
                            this.xrLabelPageNumber.Width = this.width;
                            this.xrLabelPageNumber.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            break;
                        }
                        else if (!this.xrLabelPageNumber.Visible && this.xrLabelDateTime.Visible)
                        {
                            this.xrLabelDateTime.Left = 0;
                            this.xrLabelDateTime.Width = this.width;
                            this.xrLabelDateTime.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            break;
                        }
                        else
                        {
                            if (!this.xrLabelPageNumber.Visible || !this.xrLabelDateTime.Visible)
                                break;
                            this.xrLabelPageNumber.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            this.xrLabelDateTime.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
                            this.xrLabelDateTime.Left = this.xrLabelPageNumber.Left = this.xrLabelPageNumber.Width;
                            this.xrLabelDateTime.Width = this.width - this.xrLabelDateTime.Left;
                            break;
                        }
                    case FTM.Charting.Shared.Models.TextAlignment.Right:
                        if (this.xrLabelPageNumber.Visible && !this.xrLabelDateTime.Visible)
                        {
                            this.xrLabelPageNumber.Left = 0;
                            this.xrLabelPageNumber.Width = this.width;
                            this.xrLabelPageNumber.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
                            break;
                        }
                        else if (!this.xrLabelPageNumber.Visible && this.xrLabelDateTime.Visible)
                        {
                            this.xrLabelDateTime.Left = 0;
                            this.xrLabelDateTime.Width = this.width;
                            this.xrLabelDateTime.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
                            break;
                        }
                        else
                        {
                            // For Right with both labels visible only the text alignments change,
                            // and the default positions from above are kept.
                            if (!this.xrLabelPageNumber.Visible || !this.xrLabelDateTime.Visible)
                                break;
                            this.xrLabelPageNumber.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
                            this.xrLabelDateTime.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
                            break;
                        }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The brick's value is read as a person ID and looked up through dbManager; the edit
        /// screen opens only when a person is found. Any DarkGray highlight left by the preceding
        /// single click is removed first, and failures are swallowed so the wait cursor is always
        /// reset.
        /// </summary>
        protected virtual void EditPersonOnDoubleClick(object sender, PreviewMouseEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (e.Brick.BackColor == Color.DarkGray)
                {
                    e.Brick.BackColor = Color.Transparent;
                    e.PreviewControl.Invalidate();
                }
                PersonID personID = (PersonID)Convert.ToString(e.Brick.Value);
                IPerson entity = this.dbManager.People.Get(personID);
                if (entity != null)
                    MessagePumper.EditPerson(this.workItem, entity);
            }
            catch
            {
            }
            Cursor.Current = Cursors.Default;
        }

        protected virtual void IndicateClickableReportItemWithCursor(object sender, PreviewMouseEventArgs e)
        {
            e.PreviewControl.TopLevelControl.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// A click on the same brick toggles its highlight on and off. A click on another brick
        /// highlights that brick and clears the previous one. The preview is invalidated so the
        /// colour change is redrawn.
        /// </summary>
        protected virtual void IndicateClickableReportItemWithColor(object sender, PreviewMouseEventArgs e)
        {
            if (this.lastClickedBrick == e.Brick)
            {
                if (this.lastClickedBrick.BackColor == Color.DarkGray)
                    this.lastClickedBrick.BackColor = Color.Transparent;
                else
                    this.lastClickedBrick.BackColor = Color.DarkGray;
            }
            else if (this.lastClickedBrick != e.Brick)
            {
                e.Brick.BackColor = Color.DarkGray;
                if (this.lastClickedBrick != null)
                    this.lastClickedBrick.BackColor = Color.Transparent;
            }
            this.lastClickedBrick = e.Brick;
            e.PreviewControl.Invalidate();
        }

        /// <summary>
        /// Attaches all three preview handlers. Registering the same control twice attaches them
        /// twice, and it is also listed twice, so the unregister loop removes both sets.
        /// </summary>
        protected void RegisterClickableReportItem(XRControl label)
        {
            label.PreviewDoubleClick += new PreviewMouseEventHandler(this.EditPersonOnDoubleClick);
            label.PreviewMouseMove += new PreviewMouseEventHandler(this.IndicateClickableReportItemWithCursor);
            label.PreviewClick += new PreviewMouseEventHandler(this.IndicateClickableReportItemWithColor);
            if (this.registeredClickables == null)
                this.registeredClickables = new List<XRControl>();
            this.registeredClickables.Add(label);
        }

        private void UnregisterClickableReportItems()
        {
            foreach (XRControl xrControl in this.registeredClickables)
            {
                xrControl.PreviewDoubleClick -= new PreviewMouseEventHandler(this.EditPersonOnDoubleClick);
                xrControl.PreviewMouseMove -= new PreviewMouseEventHandler(this.IndicateClickableReportItemWithCursor);
                xrControl.PreviewClick -= new PreviewMouseEventHandler(this.IndicateClickableReportItemWithColor);
            }
        }

        /// <summary>
        /// The cast requires dataManager to be an FTM.Data.DataManager; any other IDataService
        /// throws here. Page, font, item and title settings are copied from options, and the
        /// watermark is configured only when options carries a watermark image.
        /// </summary>
        public virtual void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            this.submitterInfo = ((FTM.Data.DataManager)dataManager).Settings.SubmitterInfo;
            this.showPreparerInfo = options.IncludePreparerInfo;
            this.Landscape = options.Landscape;
            this.PaperKind = options.PaperSize.Kind;
            this.Margins = options.Margins;
            this.PrinterName = options.PrinterName;
            this.title = options.ReportTitle;
            this.itemsToIncludeOptions = new ItemsToIncludeOptions(options.ItemsToIncludeOptions);
            this.fontOptions = new FontOptions();
            this.fontOptions.Set(options.FontOptions);
            this.showReportTitleOnEveryPage = options.ShowReportTitleOnEveryPage;
            this.dbManager = dataManager;
            if (options.WatermarkImage == null)
                return;
            ImageGadgetMetaData data = new ImageGadgetMetaData();
            // Converts a percentage of transparency into an opacity factor: an ImageTransparency
            // of 30 gives 0.7.
            data.Transparency = (float)(1.0 - (double)options.ImageTransparency / 100.0);
            data.FileName = options.BackgroundImagePath;
            try
            {
                this.Watermark.Image = new BackgroundImageGadget((Image)new Bitmap(options.BackgroundImagePath), data, string.Empty).Image;
            }
            catch (ArgumentException)
            {
                // If the image file cannot be loaded as a bitmap, the report prints without a
                // watermark instead of failing.
                this.Watermark.Image = (Image)null;
            }
            this.Watermark.ImageTiling = options.TiledImage;
            // Stretch is shown as an unscaled top-left image. Every other layout value is cast
            // straight to ImageViewMode, which relies on the two enums sharing numeric values.
            if (options.BackgroundImageLayout == LayoutPosition.Stretch)
            {
                this.Watermark.ImageAlign = ContentAlignment.TopLeft;
                this.Watermark.ImageViewMode = ImageViewMode.Clip;
            }
            else
            {
                this.Watermark.ImageAlign = ContentAlignment.MiddleCenter;
                this.Watermark.ImageViewMode = (ImageViewMode)options.BackgroundImageLayout;
            }
        }

        /// <summary>
        /// Reads bt and bookItemProps, which only SetupForBookMode assigns. On the first page the
        /// footer is suppressed when the item hides the first page number and the format contains
        /// one. Otherwise the page number is the page index plus the offset, for example index 2
        /// with offset 10 gives 12. It is printed in Roman numerals for preliminary pages or the
        /// table of contents when the book asks for it.
        /// </summary>
        protected virtual void xrLabelBookFooter_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            if (this.bookItemProps.NoPageNumberOnFirstPage && e.PageIndex == 0 && ReportUtils.FormatContainsPageNumber(this.bt.FooterFormat))
            {
                e.Cancel = true;
            }
            else
            {
                string str = ReportUtils.FormatBookHeaderFooter(e.PageIndex + this.pagenumberOffset, this.bt.FooterFormat, this.bt.BookTitle, this.chapterName, this.bt.UseChapterPageNumbering, this.chapterNo, (this.isPreliminaryPage || this is TableOfContentsReport) && this.bt.UseRomanNumbersForPreliminaries);
                (sender as XRLabel).Text = str;
            }
        }

        /// <summary>
        /// Uses the same margin-based width as SetupReport, but reads the current page settings
        /// because it runs from SetupForBookMode, before width is computed.
        /// </summary>
        private void SizeHeaderFooterToPageWidth(XRLabel sender)
        {
            sender.Width = this.PageWidth - this.Margins.Left - this.Margins.Right;
        }

        /// <summary>
        /// Same rules as the book footer, but applied to the header format; when the first-page
        /// rule applies, the header is suppressed instead of printing a page number.
        /// </summary>
        protected virtual void xrLabelBookHeader_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            if (this.bookItemProps.NoPageNumberOnFirstPage && e.PageIndex == 0 && ReportUtils.FormatContainsPageNumber(this.bt.HeaderFormat))
            {
                e.Cancel = true;
            }
            else
            {
                string str = ReportUtils.FormatBookHeaderFooter(e.PageIndex + this.pagenumberOffset, this.bt.HeaderFormat, this.bt.BookTitle, this.chapterName, this.bt.UseChapterPageNumbering, this.chapterNo, (this.isPreliminaryPage || this is TableOfContentsReport) && this.bt.UseRomanNumbersForPreliminaries);
                (sender as XRLabel).Text = str;
            }
        }

        private void xrLabelReportTitle_BeforePrint(object sender, PrintEventArgs e)
        {
            this.OnBeforeTitlePrint(sender, e);
        }

        /// <summary>
        /// Without a book header the title moves to the top of the band. After the header has been
        /// counted more than once, the title text is blanked unless ShowReportTitleOnEveryPage was
        /// set.
        /// </summary>
        protected virtual void OnBeforeTitlePrint(object sender, PrintEventArgs e)
        {
            XRLabel xrLabel = sender as XRLabel;
            if (!this.xrLabelBookHeader.Visible)
                xrLabel.Location = new Point(0, 0);
            if (this.pageHeaderPrintCount <= 1 || this.showReportTitleOnEveryPage)
                return;
            xrLabel.Text = string.Empty;
        }

        /// <summary>
        /// When a book header is shown, every header control other than the book header and the
        /// title is pushed down by the book header's height, once only. The print counter then
        /// advances for the title logic.
        /// </summary>
        private void PageHeader_BeforePrint(object sender, PrintEventArgs e)
        {
            if (this.xrLabelBookHeader.Visible && !this.headerControlsRelocated)
            {
                foreach (XRControl control in (CollectionBase)this.PageHeader.Controls)
                {
                    if (!control.Equals((object)this.xrLabelBookHeader) && !control.Equals((object)this.xrLabelReportTitle))
                        control.Location = new Point(control.Location.X, control.Location.Y + this.xrLabelBookHeader.Height);
                }
                this.headerControlsRelocated = true;
            }
            ++this.pageHeaderPrintCount;
        }

        /// <summary>
        /// Page indexes are zero-based, so the first of 5 pages prints as page 1 of 5. The book
        /// page offset is not applied to this label.
        /// </summary>
        private void xrLabelPageNumber_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            (sender as XRLabel).Text = string.Format(FTM.Shared.GlobalStrings.PageXofY, (object)(e.PageIndex + 1), (object)e.PageCount);
        }
    }
}
