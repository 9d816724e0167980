/*
 * Wraps a WinForms PrintDocument around a ChartPrintDocument that holds the publication's page
 * settings, and prints or exports the pages of the publish preview view found in the WorkItem.
 * Settings flow both ways: UpdateMyValues copies printer page settings into chartPrintDocument,
 * and UpdatePrintDocumentValues pushes its margins, orientation and paper size back into
 * printDocument before printDocument is handed out or starts printing. During a print job
 * BeginPrint, PrintPage and EndPrint share currentPage. Most IChartPrintDocument members delegate
 * straight to chartPrintDocument, while SendToWMF and SendToBitmap render every preview page into
 * images.
 */
namespace FTM.UI.PublishModule
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Drawing.Printing;
	using System.ComponentModel;
	using System.Globalization;
	using System.IO;
	using System.Windows.Forms;

	using Microsoft.Practices.CompositeUI;
	using Microsoft.Practices.CompositeUI.EventBroker;
	using Microsoft.Practices.CompositeUI.SmartParts;
	using Microsoft.Practices.ObjectBuilder;
	using FTM.Charting.Shared.Utilities;
	using FTM.Charting.Shared.Drawing;
	using FTM.Charting.Shared.Gadgets;
	using FTM.Charting.Shared.Containers.EventArgs;

	using FTM.Shared;
	using FTM.Shared.XmlUtil;

	[ToolboxItem(false)]
	[SmartPart]
	public class PublishPrintDocument : System.Windows.Forms.UserControl, IChartPrintDocument
	{
		private PublishPrintDocumentPresenter _presenter;
		private WorkItem _workItem;
		/// <summary>
		/// Zero-based index of the next page to print. BeginPrint seeds it from the chosen range,
		/// PrintPage advances it and EndPrint resets it to 0.
		/// </summary>
		int currentPage = 0;
		/// <summary>
		/// Margin in hundredths of an inch, the unit of Margins, so 25 is a quarter inch on each
		/// side.
		/// </summary>
		private int marginValue = 25;


		/// <summary>
		/// Holds the page settings that the IChartPrintDocument members read and write.
		/// printDocument is brought in line with it only by UpdatePrintDocumentValues.
		/// </summary>
		private ChartPrintDocument chartPrintDocument;


		#region Designer Stuff
		private System.ComponentModel.IContainer components;
		private System.Drawing.Printing.PrintDocument printDocument;
		#endregion

		#region Class Declarations
		/// <summary>
		/// Raised by OnPageSetupEvent after this document's settings are reloaded, and exposed
		/// through UpdateEvent.
		/// </summary>
		protected event UpdatePublishPrintDocumentEventDelegate upateEvent;
		#endregion

		public PublishPrintDocument()
		{
			// This call is required by the Windows.Forms Designer.
			chartPrintDocument = new ChartPrintDocument();
			// InitializeComponent creates printDocument, so it must run before the margins below
			// are assigned to it.
			InitializeComponent();
			if (RegionInfo.CurrentRegion.IsMetric)
			{
				marginValue = 24;
			}
			printDocument.DefaultPageSettings.Margins = new Margins(marginValue, marginValue, marginValue, marginValue);
			// Seeds chartPrintDocument from the printer's defaults and the margins just set.
			UpdateMyValues();
		}

		public event UpdatePublishPrintDocumentEventDelegate UpdateEvent
		{
			add { upateEvent += value; }
			remove { upateEvent -= value; }
		}

		/// <summary>
		/// Get the new values from chartPrintDocument and set them in printDocument
		/// </summary>
		private void UpdatePrintDocumentValues()
		{
			try
			{
				Margins margin = chartPrintDocument.GetMargins();
				printDocument.DefaultPageSettings.Margins = margin;
				printDocument.DefaultPageSettings.Landscape = chartPrintDocument.Landscape;

				PaperSize paperSize = chartPrintDocument.GetPaperSize();
				// A nonzero RawKind names a standard paper, so the printer's list is searched by
				// kind. If nothing matches, the current paper size stays.
				if (paperSize.RawKind != 0)
				{
					for (int i = 0; i < printDocument.PrinterSettings.PaperSizes.Count; ++i)
					{
						PaperSize psize = printDocument.PrinterSettings.PaperSizes[i];
						if (psize.RawKind == paperSize.RawKind)
						{
							printDocument.DefaultPageSettings.PaperSize = psize;
							break;
						}
					}
				}
				else
				{
					// Custom paper (RawKind 0) is matched by its dimensions. chartPrintDocument
					// stores the size turned for orientation, so landscape swaps it back. For
					// example, a stored 1400 by 850 is compared as 850 by 1400 against the
					// printer's list.
					float width = chartPrintDocument.Landscape ? paperSize.Height : paperSize.Width;
					float height = chartPrintDocument.Landscape ? paperSize.Width : paperSize.Height;
					for (int i = 0; i < printDocument.PrinterSettings.PaperSizes.Count; ++i)
					{
						PaperSize psize = printDocument.PrinterSettings.PaperSizes[i];
						if (psize.Width == width && psize.Height == height)
						{
							printDocument.DefaultPageSettings.PaperSize = psize;
							break;
						}
					}
				}
				// Read after the paper is chosen, because the hard margins come from the updated
				// page settings.
				chartPrintDocument.HardMargin = new PointF(printDocument.DefaultPageSettings.HardMarginX, printDocument.DefaultPageSettings.HardMarginY);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Get the new values from printDocument and set them in chartPrintDocument
		/// </summary>
		private void UpdateMyValues()
		{
			try
			{
				PageSettings pageSettings = printDocument.DefaultPageSettings;
				chartPrintDocument.Landscape = pageSettings.Landscape;
				chartPrintDocument.HardMargin = new PointF(pageSettings.HardMarginX, pageSettings.HardMarginY);

				// Paper size.
				PaperSize ps = pageSettings.PaperSize;
				// A page setting with a zero dimension falls back to the printer's own default
				// paper.
				if (ps.Width == 0 || ps.Height == 0)
				{
					ps = printDocument.PrinterSettings.DefaultPageSettings.PaperSize;
				}

				PaperSize psize = new PaperSize();
				ChartPrintDocument.CopyPaperSize(ps, psize);
				// CopyPaperSize fills in the other fields. Width and height are then set so that a
				// landscape page is stored turned, which is the layout UpdatePrintDocumentValues
				// expects.
				if (!chartPrintDocument.Landscape)
				{
					psize.Width = ps.Width;
					psize.Height = ps.Height;
				}
				else
				{
					psize.Height = ps.Width;
					psize.Width = ps.Height;
				}
				chartPrintDocument.SetPaperSize(psize);
				chartPrintDocument.SetMargins(pageSettings.Margins);
			}
			catch (InvalidPrinterException)
			{
				// Reached when no usable printer is available. It falls back to no hard margin,
				// portrait orientation and quarter-inch margins. The paper is 8.27 by 11.69 inches
				// in metric regions and 8.5 by 11 inches elsewhere, since sizes are in hundredths
				// of an inch.
				chartPrintDocument.HardMargin = new PointF(0, 0);
				if (RegionInfo.CurrentRegion.IsMetric)
				{
					PaperSize psize = new PaperSize();
					psize.Width = 827;
					psize.Height = 1169;
					chartPrintDocument.SetPaperSize(psize);
				}
				else
				{
					PaperSize psize = new PaperSize();
					psize.Width = 850;
					psize.Height = 1100;

					chartPrintDocument.SetPaperSize(psize);
				}
				chartPrintDocument.SetMargins(new Margins(25, 25, 25, 25));
				chartPrintDocument.Landscape = false;
			}
			catch
			{
			}
		}

		public bool Landscape
		{
			get { return chartPrintDocument.Landscape; }
			set { chartPrintDocument.Landscape = value; }
		}

		/// <summary>
		/// The container creates a new presenter and sets it here, and the view links itself back
		/// so the presenter can reach it.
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
			get { return (_workItem); }
			set { _workItem = value; }
		}

		protected override void OnLoad(EventArgs e)
		{
			if (_presenter != null)
			{
				_presenter.OnViewReady();
			}
		}
		#region public members

		public System.Drawing.Printing.PrintDocument PrintDocument
		{
			get
			{
				// Pushes the current chartPrintDocument settings first, so callers always receive
				// up-to-date page settings.
				UpdatePrintDocumentValues();
				return printDocument;
			}

		}
		#endregion
		#region private methods

		private void printDocument_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			UpdatePrintDocumentValues();

			// FromPage is one-based and is 0 when no range is chosen. FromPage 3 starts at index
			// 2, while 0 gives -1, which is clamped to the first page.
			currentPage = printDocument.PrinterSettings.FromPage - 1;


			if (currentPage < 0)
				currentPage = 0;
		}

		private void printDocument_EndPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			currentPage = 0;
		}

		private void printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			// Takes the pages from the regular preview view if it is registered, and otherwise
			// from the quick-print one.
			var _publishDetailsPreviewView =
			(IPublishDetailsPreviewView)WorkItem.Items["PublishDetailsPreviewView"];
			if (_publishDetailsPreviewView == null)
				_publishDetailsPreviewView =
			   (IPublishDetailsPreviewView)WorkItem.Items["PublishDetailsPreviewViewForQuickPrint"];
			var pages = _publishDetailsPreviewView.Pages;
			Matrix mxForHMargins = new System.Drawing.Drawing2D.Matrix();
			PointF hardMargin = chartPrintDocument.HardMargin;

			// Shifts drawing up and left by the printer's hard margin, dividing by 100 to turn
			// hundredths of an inch into inches. This makes positions measured from the paper edge
			// land correctly on a printable area that starts at the hard margin.
			mxForHMargins.Translate(-hardMargin.X / 100, -hardMargin.Y / 100);

			bool morePages = true;

			try
			{
				Graphics graphics = e.Graphics;
				// Saved so that the page's setup and the combined transform do not carry over into
				// the next page.
				System.Drawing.Drawing2D.GraphicsState state = graphics.Save();

				pages[currentPage].SetupGraphics(graphics);
				// Multiply prepends graphics.Transform by default, so the hard-margin shift is
				// applied after the page's own transform.
				mxForHMargins.Multiply(graphics.Transform);
				graphics.Transform = mxForHMargins;

				DrawableEventArgs args = new DrawableEventArgs(e, e.Graphics);

				// The page bounds travel in the args as the clip rectangle and are removed once
				// the page is drawn.
				args.Add(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PAGE_CLIP_RECT, pages[currentPage].Bounds);
				pages[currentPage].Draw(sender, args);

				graphics.Restore(state);
				args.Remove(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PAGE_CLIP_RECT);
				currentPage++;
				// ToPage is one-based and is 0 when no range was chosen. Printing stops after it
				// or after the last page, whichever comes first.
				if ((printDocument.PrinterSettings.ToPage > 0 && currentPage > printDocument.PrinterSettings.ToPage - 1) || currentPage >= pages.Count)
					morePages = false;
			}
			catch (Exception)
			{
				// Any failure while drawing, including an index past the page list, ends the job
				// instead of asking for another page.
				morePages = false;
			}

			e.HasMorePages = morePages;
		}

		private void printDocument_QueryPageSettings(object sender, System.Drawing.Printing.QueryPageSettingsEventArgs e)
		{
		}


		#endregion

		[EventSubscription("PageSetupEvent", Thread = ThreadOption.UserInterface)]
		public void OnPageSetupEvent(object sender, FTM.Shared.EventArgs<IChartPrintDocument> eventArgs)
		{
			// Page setup events are broadcast, so only the event carrying this instance reloads
			// values and notifies UpdateEvent subscribers.
			if (eventArgs.Data == this)
			{
				UpdateMyValues();
				if (upateEvent != null)
				{
					ChartPrintDocumentEventArgs args = new ChartPrintDocumentEventArgs(this);
					upateEvent(args);
				}
			}
		}

		#region IChartPrintDocument Members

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

		public List<Metafile> SendToWMF()
		{
			// Reads only the regular preview view, not the quick-print one.
			var pages = ((IPublishDetailsPreviewView)WorkItem.Items["PublishDetailsPreviewView"]).Pages;

			List<Metafile> ListWMF = new List<Metafile>();
			try
			{
				for (int p = 0; p < pages.Count; p++)
				{
					// A screen graphics handle serves as the reference device for each metafile.
					Graphics gTemp = this.CreateGraphics();

					IntPtr hdc = gTemp.GetHdc();
					SizeF szPage = this.PaperSizeInInches;
					// Page inches times 96 give the frame in pixels, so 8.5 by 11 inches becomes
					// 816 by 1056.
					szPage.Width *= 96;
					szPage.Height *= 96;

					RectangleF rect = new RectangleF(new PointF(0, 0), szPage);
					Metafile metafile = new Metafile(hdc, rect, MetafileFrameUnit.Pixel);
					gTemp.ReleaseHdc(hdc);
					gTemp.Dispose();


					// set up the printing graphics for the meta file
					// need a new graphics object
					gTemp = Graphics.FromImage(metafile);
					pages[p].SetupGraphics(gTemp);
					DrawableEventArgs args = new DrawableEventArgs(gTemp);

					args.Add(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PAGE_CLIP_RECT, pages[p].Bounds);
					pages[p].Draw(this, args);
					args.Remove(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PAGE_CLIP_RECT);
					gTemp.Dispose();

					ListWMF.Add(metafile);
				}
			}
			catch (Exception)
			{
			}
			// An exception stops the loop, and the metafiles made so far are returned.
			return ListWMF;
		}

		public List<Bitmap> SendToBitmap()
		{
			var pages = ((IPublishDetailsPreviewView)WorkItem.Items["PublishDetailsPreviewView"]).Pages;

			List<Bitmap> ListWMF = new List<Bitmap>();
			// Renders at 96 × 2 = 192 dots per inch, so 8.5 by 11 inches becomes 1632 by 2112
			// pixels.
			const float PAGE_MEASUREMENT_CONSTANT = 96 * 2;
			try
			{
				for (int p = 0; p < pages.Count; p++)
				{
					SizeF szPage = this.PaperSizeInInches;
					szPage.Width *= PAGE_MEASUREMENT_CONSTANT;
					szPage.Height *= PAGE_MEASUREMENT_CONSTANT;
					Size imageSize = GraphicsUtils.ConvertSize(szPage);
					Bitmap bitmap = new Bitmap(imageSize.Width, imageSize.Height, PixelFormat.Format32bppArgb);
					// Stored on the bitmap so that its pixel size maps back to the page size in
					// inches.
					bitmap.SetResolution(PAGE_MEASUREMENT_CONSTANT, PAGE_MEASUREMENT_CONSTANT);

					Graphics gTemp = Graphics.FromImage(bitmap);

					pages[p].SetupGraphics(gTemp);
					DrawableEventArgs args = new DrawableEventArgs(gTemp);

					args.Add(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PAGE_CLIP_RECT, pages[p].Bounds);
					pages[p].Draw(this, args);
					args.Remove(FTM.Charting.Shared.Containers.EventArgs.EventArgConstants.PAGE_CLIP_RECT);
					gTemp.Dispose();

					ListWMF.Add(bitmap);
				}
			}
			catch (Exception)
			{
			}
			return ListWMF;
		}


		public virtual Bitmap GetPageAsBitMap(int pageNumber, float resolution)
		{
			// pageNumber is a zero-based index into the regular preview view's pages.
			var pages = ((IPublishDetailsPreviewView)WorkItem.Items["PublishDetailsPreviewView"]).Pages;

			return (GetPageAsBitMap(pages[pageNumber], resolution));
		}

		public virtual Bitmap GetPageAsBitMap(Page page, float resolution)
		{
			// Defaults to 32 bits per pixel.
			return chartPrintDocument.GetPageAsBitMap(page, resolution, PixelDepth.BPP32Bit);
		}

		public virtual Bitmap GetPageAsBitMap(Page page, float resolution, PixelDepth pixelDepth)
		{
			return chartPrintDocument.GetPageAsBitMap(page, resolution, pixelDepth);
		}

		public virtual void DrawPage(Page page, Graphics graphics)
		{
			chartPrintDocument.DrawPage(page, graphics);
		}

		public void StreamPageAsEMF(Page page, Stream stream)
		{
			chartPrintDocument.StreamPageAsEMF(page, stream);
		}

		public int PageCount()
		{
			// Uses the same fallback between the two preview views as PrintPage.
			var _publishDetailsPreviewView =
			(IPublishDetailsPreviewView)WorkItem.Items["PublishDetailsPreviewView"];
			if (_publishDetailsPreviewView == null)
				_publishDetailsPreviewView =
			   (IPublishDetailsPreviewView)WorkItem.Items["PublishDetailsPreviewViewForQuickPrint"];

			return _publishDetailsPreviewView.Pages.Count;
		}

		public void Set(IChartPrintDocument src)
		{
			chartPrintDocument.Set(src);
			// Pushes the copied settings on to printDocument at once.
			UpdatePrintDocumentValues();
		}

		public void Set(string xml)
		{
			XmlDocUtil xmlDoc = new XmlDocUtil(xml);
			Set(xmlDoc);
		}

		public void Set(XmlDocUtil xmlDocUtil)
		{
			// Unlike Set(IChartPrintDocument), this does not update printDocument. The new values
			// reach it the next time PrintDocument is read or printing begins.
			chartPrintDocument.Set((XmlDocUtil)xmlDocUtil);
		}

		public string GetXML()
		{
			return chartPrintDocument.GetXML();
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishPrintDocument));
			this.printDocument = new System.Drawing.Printing.PrintDocument();
			this.SuspendLayout();
			// 
			// printDocument
			// 
			this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
			this.printDocument.QueryPageSettings += new System.Drawing.Printing.QueryPageSettingsEventHandler(this.printDocument_QueryPageSettings);
			this.printDocument.EndPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument_EndPrint);
			this.printDocument.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument_BeginPrint);
			// 
			// PublishPrintDocument
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Name = "PublishPrintDocument";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}
		#endregion
	}

	/// <summary>
	/// Event data for UpdateEvent, carrying the print document whose settings changed.
	/// </summary>
	public class ChartPrintDocumentEventArgs : FTM.Charting.Shared.Containers.EventArgs.StringDictionaryEventArgs
	{
		protected IChartPrintDocument chartPrintDoc;

		public ChartPrintDocumentEventArgs(IChartPrintDocument pubPrintDoc)
		{
			chartPrintDoc = pubPrintDoc;
		}

		public IChartPrintDocument ChartPrintDocument
		{
			get { return chartPrintDoc; }
		}
	}
}
