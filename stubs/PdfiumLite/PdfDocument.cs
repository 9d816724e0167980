// Stand-in for PdfiumLite (a PDF reader over the PDFium engine) and its WPF rendering extension:
// only the members ImageUtils.CreateThumbnailPdf calls. There is no PDF engine behind it, so no
// document opens: OpenPdfDocument throws, which the thumbnail code catches and answers with no
// thumbnail.
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace PdfiumLite
{
    public sealed class PdfDocument : IDisposable
    {
        private PdfDocument()
        {
        }

        public static PdfDocument OpenPdfDocument(string fileName)
        {
            throw new NotSupportedException("No PDF engine: '" + fileName + "' cannot be opened.");
        }

        public int PagesCount => Pages.Count;

        public IReadOnlyList<PdfPage> Pages { get; } = new List<PdfPage>();

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A page's size in points (1/72 inch).
    /// </summary>
    public sealed class PdfPage
    {
        public double PointWidth { get; }

        public double PointHeight { get; }
    }
}

namespace PdfiumLiteWPFExtensions
{
    using PdfiumLite;

    public static class PdfPageExtensions
    {
        /// <summary>
        /// The page drawn at the given DPI and scale.
        /// </summary>
        public static BitmapSource Render(this PdfPage page, int dpiX, int dpiY, double scale)
        {
            throw new NotSupportedException("No PDF engine to render the page.");
        }
    }
}
