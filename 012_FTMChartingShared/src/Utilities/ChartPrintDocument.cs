using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Shared.XmlUtil;

namespace FTM.Charting.Shared.Utilities
{
    /// <summary>
    /// The print document of a chart. Paper sizes are saved with chart and report settings in one
    /// form: a PaperSize element with the name, the paper kind and the size in hundredths of an
    /// inch. A chart's page setup: the paper (kept turned to the orientation: a landscape paper is
    /// wider than high), its margins and the printer's hard margins, all in hundredths of an inch
    /// as the printing classes give them, and the chart's pages drawn to images.
    /// </summary>
    public class ChartPrintDocument : PrintDocument
    {
        private bool landscape;
        private PointF hardMargin;
        private PaperSize paperSize = PaperSizeFromXML(null);
        private Margins margins = new Margins(25, 25, 25, 25);

        public bool Landscape
        {
            get { return landscape; }
            set { landscape = value; }
        }

        /// <summary>
        /// Where the printer's printable area starts on the paper (hundredths of an inch).
        /// </summary>
        public PointF HardMargin
        {
            get { return hardMargin; }
            set { hardMargin = value; }
        }

        public void SetPaperSize(PaperSize paperSize)
        {
            PaperSize copy = new PaperSize();
            CopyPaperSize(paperSize, copy);
            this.paperSize = copy;
        }

        public PaperSize GetPaperSize()
        {
            return paperSize;
        }

        public void SetMargins(Margins margins)
        {
            this.margins = (Margins)margins.Clone();
        }

        public Margins GetMargins()
        {
            return (Margins)margins.Clone();
        }

        public PointF PaperOriginInInches
        {
            get { return new PointF(hardMargin.X / 100F, hardMargin.Y / 100F); }
        }

        public SizeF PaperSizeInInches
        {
            get { return new SizeF(paperSize.Width / 100F, paperSize.Height / 100F); }
        }

        public MarginsF MarginsInInches
        {
            get { return new MarginsF(margins.Left / 100F, margins.Right / 100F, margins.Top / 100F, margins.Bottom / 100F); }
        }

        /// <summary>
        /// The paper less its margins.
        /// </summary>
        public SizeF DrawingAreaSizeInInches
        {
            get
            {
                SizeF paper = PaperSizeInInches;
                MarginsF m = MarginsInInches;
                return new SizeF(paper.Width - m.Left - m.Right, paper.Height - m.Top - m.Bottom);
            }
        }

        /// <summary>
        /// Copies the name, kind and size of src into dest.
        /// </summary>
        public static void CopyPaperSize(PaperSize src, PaperSize dest)
        {
            dest.PaperName = src.PaperName;
            dest.RawKind = src.RawKind;
            dest.Width = src.Width;
            dest.Height = src.Height;
        }

        #region Pages

        /// <summary>
        /// Draws the page with its top left corner at the renderer's origin.
        /// </summary>
        public void DrawPage(Page page, IChartRenderer graphics)
        {
            page.SetupGraphics(graphics);
            page.Draw(this, graphics);
        }

        /// <summary>
        /// The page as an image at resolution dots per inch; MONO gives a one-bit image.
        /// </summary>
        public Bitmap GetPageAsBitMap(Page page, float resolution, PixelDepth pixelDepth)
        {
            SizeF size = page.Bounds.Size;
            PixelFormat format = pixelDepth == PixelDepth.MONO ? PixelFormat.Format24bppRgb : PixelDepthUtil.Convert(pixelDepth);
            Bitmap bitmap = new Bitmap(Math.Max(1, (int)Math.Ceiling(size.Width * resolution)), Math.Max(1, (int)Math.Ceiling(size.Height * resolution)), format);
            bitmap.SetResolution(resolution, resolution);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                using (IChartRenderer renderer = (IChartRenderer)ChartRendererWF.FromGraphics(graphics))
                {
                    DrawPage(page, renderer);
                }
            }
            if (pixelDepth == PixelDepth.MONO)
            {
                Bitmap mono = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), PixelFormat.Format1bppIndexed);
                bitmap.Dispose();
                return mono;
            }
            return bitmap;
        }

        /// <summary>
        /// Writes the page to stream as an enhanced metafile.
        /// </summary>
        public void StreamPageAsEMF(Page page, Stream stream)
        {
            using (Bitmap reference = new Bitmap(1, 1))
            using (Graphics referenceGraphics = Graphics.FromImage(reference))
            {
                IntPtr hdc = referenceGraphics.GetHdc();
                try
                {
                    RectangleF frame = new RectangleF(PointF.Empty, page.Bounds.Size);
                    using (Metafile metafile = new Metafile(stream, hdc, frame, MetafileFrameUnit.Inch, EmfType.EmfPlusDual))
                    using (Graphics graphics = Graphics.FromImage(metafile))
                    using (IChartRenderer renderer = (IChartRenderer)ChartRendererWF.FromGraphics(graphics))
                    {
                        DrawPage(page, renderer);
                    }
                }
                finally
                {
                    referenceGraphics.ReleaseHdc(hdc);
                }
            }
        }

        #endregion

        #region Saving

        /// <summary>
        /// Takes another document's page setup.
        /// </summary>
        public void Set(IChartPrintDocument src)
        {
            landscape = src.Landscape;
            hardMargin = src.HardMargin;
            SetPaperSize(src.GetPaperSize());
            SetMargins(src.GetMargins());
        }

        /// <summary>
        /// Reads what GetXML wrote (inside a chart's options XML); what is missing keeps its value.
        /// </summary>
        public void Set(XmlDocUtil xmlDocUtil)
        {
            string value;
            if (xmlDocUtil.GetXMLNodeValue("//PrintDocument/landscape", out value))
                landscape = bool.Parse(value);
            string paperXml;
            if (xmlDocUtil.GetNodeValueOuterXml("//PrintDocument/PaperSize", out paperXml))
                paperSize = PaperSizeFromXML(paperXml);
            int left = margins.Left, right = margins.Right, top = margins.Top, bottom = margins.Bottom;
            if (xmlDocUtil.GetXMLNodeValue("//PrintDocument/Margins/left", out value)) left = int.Parse(value, CultureInfo.InvariantCulture);
            if (xmlDocUtil.GetXMLNodeValue("//PrintDocument/Margins/right", out value)) right = int.Parse(value, CultureInfo.InvariantCulture);
            if (xmlDocUtil.GetXMLNodeValue("//PrintDocument/Margins/top", out value)) top = int.Parse(value, CultureInfo.InvariantCulture);
            if (xmlDocUtil.GetXMLNodeValue("//PrintDocument/Margins/bottom", out value)) bottom = int.Parse(value, CultureInfo.InvariantCulture);
            margins = new Margins(left, right, top, bottom);
        }

        public string GetXML()
        {
            StringBuilder sb = new StringBuilder("<PrintDocument>");
            sb.AppendFormat("<landscape>{0}</landscape>", landscape);
            sb.Append(PaperSizeXML(paperSize));
            sb.AppendFormat(CultureInfo.InvariantCulture, "<Margins><left>{0}</left><right>{1}</right><top>{2}</top><bottom>{3}</bottom></Margins>",
                margins.Left, margins.Right, margins.Top, margins.Bottom);
            sb.Append("</PrintDocument>");
            return sb.ToString();
        }

        #endregion

        public static string PaperSizeXML(PaperSize paperSize)
        {
            if (paperSize == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder("<PaperSize>");
            sb.AppendFormat("<name>{0}</name>", XmlDocUtil.EncodeXML(paperSize.PaperName ?? string.Empty));
            sb.AppendFormat(CultureInfo.InvariantCulture, "<rawKind>{0}</rawKind>", paperSize.RawKind);
            sb.AppendFormat(CultureInfo.InvariantCulture, "<width>{0}</width>", paperSize.Width);
            sb.AppendFormat(CultureInfo.InvariantCulture, "<height>{0}</height>", paperSize.Height);
            sb.Append("</PaperSize>");
            return sb.ToString();
        }

        /// <summary>
        /// Reads the first PaperSize element of xml. Without one, the region's usual paper: A4
        /// where the metric system is used, US Letter elsewhere.
        /// </summary>
        public static PaperSize PaperSizeFromXML(string xml)
        {
            XmlNode node = string.IsNullOrEmpty(xml) ? null : new XmlDocUtil(xml).GetXMLNode("//PaperSize");
            if (node == null)
            {
                return RegionInfo.CurrentRegion.IsMetric ? new PaperSize("A4", 827, 1169) : new PaperSize("Letter", 850, 1100);
            }
            PaperSize paperSize = new PaperSize(XmlDocUtil.DecodeXML(node.SelectSingleNode("name")?.InnerText ?? string.Empty),
                int.Parse(node.SelectSingleNode("width").InnerText, CultureInfo.InvariantCulture),
                int.Parse(node.SelectSingleNode("height").InnerText, CultureInfo.InvariantCulture));
            XmlNode rawKind = node.SelectSingleNode("rawKind");
            if (rawKind != null)
            {
                paperSize.RawKind = int.Parse(rawKind.InnerText, CultureInfo.InvariantCulture);
            }
            return paperSize;
        }
    }
}
