/*
 * Wraps a System.Drawing PrintDocument in a user control and keeps its page settings in step with
 * an inner ChartPrintDocument, which holds the chart's paper size, orientation, margins and hard
 * margins. Settings flow both ways. UpdateMyValues copies the PrintDocument's page settings into
 * the chart document, at construction and on a page setup event. UpdatePrintDocumentValues pushes
 * the chart values back whenever the PrintDocument property is read, printing begins, or another
 * document is copied in. Pages come from a preview view stored in the work item; PrintPage draws
 * one page per callback, and SendToWMF and SendToBitmap render the pages to metafiles or bitmaps.
 * The geometry and serialization members forward to the chart document.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using System.Globalization;

using FTM.Shared;
using FTM.Shared.XmlUtil;
using FTM.Shared.Controls;
using FTM.Data;
using TaldaTor.Shared.Interfaces;
using System.Drawing.Printing;
using System.Drawing;
using System.Drawing.Drawing2D;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.Charting.Shared.Utilities;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Drawing;

namespace FTM.UI.PublishModule
{
    [SmartPart]
    [ToolboxItem(false)]
    public partial class PublishPrintDocument : UserControl, IChartPrintDocument
    {
        #region Class members

        private PublishPrintDocumentPresenter _presenter;
        private WorkItem _workItem;
        /// <summary>
        /// Zero-based index of the next page to print; it is set from FromPage in BeginPrint,
        /// advanced after each printed page and reset to 0 in EndPrint.
        /// </summary>
        private int currentPage;
        /// <summary>
        /// Holds the chart's page settings; this control's paper, margin and orientation members
        /// read and write this object, and printDocument only receives its values when
        /// UpdatePrintDocumentValues runs.
        /// </summary>
        private ChartPrintDocument chartPrintDocument = new ChartPrintDocument();
        /// <summary>
        /// Backing delegate for UpdateEvent, raised from OnPageSetupEvent.
        /// </summary>
        protected event UpdatePublishPrintDocumentEventDelegate upateEvent;

        #endregion
        #region Class properties

        /// <summary>
        /// Margin on all four sides, in hundredths of an inch as Margins uses; the constructor
        /// lowers it to 24 when the current region is metric.
        /// </summary>
        private int marginValue = 25;

        #endregion
        #region Class constructors

        public PublishPrintDocument()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            if (RegionInfo.CurrentRegion.IsMetric)
                marginValue = 24;

            // printDocument exists only after InitializeComponent, so the margins are set here.
            // UpdateMyValues then copies them, with the printer's orientation, paper size and hard
            // margins, into chartPrintDocument.
            printDocument.DefaultPageSettings.Margins = new Margins(marginValue, marginValue, marginValue, marginValue);
            UpdateMyValues();


        }
        #endregion

        #region Interface Implementation
        #region IPrint Members

        public event UpdatePublishPrintDocumentEventDelegate UpdateEvent
        {
            add { upateEvent += value; }
            remove { upateEvent -= value; }
        }

        /// <summary>
        /// synchronize information
        /// from ChartPrintDocument and PrintDocument
        /// </summary>
        private void UpdatePrintDocumentValues()
        {
            // The whole sync sits in a catch-all, so a printer error partway leaves printDocument
            // with whatever was already assigned and skips the hard-margin read at the end.
            try
            {
                // update the margin
                Margins margins = chartPrintDocument.GetMargins();
                printDocument.DefaultPageSettings.Margins = margins;

                printDocument.DefaultPageSettings.Landscape = chartPrintDocument.Landscape;

                // get the desired paper size
                PaperSize paperSized = chartPrintDocument.GetPaperSize();

                PrinterSettings.PaperSizeCollection printerPapers = printDocument.PrinterSettings.PaperSizes;

                // A nonzero RawKind names a paper kind, so the printer's list is searched by kind.
                // The first match wins; with no match the PrintDocument's paper size is left
                // unchanged.
                if (paperSized.RawKind != 0)
                {
                    //  try to find an exact match
                    for (int iPaper = 0; iPaper < printerPapers.Count; ++iPaper)
                    {
                        PaperSize paperSize = printerPapers[iPaper];
                        if (paperSize.RawKind == paperSized.RawKind)
                        {
                            printDocument.DefaultPageSettings.PaperSize = paperSize;
                            break;
                        }
                    }
                }
                else
                {
                    // A RawKind of 0 is matched by dimensions instead. UpdateMyValues stores the
                    // size already swapped for landscape, while the printer lists it upright, so
                    // width and height are swapped back: a landscape 1100 x 850 size is searched
                    // as 850 x 1100.
                    float width = chartPrintDocument.Landscape ? paperSized.Height : paperSized.Width;
                    float height = chartPrintDocument.Landscape ? paperSized.Width : paperSized.Height;

                    //  try to find an exact match
                    for (int iPaper = 0; iPaper < printerPapers.Count; ++iPaper)
                    {
                        PaperSize paperSize = printerPapers[iPaper];
                        if (paperSize.Width == width && paperSize.Height == height)
                        {
                            printDocument.DefaultPageSettings.PaperSize = paperSize;
                            break;
                        }
                    }



                }

                // We need to check that no error occurs
                // if hard margins are expressed from an
                // unknown printer - this may happen when using
                // a PDF printer
                PointF hardMargin = new PointF(printDocument.DefaultPageSettings.HardMarginX, printDocument.DefaultPageSettings.HardMarginY);
                // Hard margins are read after the paper size is chosen, so the chart document gets
                // the offsets that go with the paper actually selected.
                chartPrintDocument.HardMargin = hardMargin;
            }
            catch
            {
            }
        }


        /// <summary>
        /// Copies the PrintDocument's current page settings into chartPrintDocument, the reverse of
        /// UpdatePrintDocumentValues; the paper size stored there has width and height swapped for
        /// landscape.
        /// </summary>
        private void UpdateMyValues()
        {
            try
            {
                PageSettings pageSettings = printDocument.DefaultPageSettings;
                 
                    chartPrintDocument.Landscape = pageSettings.Landscape;

                PointF hardMargin = new PointF();
                hardMargin.X = pageSettings.HardMarginX;
                hardMargin.Y = pageSettings.HardMarginY;
                chartPrintDocument.HardMargin = hardMargin;

                PaperSize paperSize = pageSettings.PaperSize;
                // A paper size with a zero side is replaced by the printer's own default paper
                // size.
                if (paperSize.Width == 0 || paperSize.Height == 0)
                {
                    paperSize = this.printDocument.PrinterSettings.DefaultPageSettings.PaperSize;
                }

                PaperSize newPaperSize = new PaperSize();
                ChartPrintDocument.CopyPaperSize(paperSize, newPaperSize);
                // After CopyPaperSize, width and height are set explicitly to the oriented values:
                // an upright 850 x 1100 with Landscape set is stored as width 1100 and height 850.
                if(!chartPrintDocument.Landscape)
                {
                    newPaperSize.Width = paperSize.Width;
                    newPaperSize.Height = paperSize.Height;
                }
                else
                {
                    newPaperSize.Height = paperSize.Width;
                    newPaperSize.Width = paperSize.Height;
                }
                chartPrintDocument.SetPaperSize(newPaperSize);
                chartPrintDocument.SetMargins(pageSettings.Margins);
            }
            catch (InvalidPrinterException)
            {

                // Reached when the printer settings are invalid, such as when no printer is
                // installed. The chart document gets zero hard margins, a portrait paper size in
                // hundredths of an inch picked by whether the region is metric, and 25 on each
                // margin.
                chartPrintDocument.HardMargin = new PointF(0, 0);
                if (System.Globalization.RegionInfo.CurrentRegion.IsMetric)
                    {
                        PaperSize paperSize = new PaperSize();
                        paperSize.Width = 827;
                        paperSize.Height = 1169;
                        chartPrintDocument.SetPaperSize(paperSize);
                    }
                    else
                    {
                        PaperSize paperSize = new PaperSize();
                        paperSize.Width = 850;
                        paperSize.Height = 1100;
                        chartPrintDocument.SetPaperSize(paperSize);
                    }
                chartPrintDocument.SetMargins(new Margins(25, 25, 25, 25));
                chartPrintDocument.Landscape = false;
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Changes only the chart document; printDocument gets the new orientation on its next
        /// UpdatePrintDocumentValues.
        /// </summary>
        public bool Landscape
        {
            get { return chartPrintDocument.Landscape; }
            set { chartPrintDocument.Landscape = value; }
        }



        #endregion
        #region SmartPart members

        /// <summary>
        /// The framework creates the presenter and assigns it here; the setter links the presenter
        /// back to this view.
        /// </summary>
        [CreateNew]
        public PublishPrintDocumentPresenter PublishPrintDocumentPresenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }


        [ServiceDependency]
        public WorkItem WorkItem
        {
            get
            {
                return _workItem;
            }
            set
            {
                _workItem = value;
            }
        }



        #endregion
        #endregion


        #region Overridden Methods
        protected override void OnLoad(EventArgs e)
        {
            if (_presenter != null)
                _presenter.OnViewReady();
        }



        #region Drawing Methods

        /// <summary>
        /// Returns the associated PrintDocument instance, stuff it with 
        /// the desired margin and paper size and returns it
        /// </summary>
        public PrintDocument PrintDocument
        {
            // Every read pushes the chart document's settings into printDocument first, so the
            // returned object carries the current paper, margins and orientation.
            get
            {
                UpdatePrintDocumentValues();
                return printDocument;
            }
        }

        /// <summary>
        /// This is called just before printing start
        /// - prepare class member for printing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            UpdatePrintDocumentValues();
            // FromPage is one-based, so FromPage 3 starts at index 2; a FromPage of 0 gives -1,
            // which is clamped to index 0.
            currentPage = printDocument.PrinterSettings.FromPage - 1;
            if (currentPage < 0) currentPage = 0;
        }

        /// <summary>
        /// Clean up resources to print next report
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printDocument_EndPrint(object sender, PrintEventArgs e)
        {
            currentPage = 0;
        }

        private void printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Pages come from the view stored under "PublishDetailsPreviewView", or from the
            // quick-print view when that item is absent or not an IPublishDetailsPreviewView.
            var _detailPrintView = WorkItem.Items["PublishDetailsPreviewView"] as IPublishDetailsPreviewView;

            if (_detailPrintView == null)
            {
                _detailPrintView = WorkItem.Items["PublishDetailsPreviewViewForQuickPrint"] as IPublishDetailsPreviewView;
            }

            var pages = _detailPrintView.Pages;

            Matrix matrix = new Matrix();

            PointF hardMargin = chartPrintDocument.HardMargin;
            // HardMarginX and HardMarginY are in hundredths of an inch, so dividing by 100 gives
            // inches. The negative shift cancels the printer's unprintable offset, because a
            // printing Graphics has its origin at the hard margin.
            matrix.Translate(-hardMargin.X / 100F, -hardMargin.Y / 100F);

            Boolean morePages = true;
            try
            {
                Graphics pageGraphics = (Graphics)e.Graphics;
                // The state is saved before SetupGraphics changes the Graphics and is restored
                // after drawing.
                System.Drawing.Drawing2D.GraphicsState pageGraphicsState = pageGraphics.Save();

                // Create graphics renderer object
                DrawableEventArgs drawableEventArgs = new DrawableEventArgs(e, e.Graphics);
                pages[currentPage].SetupGraphics(drawableEventArgs.Graphics);

              

                // Set current matrix to model
                matrix.Multiply(pageGraphics.Transform);
                // Multiply prepends the current transform, so points pass through the transform
                // SetupGraphics set first and the hard-margin shift last.
                pageGraphics.Transform = matrix;

                // Draw model
                drawableEventArgs.Add(EventArgConstants.PAGE_CLIP_RECT, pages[currentPage].Bounds);

                // The page's bounds are passed to Draw under the PAGE_CLIP_RECT key and removed
                // once drawing finishes.
                pages[currentPage].Draw(sender, drawableEventArgs);

                pageGraphics.Restore(pageGraphicsState);
                drawableEventArgs.Remove(EventArgConstants.PAGE_CLIP_RECT);
                // Printing stops once the next index passes ToPage - 1 or runs past the last page.
                // With FromPage 2, ToPage 3 and five pages, indices 1 and 2 print; after index 2
                // the index becomes 3, which is past 2, so printing stops.
                ++currentPage;

                // We print just one page a time, because there is a limit 
                // for the total number of pages for a metafile.
                // A workaroud is just to print pages by pages
                if (currentPage > printDocument.PrinterSettings.ToPage - 1 || currentPage >= pages.Count)
                    morePages = false;
            }
            catch (Exception )
            {
                // Any drawing error ends the job after this callback instead of propagating to the
                // print controller.
                morePages = false;
            }

            // Specify whether another view has to be printed
            e.HasMorePages = morePages;
        }

        /// <summary>
        /// The handler is wired but empty, so each page keeps the PrintDocument's default page
        /// settings.
        /// </summary>
        private void printDocument_QueryPageSettings(object sender, System.Drawing.Printing.QueryPageSettingsEventArgs e)
        {

        }

        #endregion
        #endregion


        #region Public Methods
        /// <summary>
        /// Runs on the UI thread through the event broker. Because the event is broadcast, only the
        /// instance passed as Data reacts: it reloads its settings from printDocument, then raises
        /// UpdateEvent with itself as the document.
        /// </summary>
        [EventSubscription("PageSetupEvent", Thread = ThreadOption.UserInterface)]
        public void OnPageSetupEvent(object sender, FTM.Shared.EventArgs<IChartPrintDocument> eventArgs)
        {

            if (ReferenceEquals(eventArgs.Data, this))
            {
                UpdateMyValues();
                if (upateEvent != null)
                {
                    var updateEventArgs = new ChartPrintDocumentEventArgs(this);
                    upateEvent(updateEventArgs);
                }
            }
        }
        #endregion

        #region Methods of the ChartPrintDocument for a specified view

        #region Printing Support

        public PointF PaperOriginInInches
        {
            get { return chartPrintDocument.PaperOriginInInches; }
        }

        public SizeF PaperSizeInInches
        {
            get { return chartPrintDocument.PaperSizeInInches; }
        }

        public void SetPaperSize(PaperSize paperSize)
        {
            chartPrintDocument.SetPaperSize(paperSize);
        }

        public PaperSize GetPaperSize()
        {
            return chartPrintDocument.GetPaperSize();
        }

        public PointF HardMargin
        {
            get { return chartPrintDocument.HardMargin; }
            set { chartPrintDocument.HardMargin = value; }
        }

        public MarginsF MarginsInInches
        {
            get { return chartPrintDocument.MarginsInInches; }
        }

        public void SetMargins(Margins margins)
        {
            chartPrintDocument.SetMargins(margins);
        }

        public Margins GetMargins()
        {
            return chartPrintDocument.GetMargins();
        }

        public SizeF DrawingAreaSizeInInches
        {
            get { return chartPrintDocument.DrawingAreaSizeInInches; }
        }

        public List<System.Drawing.Imaging.Metafile> SendToWMF()
        {
            // Only the "PublishDetailsPreviewView" item is looked up here, without the quick-print
            // fallback used by PrintPage and PageCount.
            var _publishDetailsPreviewView = WorkItem.Items["PublishDetailsPreviewView"] as IPublishDetailsPreviewView;

            var pages = _publishDetailsPreviewView.Pages;
            List<System.Drawing.Imaging.Metafile> wmfPages = new List<System.Drawing.Imaging.Metafile>();
            try
            {
                //draw metafile pages
                for (int page = 0; page < pages.Count; ++page)
                {
                    // Each metafile is created against a device context from this control's
                    // Graphics. The context is released right after the metafile is created,
                    // before drawing starts.
                    Graphics gridGraphics = this.CreateGraphics();
                    IntPtr gridHDC = gridGraphics.GetHdc();

                    //convert from inches to points
                    SizeF sizeConverted = PaperSizeInInches;
                    // Sizing uses 96 units per inch with a Pixel frame unit, so an 8.5 x 11 inch
                    // page gives an 816 x 1056 frame.
                    sizeConverted.Width *= 96;
                    sizeConverted.Height *= 96;
                    RectangleF rectangle = new RectangleF(new PointF(0, 0), sizeConverted);

                    System.Drawing.Imaging.Metafile gridMeta =
                     new System.Drawing.Imaging.Metafile(
                     gridHDC, rectangle,
                     System.Drawing.Imaging.MetafileFrameUnit.Pixel);

                    gridGraphics.ReleaseHdc(gridHDC);
                    gridGraphics.Dispose();

                    DrawableEventArgs drawableEventArgs = new DrawableEventArgs(ChartRendererWF.FromImage(gridMeta));

                    pages[page].SetupGraphics(drawableEventArgs.Graphics);
                    drawableEventArgs.Add(EventArgConstants.PAGE_CLIP_RECT, pages[page].Bounds);
                    pages[page].Draw(this, drawableEventArgs);
                    drawableEventArgs.Remove(EventArgConstants.PAGE_CLIP_RECT);

                    // The drawing surface is disposed before the metafile is added; the metafiles
                    // themselves pass to the caller.
                    drawableEventArgs.Graphics.Dispose();

                    wmfPages.Add(gridMeta);
                }
            }
            catch (Exception e)
            {
                
            }
            // An error stops the loop and returns the pages finished so far, so the list can be
            // shorter than the page count.
            return wmfPages;
        }

        public List<Bitmap> SendToBitmap()
        {
            var _publishDetailsPreviewView = WorkItem.Items["PublishDetailsPreviewView"] as IPublishDetailsPreviewView;

            var pages = _publishDetailsPreviewView.Pages;
            List<Bitmap> bitmapPages = new List<Bitmap>();
            // Pages are rendered at 192 dots per inch, so 8.5 x 11 inches becomes about 1632 x
            // 2112 pixels after GraphicsUtils.ConvertSize.
            float resolution = 192f;
            try
            {
                //draw bitmap pages
                for (int page = 0; page < pages.Count; ++page)
                {
                    //convert from inches to resolution
                    SizeF sizeConverted = PaperSizeInInches;
                    sizeConverted.Width *= resolution;
                    sizeConverted.Height *= resolution;

                    Size sizeConvertedPx = GraphicsUtils.ConvertSize(sizeConverted);
                    Bitmap gridBitmap = new Bitmap(sizeConvertedPx.Width, sizeConvertedPx.Height,
                              System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    // Setting the bitmap's DPI to the render resolution makes its physical size
                    // match the paper size.
                    gridBitmap.SetResolution(resolution, resolution);

                    DrawableEventArgs drawableEventArgs = new DrawableEventArgs(ChartRendererWF.FromImage(gridBitmap));

                    pages[page].SetupGraphics(drawableEventArgs.Graphics);
                    drawableEventArgs.Add(EventArgConstants.PAGE_CLIP_RECT, pages[page].Bounds);
                    pages[page].Draw(this, drawableEventArgs);
                    drawableEventArgs.Remove(EventArgConstants.PAGE_CLIP_RECT);
                    drawableEventArgs.Graphics.Dispose();

                    bitmapPages.Add(gridBitmap);
                }
            }
            catch (Exception e)
            {

            }
            // As with SendToWMF, a failure returns only the bitmaps drawn so far; the bitmaps pass
            // to the caller.
            return bitmapPages;
        }

        public virtual Bitmap GetPageAsBitMap(int pageNumber, float resolution)
        {
            var _publishDetailsPreviewView = WorkItem.Items["PublishDetailsPreviewView"] as IPublishDetailsPreviewView;

            var pages = _publishDetailsPreviewView.Pages;

            // pageNumber is a zero-based index into the preview's pages, and an out-of-range value
            // throws from the list.
            return GetPageAsBitMap(pages[pageNumber], resolution);
        }

        public virtual Bitmap GetPageAsBitMap(Page page, float resolution)
        {
            // Uses PixelDepth.MONO when no depth is given.
            return chartPrintDocument.GetPageAsBitMap(page, resolution, PixelDepth.MONO);
        }

        public virtual Bitmap GetPageAsBitMap(Page page, float resolution, PixelDepth pixelDepth)
        {
            return chartPrintDocument.GetPageAsBitMap(page, resolution, pixelDepth);
        }

        public virtual void DrawPage(Page page, IChartRenderer graphics)
        {
            chartPrintDocument.DrawPage(page, graphics);
        }

        public void StreamPageAsEMF(Page page, System.IO.Stream stream)
        {
            chartPrintDocument.StreamPageAsEMF(page, stream);
        }

        public int PageCount()
        {
            var _publishDetailsPreviewView = WorkItem.Items["PublishDetailsPreviewView"] as IPublishDetailsPreviewView;

            if (_publishDetailsPreviewView == null)
            {
                _publishDetailsPreviewView = WorkItem.Items["PublishDetailsPreviewViewForQuickPrint"] as IPublishDetailsPreviewView;
            }
            // Uses the same view lookup and quick-print fallback as PrintPage.
            return _publishDetailsPreviewView.Pages.Count;
        }

        #endregion


        #region Serialization Support

        public void Set(IChartPrintDocument src)
        {
            chartPrintDocument.Set(src);
            // Unlike the XML overloads, copying from another document also pushes the new values
            // into printDocument at once. After an XML load, printDocument gets them on the next
            // PrintDocument read or at BeginPrint.
            UpdatePrintDocumentValues();
        }

        public void Set(string xml)
        {
            XmlDocUtil xmlDocUtil = new XmlDocUtil(xml);
            Set(xmlDocUtil);
        }

        public void Set(XmlDocUtil xmlDocUtil)
        {
            chartPrintDocument.Set(xmlDocUtil);
        }

        public string GetXML()
        {
            return chartPrintDocument.GetXML();
        }

        #endregion

        #endregion
    }
}
