// Stand-in for DevExpress printing (DevExpress.XtraPrinting): the printing system that holds a
// report's laid-out pages and writes them out: PDF through the PDF engine stand-in (Pdf.cs), RTF
// and HTML (a paragraph per printed line), CSV (a row per printed line, its texts as cells), plain
// text and images through System.Drawing; printing goes to System.Drawing.Printing's document; an
// export command asks for its file in a save dialog. Also the look values the report controls
// carry (padding, borders, alignment, image sizing).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.Pdf;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraPrinting
{
    [Flags]
    public enum BorderSide { None = 0, Left = 1, Top = 2, Right = 4, Bottom = 8, All = 15 }

    public enum BorderDashStyle { Solid, Dot }

    public enum TextAlignment
    {
        TopLeft = 1, TopCenter = 2, TopRight = 4, MiddleLeft = 16, MiddleCenter = 32, MiddleRight = 64,
        BottomLeft = 256, BottomCenter = 512, BottomRight = 1024, TopJustify = 2048, MiddleJustify = 4096, BottomJustify = 8192
    }

    public enum ImageSizeMode { Normal, StretchImage, AutoSize, CenterImage, ZoomImage }

    public enum PrintingSystemCommand { None, ExportPdf, ExportRtf, ExportCsv, ExportHtm, ExportTxt, ExportGraphic, ExportMht, Print, PrintDirect, SendPdf, SendCsv, SendGraphic, SendMail }

    /// <summary>
    /// The order a multi-column band fills its columns in.
    /// </summary>
    public enum ColumnLayout { DownThenAcross, AcrossThenDown }

    public enum CommandVisibility { None }

    public struct PaddingInfo
    {
        public PaddingInfo(int left, int right, int top, int bottom) : this(left, right, top, bottom, 100F) { }
        public PaddingInfo(int left, int right, int top, int bottom, float dpi) { Left = left; Right = right; Top = top; Bottom = bottom; Dpi = dpi; }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
        public float Dpi { get; set; }
        public int All { get => Left; set { Left = Right = Top = Bottom = value; } }
    }

    /// <summary>
    /// Something printed on a page: a control's text, lines and borders at a place in report
    /// units (hundredths of an inch).
    /// </summary>
    public class PageItem
    {
        public PageItem(XRControl source, RectangleF bounds)
        {
            Source = source;
            Bounds = bounds;
            Text = source is XRLine || source is XRPictureBox ? null : source.Text;
        }
        public XRControl Source { get; }
        public RectangleF Bounds { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// Something laid out in the document (a page here): its rectangle and whether drawing it
    /// clips to a given rectangle.
    /// </summary>
    public class BrickBase
    {
        public bool NoClip { get; set; }
        public virtual RectangleF Rect => RectangleF.Empty;
    }

    public class Page : BrickBase
    {
        public Page() { }
        public Page(int width, int height) { ReportSize = new Size(width, height); }

        /// <summary>
        /// The page's size in report units (hundredths of an inch), in which its items are laid out.
        /// </summary>
        internal Size ReportSize { get; } = new Size(850, 1100);

        /// <summary>
        /// The page's size in document units (1/300 inch), as bricks are measured.
        /// </summary>
        public Size PageSize => new Size(ReportSize.Width * DocumentUnits, ReportSize.Height * DocumentUnits);

        internal const int DocumentUnits = 3;
        public List<PageItem> Items { get; } = new List<PageItem>();
        public int Index { get; internal set; }
        /// <summary>
        /// The page's margins (the stand-in lays pages out inside the report's margins, so the
        /// page itself has none).
        /// </summary>
        public Margins MarginsF { get; } = new Margins(0, 0, 0, 0);
        public override RectangleF Rect => new RectangleF(PointF.Empty, PageSize);
    }

    public class PageList : List<Page>
    {
        public new void Add(Page page) { page.Index = Count; base.Add(page); }
        public new void AddRange(IEnumerable<Page> pages) { foreach (var p in pages) Add(p); }
        public Page First => Count > 0 ? this[0] : null;
    }

    public class PrintingDocument
    {
        private readonly PrintingSystemBase _ps;
        internal PrintingDocument(PrintingSystemBase ps) { _ps = ps; }
        public int PageCount => _ps.Pages.Count;
        public string Name { get; set; }
        public bool IsEmpty => _ps.Pages.Count == 0;
        public List<BookmarkNode> BookmarkNodes { get; } = new List<BookmarkNode>();
    }

    /// <summary>
    /// A page of the document and a place on it.
    /// </summary>
    public class BrickPagePair
    {
        public BrickPagePair(int pageIndex) { PageIndex = pageIndex; }
        public int PageIndex { get; }
    }

    /// <summary>
    /// A bookmark of the document: its text and the page it points at.
    /// </summary>
    public class BookmarkNode
    {
        public BookmarkNode(string text, BrickPagePair pair) { Text = text; Pair = pair; }
        public string Text { get; }
        public BrickPagePair Pair { get; }
        public int PageIndex => Pair?.PageIndex ?? -1;
    }

    public class PagePaintEventArgs : EventArgs
    {
        public PagePaintEventArgs(Page page) { Page = page; }
        public Page Page { get; }
    }

    public delegate void PagePaintEventHandler(object sender, PagePaintEventArgs e);

    public class PrintingSystemBase : IDisposable
    {
        private readonly Dictionary<PrintingSystemCommand, CommandVisibility> _visibility = new Dictionary<PrintingSystemCommand, CommandVisibility>();

        public PrintingSystemBase() { Document = new PrintingDocument(this); }

        public PageList Pages { get; } = new PageList();
        public ExportOptions ExportOptions { get; } = new ExportOptions();
        public PrintingDocument Document { get; }
        public bool ShowPrintStatusDialog { get; set; }
        public Watermark Watermark { get; } = new Watermark();
        public PageSettings PageSettings { get; } = new PageSettings();

        public Page CreatePage() => new Page();

        /// <summary>
        /// Raised for each page once it is drawn; the stand-in draws a page when the report lays it out.
        /// </summary>
        public event PagePaintEventHandler AfterPagePaint;

        /// <summary>
        /// Raised for each page as it is drawn for output (exported as PDF or an image, or printed).
        /// </summary>
        public event PagePaintEventHandler BeforePagePaint;

        internal void RaiseAfterPagePaint(Page page) => AfterPagePaint?.Invoke(this, new PagePaintEventArgs(page));

        private void RaiseBeforePagePaint(Page page) => BeforePagePaint?.Invoke(this, new PagePaintEventArgs(page));

        /// <summary>
        /// The bounds of the document's pages (the first page's size).
        /// </summary>
        public Rectangle PageBounds => new Rectangle(Point.Empty, Pages.First?.ReportSize ?? new Page().ReportSize);

        public void SetCommandVisibility(PrintingSystemCommand command, CommandVisibility visibility) => _visibility[command] = visibility;
        public void SetCommandVisibility(PrintingSystemCommand[] commands, CommandVisibility visibility) { foreach (var c in commands) _visibility[c] = visibility; }

        /// <summary>
        /// Runs a command: an export asks for its file (a save dialog named after the document)
        /// and writes it; a send writes the file into the temp folder for the mail program (a
        /// host the stand-in has not); printing goes to the default printer.
        /// </summary>
        public void ExecCommand(PrintingSystemCommand command) => ExecCommand(command, new object[0]);

        public void ExecCommand(PrintingSystemCommand command, object[] args)
        {
            var path = args != null && args.Length > 0 ? args[0] as string : null;
            switch (command)
            {
                case PrintingSystemCommand.ExportPdf: Export(path, "PDF (*.pdf)|*.pdf", ExportToPdf); break;
                case PrintingSystemCommand.ExportRtf: Export(path, "RTF (*.rtf)|*.rtf", ExportToRtf); break;
                case PrintingSystemCommand.ExportCsv: Export(path, "CSV (*.csv)|*.csv", ExportToCsv); break;
                case PrintingSystemCommand.ExportHtm: Export(path, "HTML (*.html)|*.html", ExportToHtml); break;
                case PrintingSystemCommand.ExportTxt: Export(path, "Text (*.txt)|*.txt", ExportToText); break;
                case PrintingSystemCommand.ExportGraphic: Export(path, "PNG (*.png)|*.png", ExportToImage); break;
                case PrintingSystemCommand.SendPdf: ExportToPdf(path ?? TempPath(".pdf")); break;
                case PrintingSystemCommand.SendCsv: ExportToCsv(path ?? TempPath(".csv")); break;
                case PrintingSystemCommand.SendGraphic: ExportToImage(path ?? TempPath(".png")); break;
                case PrintingSystemCommand.Print:
                case PrintingSystemCommand.PrintDirect: Print(null); break;
            }
        }

        private void Export(string path, string filter, Action<string> export)
        {
            if (path == null)
            {
                using (var dialog = new System.Windows.Forms.SaveFileDialog { Filter = filter, FileName = Document.Name ?? string.Empty })
                {
                    if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                    path = dialog.FileName;
                }
            }
            export(path);
        }

        private string TempPath(string extension)
        {
            var name = string.IsNullOrEmpty(Document.Name) ? "Document" : string.Concat(Document.Name.Split(Path.GetInvalidFileNameChars()));
            return Path.Combine(Path.GetTempPath(), name + extension);
        }

        private const float ToPoints = 72F / 100F;
        private const float ToPixels96 = 96F / 100F;

        public void ExportToPdf(string path) => ExportToPdf(path, ExportOptions.Pdf);

        public void ExportToPdf(string path, PdfExportOptions options)
        {
            using (var processor = new PdfDocumentProcessor())
            {
                processor.CreateEmptyDocument(path, new PdfSaveOptions(), new PdfCreationOptions { Compatibility = options.PdfACompatible ? PdfCompatibility.PdfA2b : PdfCompatibility.Pdf });
                processor.Document.Title = options.DocumentOptions.Title;
                processor.Document.Author = options.DocumentOptions.Author;
                processor.Document.Subject = options.DocumentOptions.Subject;
                processor.Document.Keywords = options.DocumentOptions.Keywords;
                processor.Document.Creator = options.DocumentOptions.Application;
                foreach (var index in PageRangeIndices(options.PageRange))
                {
                    var page = Pages[index];
                    RaiseBeforePagePaint(page);
                    using (var g = processor.CreateGraphics())
                    {
                        foreach (var item in page.Items)
                            DrawPdf(g, item);
                        processor.RenderNewPage(new PdfRectangle(0, 0, page.ReportSize.Width * ToPoints, page.ReportSize.Height * ToPoints), g);
                    }
                }
            }
        }

        private IEnumerable<int> PageRangeIndices(string range)
        {
            return string.IsNullOrEmpty(range) ? Enumerable.Range(0, Pages.Count) : DevExpress.Printing.Native.PageRangeParser.GetIndices(range, Pages.Count);
        }

        private static RectangleF Scale(RectangleF r, float f) => new RectangleF(r.X * f, r.Y * f, r.Width * f, r.Height * f);

        private static void DrawPdf(PdfGraphics g, PageItem item)
        {
            var c = item.Source;
            var r = Scale(item.Bounds, ToPixels96);
            if (!c.BackColor.IsEmpty && c.BackColor.A > 0 && c.BackColor != Color.Transparent)
                using (var b = new SolidBrush(c.BackColor)) g.FillRectangle(b, r);
            if (c is XRLine line)
            {
                using (var pen = new Pen(c.EffectiveForeColor, line.LineWidth * ToPixels96))
                {
                    if (line.LineDirection == LineDirection.Vertical) g.DrawLine(pen, r.X + r.Width / 2, r.Top, r.X + r.Width / 2, r.Bottom);
                    else if (line.LineDirection == LineDirection.Slant) g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
                    else if (line.LineDirection == LineDirection.BackSlant) g.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
                    else g.DrawLine(pen, r.Left, r.Y + r.Height / 2, r.Right, r.Y + r.Height / 2);
                }
            }
            else if (c is XRPictureBox pic && pic.Image != null)
                g.DrawImage(pic.Image, r);
            if (!string.IsNullOrEmpty(item.Text))
            {
                var format = new PdfStringFormat
                {
                    Alignment = Horizontal(c.TextAlignment) == StringAlignment.Center ? PdfStringAlignment.Center : Horizontal(c.TextAlignment) == StringAlignment.Far ? PdfStringAlignment.Far : PdfStringAlignment.Near,
                    LineAlignment = Vertical(c.TextAlignment) == StringAlignment.Center ? PdfStringAlignment.Center : Vertical(c.TextAlignment) == StringAlignment.Far ? PdfStringAlignment.Far : PdfStringAlignment.Near,
                    FormatFlags = c.WordWrap ? PdfStringFormatFlags.None : PdfStringFormatFlags.NoWrap
                };
                var text = new RectangleF(r.X + c.Padding.Left * ToPixels96, r.Y + c.Padding.Top * ToPixels96,
                    Math.Max(1, r.Width - (c.Padding.Left + c.Padding.Right) * ToPixels96), Math.Max(1, r.Height - (c.Padding.Top + c.Padding.Bottom) * ToPixels96));
                using (var brush = new SolidBrush(c.EffectiveForeColor))
                    g.DrawString(item.Text, c.EffectiveFont, brush, text, format);
            }
            if (c.Borders != BorderSide.None)
            {
                var color = c.BorderColor.IsEmpty ? Color.Black : c.BorderColor;
                using (var pen = new Pen(color, c.BorderWidth * ToPixels96))
                {
                    if ((c.Borders & BorderSide.Left) != 0) g.DrawLine(pen, r.Left, r.Top, r.Left, r.Bottom);
                    if ((c.Borders & BorderSide.Top) != 0) g.DrawLine(pen, r.Left, r.Top, r.Right, r.Top);
                    if ((c.Borders & BorderSide.Right) != 0) g.DrawLine(pen, r.Right, r.Top, r.Right, r.Bottom);
                    if ((c.Borders & BorderSide.Bottom) != 0) g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Bottom);
                }
            }
        }

        private static StringAlignment Horizontal(TextAlignment a)
        {
            if ((a & (TextAlignment.TopCenter | TextAlignment.MiddleCenter | TextAlignment.BottomCenter)) != 0) return StringAlignment.Center;
            if ((a & (TextAlignment.TopRight | TextAlignment.MiddleRight | TextAlignment.BottomRight)) != 0) return StringAlignment.Far;
            return StringAlignment.Near;
        }

        private static StringAlignment Vertical(TextAlignment a)
        {
            if ((a & (TextAlignment.MiddleLeft | TextAlignment.MiddleCenter | TextAlignment.MiddleRight | TextAlignment.MiddleJustify)) != 0) return StringAlignment.Center;
            if ((a & (TextAlignment.BottomLeft | TextAlignment.BottomCenter | TextAlignment.BottomRight | TextAlignment.BottomJustify)) != 0) return StringAlignment.Far;
            return StringAlignment.Near;
        }

        /// <summary>
        /// The printed texts grouped into lines: items whose tops are within a line's height of
        /// each other share a line, left to right.
        /// </summary>
        private IEnumerable<List<PageItem>> Lines()
        {
            foreach (var page in Pages)
            {
                var items = page.Items.Where(i => !string.IsNullOrEmpty(i.Text)).OrderBy(i => i.Bounds.Top).ThenBy(i => i.Bounds.Left).ToList();
                var line = new List<PageItem>();
                float top = float.MinValue;
                foreach (var item in items)
                {
                    if (line.Count > 0 && item.Bounds.Top - top > 2)
                    {
                        yield return line.OrderBy(i => i.Bounds.Left).ToList();
                        line = new List<PageItem>();
                    }
                    if (line.Count == 0) top = item.Bounds.Top;
                    line.Add(item);
                }
                if (line.Count > 0) yield return line.OrderBy(i => i.Bounds.Left).ToList();
            }
        }

        public void ExportToCsv(string path) => File.WriteAllText(path, Csv(), Encoding.UTF8);

        public void ExportToCsv(Stream stream)
        {
            var bytes = Encoding.UTF8.GetBytes(Csv());
            stream.Write(bytes, 0, bytes.Length);
        }

        private string Csv()
        {
            var sep = string.IsNullOrEmpty(ExportOptions.Csv.Separator) ? "," : ExportOptions.Csv.Separator;
            var sb = new StringBuilder();
            foreach (var line in Lines())
                sb.AppendLine(string.Join(sep, line.Select(i => "\"" + i.Text.Replace("\"", "\"\"") + "\"")));
            return sb.ToString();
        }

        public void ExportToText(string path)
        {
            File.WriteAllLines(path, Lines().Select(l => string.Join("\t", l.Select(i => i.Text))), Encoding.UTF8);
        }

        /// <summary>
        /// The pages' text as paragraphs, one a printed line (its texts in a line's order), each
        /// page in a block of its own.
        /// </summary>
        public void ExportToHtml(string path)
        {
            var sb = new StringBuilder("<html><head><meta charset=\"utf-8\"><title>").Append(System.Net.WebUtility.HtmlEncode(Document.Name ?? string.Empty)).Append("</title></head><body>\n");
            var lines = Lines().ToList();
            foreach (var page in Pages)
            {
                sb.Append("<div style=\"page-break-after:always\">\n");
                foreach (var line in lines.Where(l => page.Items.Contains(l[0])))
                    sb.Append("<p>").Append(string.Join(" ", line.Select(i => System.Net.WebUtility.HtmlEncode(i.Text).Replace("\n", "<br/>")))).Append("</p>\n");
                sb.Append("</div>\n");
            }
            sb.Append("</body></html>\n");
            File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
        }

        public void ExportToRtf(string path)
        {
            using (var stream = File.Create(path))
                ExportToRtf(stream);
        }

        public void ExportToRtf(Stream stream)
        {
            var sb = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Arial;}}\n");
            for (int p = 0; p < Pages.Count; p++)
            {
                if (p > 0) sb.Append("\\page\n");
                foreach (var line in Lines().Where(l => Pages[p].Items.Contains(l[0])))
                    sb.Append(string.Join("\\tab ", line.Select(i => RtfEscape(i.Text)))).Append("\\par\n");
            }
            sb.Append("}");
            var bytes = Encoding.ASCII.GetBytes(sb.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        private static string RtfEscape(string text)
        {
            var sb = new StringBuilder();
            foreach (var ch in text)
            {
                if (ch == '\\' || ch == '{' || ch == '}') sb.Append('\\').Append(ch);
                else if (ch == '\n') sb.Append("\\line ");
                else if (ch > 127) sb.Append("\\u").Append((int)ch).Append('?');
                else sb.Append(ch);
            }
            return sb.ToString();
        }

        public void ExportToImage(string path) => ExportToImage(path, ExportOptions.Image.Format);

        /// <summary>
        /// Draws the pages one under another into one image.
        /// </summary>
        public void ExportToImage(string path, ImageFormat format)
        {
            float scale = ExportOptions.Image.Resolution / 100F;
            int width = Pages.Count == 0 ? 1 : (int)(Pages.Max(p => p.ReportSize.Width) * scale);
            int height = Math.Max(1, (int)(Pages.Sum(p => p.ReportSize.Height) * scale));
            using (var bmp = new Bitmap(width, height))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.PageUnit = GraphicsUnit.Pixel;
                g.ScaleTransform(scale, scale);
                foreach (var page in Pages)
                {
                    RaiseBeforePagePaint(page);
                    DrawPage(g, page);
                    g.TranslateTransform(0, page.ReportSize.Height);
                }
                bmp.Save(path, format);
            }
        }

        private static void DrawPage(Graphics g, Page page)
        {
            foreach (var item in page.Items)
            {
                var c = item.Source;
                var r = item.Bounds;
                if (c is XRLine line)
                    using (var pen = new Pen(c.EffectiveForeColor, line.LineWidth))
                        if (line.LineDirection == LineDirection.Vertical) g.DrawLine(pen, r.X + r.Width / 2, r.Top, r.X + r.Width / 2, r.Bottom);
                        else g.DrawLine(pen, r.Left, r.Y + r.Height / 2, r.Right, r.Y + r.Height / 2);
                else if (c is XRPictureBox pic && pic.Image != null)
                    g.DrawImage(pic.Image, r);
                if (!string.IsNullOrEmpty(item.Text))
                    using (var brush = new SolidBrush(c.EffectiveForeColor))
                    using (var font = new Font(c.EffectiveFont.FontFamily, c.EffectiveFont.SizeInPoints * 100F / 72F, c.EffectiveFont.Style, GraphicsUnit.Pixel))
                        g.DrawString(item.Text, font, brush, r, new StringFormat { Alignment = Horizontal(c.TextAlignment), LineAlignment = Vertical(c.TextAlignment) });
                if (c.Borders != BorderSide.None)
                    using (var pen = new Pen(c.BorderColor.IsEmpty ? Color.Black : c.BorderColor, c.BorderWidth))
                        g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
            }
        }

        /// <summary>
        /// Prints the pages through System.Drawing.Printing's document.
        /// </summary>
        public void Print(string printerName)
        {
            using (var document = new PrintDocument())
            {
                if (!string.IsNullOrEmpty(printerName)) document.PrinterSettings.PrinterName = printerName;
                int index = 0;
                document.PrintPage += (s, e) =>
                {
                    e.Graphics.PageUnit = GraphicsUnit.Display;
                    RaiseBeforePagePaint(Pages[index]);
                    DrawPage(e.Graphics, Pages[index++]);
                    e.HasMorePages = index < Pages.Count;
                };
                if (Pages.Count > 0) document.Print();
            }
        }

        public void Dispose() { }
    }

    public class PrintingSystem : PrintingSystemBase { }
}

namespace DevExpress.XtraPrinting.Shape
{
    public class ShapeRectangle { }
}

namespace DevExpress.XtraPrinting.Drawing
{
    public enum ImageViewMode { Clip, Stretch, Zoom }

    /// <summary>
    /// A page's watermark: text or an image with its alignment, sizing, tiling and transparency.
    /// </summary>
    public class Watermark
    {
        public string Text { get; set; } = string.Empty;
        public Font Font { get; set; }
        public Color ForeColor { get; set; } = Color.Red;
        public int TextTransparency { get; set; } = 50;
        public Image Image { get; set; }
        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleCenter;
        public ImageViewMode ImageViewMode { get; set; }
        public bool ImageTiling { get; set; }
        public int ImageTransparency { get; set; }
        public bool ShowBehind { get; set; } = true;
        public string PageRange { get; set; }

        public void CopyFrom(Watermark source)
        {
            Text = source.Text; Font = source.Font; ForeColor = source.ForeColor; TextTransparency = source.TextTransparency;
            Image = source.Image; ImageAlign = source.ImageAlign; ImageViewMode = source.ImageViewMode; ImageTiling = source.ImageTiling;
            ImageTransparency = source.ImageTransparency; ShowBehind = source.ShowBehind; PageRange = source.PageRange;
        }
    }

    public class PageWatermark : Watermark { }
}
