// Stand-in for DevExpress's PDF engine (DevExpress.Pdf): the document processor, its page
// graphics and save options as the report exporter calls them. The work is handed on to PDFsharp:
// a page's graphics record the drawing calls (in 1/96 inch units, like the vendor's) and replay
// them onto a PDFsharp page when the page is rendered; the file is written when the processor
// is disposed. Page contents are left uncompressed and a text line Windows ANSI holds is one
// plain string, so a page's text can be read in the file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using SharpDocument = PdfSharp.Pdf.PdfDocument;

namespace DevExpress.Pdf
{
    public enum PdfDocumentPrintingPermissions { NotAllowed, LowQuality, Allowed }
    public enum PdfDocumentDataExtractionPermissions { NotAllowed, Accessibility, Allowed }
    public enum PdfDocumentInteractivityPermissions { NotAllowed, FormFillingAndSigning, Allowed }
    public enum PdfDocumentModificationPermissions { NotAllowed, DocumentAssembling, Allowed }
    public enum PdfCompatibility { Pdf, PdfA2b }

    public class PdfSignature
    {
        public PdfSignature(X509Certificate2 certificate) { Certificate = certificate; }
        public X509Certificate2 Certificate { get; }
    }

    public class PdfEncryptionOptions
    {
        public SecureString UserPassword { get; set; }
        public SecureString OwnerPassword { get; set; }
        public PdfDocumentPrintingPermissions PrintingPermissions { get; set; } = PdfDocumentPrintingPermissions.Allowed;
        public PdfDocumentDataExtractionPermissions DataExtractionPermissions { get; set; } = PdfDocumentDataExtractionPermissions.Allowed;
        public PdfDocumentInteractivityPermissions InteractivityPermissions { get; set; } = PdfDocumentInteractivityPermissions.Allowed;
        public PdfDocumentModificationPermissions ModificationPermissions { get; set; } = PdfDocumentModificationPermissions.Allowed;
    }

    public class PdfSaveOptions
    {
        public PdfSignature Signature { get; set; }
        public PdfEncryptionOptions EncryptionOptions { get; set; }
    }

    public class PdfCreationOptions
    {
        public PdfCompatibility Compatibility { get; set; }
    }

    /// <summary>
    /// A page area in points: left, bottom, right, top.
    /// </summary>
    public class PdfRectangle
    {
        public PdfRectangle(double left, double bottom, double right, double top)
        {
            Left = left; Bottom = bottom; Right = right; Top = top;
        }
        public double Left { get; }
        public double Bottom { get; }
        public double Right { get; }
        public double Top { get; }
        public double Width => Right - Left;
        public double Height => Top - Bottom;
    }

    /// <summary>
    /// Named by the exporter's aliases only.
    /// </summary>
    public class PdfPage { }

    /// <summary>
    /// The document's information entries.
    /// </summary>
    public class PdfDocument
    {
        public string Title { get; set; }
        public string Author { get; set; }
        public string Keywords { get; set; }
        public string Subject { get; set; }
        public string Creator { get; set; }
    }

    public enum PdfStringAlignment { Near, Center, Far }
    public enum PdfStringTrimming { None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }

    [Flags]
    public enum PdfStringFormatFlags
    {
        None = 0,
        NoWrap = 0x1000,
        LineLimit = 0x2000
    }

    public class PdfStringFormat : ICloneable
    {
        public static PdfStringFormat GenericDefault => new PdfStringFormat();

        public PdfStringAlignment Alignment { get; set; }
        public PdfStringAlignment LineAlignment { get; set; }
        public double LeadingMarginFactor { get; set; } = 1.0 / 6;
        public double TrailingMarginFactor { get; set; } = 1.0 / 6;
        public PdfStringTrimming Trimming { get; set; } = PdfStringTrimming.Character;
        public PdfStringFormatFlags FormatFlags { get; set; }

        public object Clone() => MemberwiseClone();
    }

    public class PdfDocumentProcessor : IDisposable
    {
        private SharpDocument _document;
        private string _path;
        private PdfSaveOptions _saveOptions;

        public PdfDocument Document { get; private set; }

        public void CreateEmptyDocument(string path, PdfSaveOptions saveOptions, PdfCreationOptions creationOptions)
        {
            PdfFontFiles.Register();
            _path = path;
            _saveOptions = saveOptions;
            _document = new SharpDocument();
            // page contents are written uncompressed, so a page's text can be read in the file
            _document.Options.CompressContentStreams = false;
            if (creationOptions?.Compatibility == PdfCompatibility.PdfA2b)
                _document.SetPdfA();
            Document = new PdfDocument();
        }

        public PdfGraphics CreateGraphics() => new PdfGraphics();

        /// <summary>
        /// Adds a page of the given size and draws what the graphics recorded onto it.
        /// </summary>
        public void RenderNewPage(PdfRectangle pageArea, PdfGraphics graphics)
        {
            var page = _document.AddPage();
            page.Width = XUnit.FromPoint(pageArea.Width);
            page.Height = XUnit.FromPoint(pageArea.Height);
            using (var gfx = XGraphics.FromPdfPage(page))
            {
                gfx.ScaleTransform(72.0 / 96.0, 72.0 / 96.0);
                graphics.Replay(gfx);
            }
        }

        private static string Plain(SecureString s) => s == null ? null : new System.Net.NetworkCredential(string.Empty, s).Password;

        private void ApplyEncryption(PdfEncryptionOptions e)
        {
            if (e == null || (e.UserPassword == null && e.OwnerPassword == null))
                return;
            var security = _document.SecuritySettings;
            if (e.UserPassword != null)
                security.UserPassword = Plain(e.UserPassword);
            if (e.OwnerPassword != null)
                security.OwnerPassword = Plain(e.OwnerPassword);
            security.PermitPrint = e.PrintingPermissions != PdfDocumentPrintingPermissions.NotAllowed;
            security.PermitFullQualityPrint = e.PrintingPermissions == PdfDocumentPrintingPermissions.Allowed;
            security.PermitExtractContent = e.DataExtractionPermissions == PdfDocumentDataExtractionPermissions.Allowed;
            security.PermitAnnotations = e.InteractivityPermissions == PdfDocumentInteractivityPermissions.Allowed;
            security.PermitFormsFill = e.InteractivityPermissions != PdfDocumentInteractivityPermissions.NotAllowed;
            security.PermitModifyDocument = e.ModificationPermissions == PdfDocumentModificationPermissions.Allowed;
            security.PermitAssembleDocument = e.ModificationPermissions != PdfDocumentModificationPermissions.NotAllowed;
        }

        /// <summary>
        /// Writes the file: information entries, encryption and signature from the save options.
        /// </summary>
        public void Dispose()
        {
            if (_document == null)
                return;
            try
            {
                if (_document.PageCount == 0)
                    _document.AddPage();
                _document.Info.Title = Document.Title ?? string.Empty;
                _document.Info.Author = Document.Author ?? string.Empty;
                _document.Info.Keywords = Document.Keywords ?? string.Empty;
                _document.Info.Subject = Document.Subject ?? string.Empty;
                _document.Info.Creator = Document.Creator ?? string.Empty;
                ApplyEncryption(_saveOptions?.EncryptionOptions);
                if (_saveOptions?.Signature?.Certificate != null)
                    PdfSharp.Pdf.Signatures.DigitalSignatureHandler.ForDocument(_document,
                        new PdfSharp.Pdf.Signatures.PdfSharpDefaultSigner(_saveOptions.Signature.Certificate, PdfSharp.Pdf.Signatures.PdfMessageDigestType.SHA256, null),
                        new PdfSharp.Pdf.Signatures.DigitalSignatureOptions());
                _document.Save(_path);
            }
            finally
            {
                _document.Dispose();
                _document = null;
            }
        }
    }

    /// <summary>
    /// Page graphics in 1/96 inch units with GDI+-style calls; the calls are kept and replayed on
    /// the page when it is rendered.
    /// </summary>
    public class PdfGraphics : IDisposable
    {
        private readonly List<Action<XGraphics>> _ops = new List<Action<XGraphics>>();
        private readonly Stack<XGraphicsState> _states = new Stack<XGraphicsState>();

        internal void Replay(XGraphics gfx)
        {
            foreach (var op in _ops)
                op(gfx);
        }

        private static XRect R(RectangleF r) => new XRect(r.X, r.Y, r.Width, r.Height);

        private static XColor C(Color c) => XColor.FromArgb(c.A, c.R, c.G, c.B);

        private static XBrush ToXBrush(Brush brush)
        {
            switch (brush)
            {
                case SolidBrush solid: return new XSolidBrush(C(solid.Color));
                case HatchBrush hatch: return new XSolidBrush(C(hatch.ForegroundColor));
                case LinearGradientBrush linear: return new XSolidBrush(C(linear.LinearColors[0]));
                default: return null;
            }
        }

        private static XPen ToXPen(Pen pen)
        {
            var xpen = new XPen(C(pen.Color), pen.Width);
            switch (pen.DashStyle)
            {
                case System.Drawing.Drawing2D.DashStyle.Dash: xpen.DashStyle = XDashStyle.Dash; break;
                case System.Drawing.Drawing2D.DashStyle.Dot: xpen.DashStyle = XDashStyle.Dot; break;
                case System.Drawing.Drawing2D.DashStyle.DashDot: xpen.DashStyle = XDashStyle.DashDot; break;
                case System.Drawing.Drawing2D.DashStyle.DashDotDot: xpen.DashStyle = XDashStyle.DashDotDot; break;
            }
            return xpen;
        }

        /// <summary>
        /// The path flattened into polygons, one per figure.
        /// </summary>
        private static XGraphicsPath ToXPath(GraphicsPath path)
        {
            var xpath = new XGraphicsPath { FillMode = path.FillMode == FillMode.Winding ? XFillMode.Winding : XFillMode.Alternate };
            using (var flat = (GraphicsPath)path.Clone())
            {
                flat.Flatten();
                var points = flat.PathPoints;
                var types = flat.PathTypes;
                var figure = new List<XPoint>();
                for (int i = 0; i < points.Length; i++)
                {
                    if ((types[i] & 0x07) == 0 && figure.Count > 0)
                    {
                        xpath.AddPolygon(figure.ToArray());
                        figure.Clear();
                    }
                    figure.Add(new XPoint(points[i].X, points[i].Y));
                }
                if (figure.Count > 0)
                    xpath.AddPolygon(figure.ToArray());
            }
            return xpath;
        }

        public void DrawImage(Image image, RectangleF bounds)
        {
            var data = new MemoryStream();
            image.Save(data, System.Drawing.Imaging.ImageFormat.Png);
            _ops.Add(g =>
            {
                data.Position = 0;
                using (var ximage = XImage.FromStream(data))
                    g.DrawImage(ximage, R(bounds));
            });
        }

        public void DrawString(string text, Font font, SolidBrush brush, RectangleF layout, PdfStringFormat format)
        {
            var family = font.FontFamily.Name;
            // Font sizes are points; the page units are 1/96 inch.
            var emSize = font.SizeInPoints * 96.0 / 72.0;
            var style = (XFontStyleEx)((int)font.Style & 0x0F);
            var color = C(brush.Color);
            var fmt = (PdfStringFormat)format.Clone();
            _ops.Add(g =>
            {
                // text that Windows ANSI holds is written as plain strings, other text as glyphs
                var plain = text.All(ch => ch < 0x80 || (ch >= 0xA0 && ch <= 0xFF));
                var xfont = new XFont(family, emSize, style, new XPdfFontOptions(plain ? PdfSharp.Pdf.PdfFontEncoding.WinAnsi : PdfSharp.Pdf.PdfFontEncoding.Unicode));
                var xbrush = new XSolidBrush(color);
                if ((fmt.FormatFlags & PdfStringFormatFlags.NoWrap) != 0)
                {
                    var sf = new XStringFormat
                    {
                        Alignment = fmt.Alignment == PdfStringAlignment.Center ? XStringAlignment.Center
                            : fmt.Alignment == PdfStringAlignment.Far ? XStringAlignment.Far : XStringAlignment.Near,
                        LineAlignment = XLineAlignment.Near
                    };
                    g.DrawString(text, xfont, xbrush, R(layout), sf);
                }
                else
                {
                    DrawWrapped(g, text, xfont, xbrush, layout, fmt.Alignment);
                }
            });
        }

        /// <summary>
        /// Breaks the text into lines that fit the layout's width (at spaces, or inside a word
        /// longer than a line) and draws each line as one string, top down, while the lines fit
        /// the layout's height (the first line always).
        /// </summary>
        private static void DrawWrapped(XGraphics g, string text, XFont font, XBrush brush, RectangleF layout, PdfStringAlignment alignment)
        {
            var lineHeight = font.GetHeight();
            var y = (double)layout.Y;
            var sf = new XStringFormat
            {
                Alignment = alignment == PdfStringAlignment.Center ? XStringAlignment.Center
                    : alignment == PdfStringAlignment.Far ? XStringAlignment.Far : XStringAlignment.Near,
                LineAlignment = XLineAlignment.Near
            };
            foreach (var paragraph in text.Replace("\r\n", "\n").Split('\n'))
            {
                var line = string.Empty;
                foreach (var word in paragraph.Split(' '))
                {
                    var candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && g.MeasureString(candidate, font).Width > layout.Width)
                    {
                        if (!DrawLine(g, line, font, brush, layout, ref y, lineHeight, sf)) return;
                        candidate = word;
                    }
                    while (candidate.Length > 1 && g.MeasureString(candidate, font).Width > layout.Width)
                    {
                        int n = candidate.Length - 1;
                        while (n > 1 && g.MeasureString(candidate.Substring(0, n), font).Width > layout.Width) n--;
                        if (!DrawLine(g, candidate.Substring(0, n), font, brush, layout, ref y, lineHeight, sf)) return;
                        candidate = candidate.Substring(n);
                    }
                    line = candidate;
                }
                if (!DrawLine(g, line, font, brush, layout, ref y, lineHeight, sf)) return;
            }
        }

        private static bool DrawLine(XGraphics g, string line, XFont font, XBrush brush, RectangleF layout, ref double y, double lineHeight, XStringFormat sf)
        {
            if (y > layout.Y && y + lineHeight > layout.Bottom + 0.5)
                return false;
            if (line.Length > 0)
                g.DrawString(line, font, brush, new XRect(layout.X, y, layout.Width, lineHeight), sf);
            y += lineHeight;
            return true;
        }

        public void FillPath(Brush brush, GraphicsPath path)
        {
            var xbrush = ToXBrush(brush);
            if (xbrush == null) return;
            var xpath = ToXPath(path);
            _ops.Add(g => g.DrawPath(xbrush, xpath));
        }

        public void DrawPath(Pen pen, GraphicsPath path)
        {
            var xpen = ToXPen(pen);
            var xpath = ToXPath(path);
            _ops.Add(g => g.DrawPath(xpen, xpath));
        }

        public void DrawLine(Pen pen, float x1, float y1, float x2, float y2)
        {
            var xpen = ToXPen(pen);
            _ops.Add(g => g.DrawLine(xpen, x1, y1, x2, y2));
        }

        public void FillRectangle(Brush brush, RectangleF rect)
        {
            var xbrush = ToXBrush(brush);
            if (xbrush == null) return;
            _ops.Add(g => g.DrawRectangle(xbrush, R(rect)));
        }

        public void DrawRectangle(Pen pen, RectangleF rect)
        {
            var xpen = ToXPen(pen);
            _ops.Add(g => g.DrawRectangle(xpen, R(rect)));
        }

        public void SaveGraphicsState() => _ops.Add(g => _states.Push(g.Save()));

        public void RestoreGraphicsState() => _ops.Add(g => g.Restore(_states.Pop()));

        public void TranslateTransform(float dx, float dy) => _ops.Add(g => g.TranslateTransform(dx, dy));

        public void ScaleTransform(float sx, float sy) => _ops.Add(g => g.ScaleTransform(sx, sy));

        public void RotateTransform(float degrees) => _ops.Add(g => g.RotateTransform(degrees));

        public void IntersectClip(RectangleF rect) => _ops.Add(g => g.IntersectClip(R(rect)));

        public void Dispose() => _ops.Clear();
    }

    /// <summary>
    /// Where the system has no Windows fonts, font files are found by name in the usual font
    /// folders; a name with no file falls back to a sans-serif face that exists.
    /// </summary>
    internal class PdfFontFiles : IFontResolver
    {
        private static readonly object Lock = new object();
        private static Dictionary<string, string> _files;

        internal static void Register()
        {
            lock (Lock)
            {
                if (_files != null)
                    return;
                _files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                var folders = new[] { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts", "/usr/local/share/fonts",
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fonts") };
                foreach (var folder in folders.Where(f => !string.IsNullOrEmpty(f) && Directory.Exists(f)))
                    foreach (var file in Directory.EnumerateFiles(folder, "*.ttf", SearchOption.AllDirectories))
                        _files[Path.GetFileNameWithoutExtension(file).Replace(" ", "")] = file;
                if (GlobalFontSettings.FallbackFontResolver == null && GlobalFontSettings.FontResolver == null)
                    GlobalFontSettings.FallbackFontResolver = new PdfFontFiles();
            }
        }

        private static string Find(string name, bool bold, bool italic)
        {
            var suffix = bold && italic ? "BoldItalic" : bold ? "Bold" : italic ? "Italic" : "";
            var alt = bold && italic ? "BoldOblique" : italic ? "Oblique" : suffix;
            foreach (var candidate in new[] { name + "-" + suffix, name + suffix, name + "-" + alt, name + alt })
                if (_files.ContainsKey(candidate.TrimEnd('-')))
                    return candidate.TrimEnd('-');
            return null;
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            var name = (familyName ?? string.Empty).Replace(" ", "");
            var face = Find(name, bold, italic);
            if (face != null)
                return new FontResolverInfo(face);
            face = Find(name, false, false) ?? Find("DejaVuSans", bold, italic) ?? Find("DejaVuSans", false, false) ?? Find("LiberationSans-Regular", false, false) ?? _files.Keys.FirstOrDefault();
            return face == null ? null : new FontResolverInfo(face, bold, italic);
        }

        public byte[] GetFont(string faceName) => File.ReadAllBytes(_files[faceName]);
    }
}
