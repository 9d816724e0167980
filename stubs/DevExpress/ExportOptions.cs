// Stand-in for DevExpress printing's export options (DevExpress.XtraPrinting): the options the
// printing system holds (XtraPrinting.cs), and the options tool, which here takes the
// options as they are instead of showing the vendor's dialog.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting
{
    public enum ExportOptionKind
    {
        TextEncoding,
        TextSeparator,
        ImagePageRange,
        PdfPageRange
    }

    public class ExportOptions
    {
        readonly HashSet<ExportOptionKind> _hidden = new HashSet<ExportOptionKind>();

        public CsvExportOptions Csv { get; } = new CsvExportOptions();
        public HtmlExportOptions Html { get; } = new HtmlExportOptions();
        public ImageExportOptions Image { get; } = new ImageExportOptions();
        public PdfExportOptions Pdf { get; } = new PdfExportOptions();
        public EmailOptions Email { get; } = new EmailOptions();

        public void SetOptionsVisibility(ExportOptionKind[] kinds, bool visible)
        {
            foreach (var kind in kinds)
                SetOptionVisibility(kind, visible);
        }

        public void SetOptionVisibility(ExportOptionKind kind, bool visible)
        {
            if (visible)
                _hidden.Remove(kind);
            else
                _hidden.Add(kind);
        }
    }

    /// <summary>
    /// The subject and body of the e-mail an exported file is sent with.
    /// </summary>
    public class EmailOptions
    {
        public string Subject { get; set; } = string.Empty;
        public string Body { get; set; } = string.Empty;
    }

    public class ExportOptionsBase { }

    public class PageByPageExportOptionsBase : ExportOptionsBase
    {
        /// <summary>
        /// Pages as the user types them, e.g. "1-3,5"; empty means all pages.
        /// </summary>
        public string PageRange { get; set; } = string.Empty;
    }

    public class CsvExportOptions : ExportOptionsBase
    {
        public string Separator { get; set; } = ",";
    }

    public enum HtmlExportMode
    {
        SingleFile,
        SingleFilePageByPage,
        DifferentFiles
    }

    /// <summary>
    /// Kept as set; the HTML export writes one file, page by page.
    /// </summary>
    public class HtmlExportOptions : PageByPageExportOptionsBase
    {
        public HtmlExportMode ExportMode { get; set; } = HtmlExportMode.SingleFile;
    }

    public enum ImageExportMode
    {
        SingleFile,
        SingleFilePageByPage,
        DifferentFiles
    }

    public class ImageExportOptions : PageByPageExportOptionsBase
    {
        public static List<string> ImageFormats { get; } = new List<string> { ".bmp", ".gif", ".jpg", ".png", ".emf", ".wmf", ".tiff" };

        public int Resolution { get; set; } = 96;
        public ImageFormat Format { get; set; } = ImageFormat.Png;
        public int PageBorderWidth { get; set; } = 1;
        public Color PageBorderColor { get; set; } = Color.Black;
        public ImageExportMode ExportMode { get; set; } = ImageExportMode.SingleFile;
    }

    public enum PrintingPermissions
    {
        None,
        LowResolution,
        HighResolution
    }

    public enum ChangingPermissions
    {
        None,
        InsertingDeletingRotating,
        FillingSigning,
        CommentingFillingSigning,
        AnyExceptExtractingPages
    }

    public enum PdfJpegImageQuality
    {
        Highest = 100
    }

    public class PdfDocumentOptions
    {
        public string Title { get; set; } = string.Empty;
        public string Author { get; set; } = string.Empty;
        public string Application { get; set; } = string.Empty;
        public string Keywords { get; set; } = string.Empty;
        public string Subject { get; set; } = string.Empty;
    }

    public class PdfSignatureOptions
    {
        public System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate { get; set; }
    }

    public class PdfPermissionsOptions
    {
        public PrintingPermissions PrintingPermissions { get; set; } = PrintingPermissions.None;
        public ChangingPermissions ChangingPermissions { get; set; } = ChangingPermissions.None;
        public bool EnableCopying { get; set; } = true;
        public bool EnableScreenReaders { get; set; } = true;
    }

    public class PdfPasswordSecurityOptions
    {
        /// <summary>
        /// Empty means the file opens without a password.
        /// </summary>
        public string OpenPassword { get; set; } = string.Empty;
        /// <summary>
        /// Empty means no permission restrictions.
        /// </summary>
        public string PermissionsPassword { get; set; } = string.Empty;
        public PdfPermissionsOptions PermissionsOptions { get; } = new PdfPermissionsOptions();
    }

    public class PdfExportOptions : PageByPageExportOptionsBase
    {
        public PdfDocumentOptions DocumentOptions { get; } = new PdfDocumentOptions();
        public PdfSignatureOptions SignatureOptions { get; } = new PdfSignatureOptions();
        public PdfPasswordSecurityOptions PasswordSecurityOptions { get; } = new PdfPasswordSecurityOptions();
        public bool PdfACompatible { get; set; }
        public bool ConvertImagesToJpeg { get; set; } = true;
        public PdfJpegImageQuality ImageQuality { get; set; } = PdfJpegImageQuality.Highest;
    }

    public static class ExportOptionsTool
    {
        /// <summary>
        /// Accepts the options with their current values.
        /// </summary>
        public static DialogResult EditExportOptions(ExportOptionsBase options, PrintingSystem printingSystem)
        {
            return DialogResult.OK;
        }
    }
}

namespace DevExpress.Printing.Native
{
    using System;

    public static class PageRangeParser
    {
        /// <summary>
        /// Turns a 1-based range such as "1-3,5" into 0-based page indices below count, in order
        /// and without repeats; parts that are not numbers are skipped.
        /// </summary>
        public static int[] GetIndices(string range, int count)
        {
            var result = new List<int>();
            foreach (var part in (range ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var bounds = part.Split('-');
                if (!int.TryParse(bounds[0].Trim(), out var from))
                    continue;
                var to = from;
                if (bounds.Length > 1 && !int.TryParse(bounds[1].Trim(), out to))
                    continue;
                for (int page = Math.Max(from, 1); page <= Math.Min(to, count); page++)
                {
                    if (!result.Contains(page - 1))
                        result.Add(page - 1);
                }
            }
            return result.ToArray();
        }
    }
}
