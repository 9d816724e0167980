/*
 * Exports laid-out report pages to a PDF file with the DevExpress PDF processor. A factory shows
 * the export options dialog, turns the chosen page range into page indices, and builds an exporter
 * whose save options hold the signature, passwords and permissions from that dialog. Once
 * SelectOutputPath has opened the output document, the base exporter asks for one renderer per
 * page. Each renderer draws into fresh PDF graphics, which DestroyPageRenderer turns into a new
 * page. PdfGraphicsRenderer maps WPF drawing calls (brushes, pens, transforms, clips) onto
 * System.Drawing objects and DevExpress PdfGraphics.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Pdf;
using DevExpress.XtraPrinting;
using System;
using System.Drawing.Printing;
using System.Net;
using System.Resources;
using System.Windows.Controls;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using FTM.Shared;
using FTM.BaseWPF.Reports.Document;
using System.IO;
using FTM.Reports.Interfaces;
using FTM.Charting.Shared.Drawing;
using FTM.Reports.Utils;
using FTM.Shared.Win32;
using FTM.Shared.PersonFormatUtilities;

using Rectangle = System.Windows.Rect;
using PdfGraphics = DevExpress.Pdf.PdfGraphics;
using PdfPage = DevExpress.Pdf.PdfPage;
using PrintingSystem = DevExpress.XtraPrinting.PrintingSystem;
using Size = System.Windows.Size;
using Color = System.Windows.Media.Color;
using Pen = System.Drawing.Pen;
using Brush = System.Drawing.Brush;
using TextAlignment = System.Windows.TextAlignment;

namespace FTM.Reports.Export.PDF
{
    /// <summary>
    /// Экспорт документа в pdf
    /// </summary>
    public class PdfExporter : BaseLayoutExporter
    {
        #region Константы
        /// <summary>
        /// WPF device-independent units are 1/96 inch and PDF points are 1/72 inch, so 72/96 =
        /// 0.75. For example, an 816 x 1056 WPF page (8.5 x 11 in) becomes 612 x 792 points.
        /// </summary>
        private const double kWPFSizeToUnits = 0.75;
        #endregion

        #region Поля
        private readonly ExportFormatInfo.PathProvider _pathProvider;
        /// <summary>
        /// Filled in by the constructor; SelectOutputPath uses it when it creates the output
        /// document.
        /// </summary>
        private PdfSaveOptions _saveOptions = new PdfSaveOptions();
        private PdfCreationOptions _creationOptions;
        private PdfDocumentOptions _docOptions;
        /// <summary>
        /// Null until SelectOutputPath succeeds; CreatePageRenderer and DestroyPageRenderer both
        /// depend on it.
        /// </summary>
        private PdfDocumentProcessor _processor;
        /// <summary>
        /// Holds the graphics of the page being drawn, from CreatePageRenderer until
        /// DestroyPageRenderer turns it into a page.
        /// </summary>
        private PdfGraphics _currentPageGraphics;
        private PdfExportOptions _exportOptions;
        #endregion

        #region Свойства

        public PdfGraphics CurrentPageGraphics
        {
            get { return _currentPageGraphics; }
        }

        #endregion

        #region Фабрика

        /// <summary>
        /// Создаёт экспортёр, настроенный через диалог экспортных опций
        /// </summary>
        /// <param name="info">экспортная инфоормация о документе</param>
        /// <param name="pathProvider">функция</param>
        /// <returns>Экземпляр поставщика</returns>
        public static PdfExporter CreateExporterConfigured(PdfExporter.DocInfo info, ExportFormatInfo.PathProvider pathProvider)
        {
            // A missing or zero page count is treated as one page, and the page-range choice is
            // then hidden from the dialog.
            var isSingleRange = false;
            var pagesCount = info?.PagesCount ?? 0;
            if (pagesCount <= 0)
            {
                pagesCount = 1;
                isSingleRange = true;
            }
            // The printing system gets one blank page per report page so the options dialog knows
            // the page count it can offer ranges over.
            var ps = new PrintingSystem();
            for (int i = 0; i < pagesCount; i++)
                ps.Pages.Add(ps.CreatePage());

            PdfExportOptions options = ps.ExportOptions.Pdf;
            if (info != null)
            {
                options.DocumentOptions.Title = info.Title;
                options.DocumentOptions.Author = info.Author;
                options.DocumentOptions.Application = info.Application;
            }
            /*HACK: лочу range при печати единичного дока:*/
            if (isSingleRange)
            {
                ps.ExportOptions.SetOptionVisibility(ExportOptionKind.PdfPageRange, false);
            }
            // Any exception from the dialog is swallowed, which leaves the result at Cancel, so
            // the method returns null just as it does when the user cancels.
            DialogResult result = DialogResult.Cancel;
            try
            {
                result = ExportOptionsTool.EditExportOptions(options, ps);
            }
            catch
            {
            }
            if (result != DialogResult.OK)
                return null;
            // An empty range string leaves pageInds null. Otherwise the range text is parsed
            // against pagesCount into the indices passed to the base exporter.
            var ranges = (options as PageByPageExportOptionsBase).PageRange;
            var pageInds = default(int[]);
            if (!string.IsNullOrEmpty(ranges))
                pageInds = DevExpress.Printing.Native.PageRangeParser.GetIndices(ranges, pagesCount);
            return new PdfExporter(options, info?.PageSize ?? default(Size), pageInds, pathProvider);
        }
        #endregion

        #region Конструктор
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="options">экспортные опции</param>
        /// <param name="pagesSize">размеры страницы</param>
        /// <param name="pageInds">индексы экспортируемых страниц</param>
        /// <param name="pathProvider">функция</param>
        protected PdfExporter(PdfExportOptions options, Size pagesSize, int[] pageInds, ExportFormatInfo.PathProvider pathProvider)
            : base(pagesSize, pageInds)
        {
            _exportOptions = options;
            // The file is signed only when the dialog supplied a certificate.
            _saveOptions.Signature = options.SignatureOptions?.Certificate != null
                              ? new PdfSignature(options.SignatureOptions.Certificate)
                              : null;

            // NetworkCredential is used here only to turn the plain password string into a
            // SecureString. An empty open password leaves the user password null.
            _saveOptions.EncryptionOptions = new PdfEncryptionOptions
            {
                UserPassword = string.IsNullOrEmpty(options.PasswordSecurityOptions.OpenPassword)
                    ? null
                    : new NetworkCredential(string.Empty, options.PasswordSecurityOptions.OpenPassword).SecurePassword
            };

            // First check if there is a document open password. If there is, it's set.

            if (string.IsNullOrEmpty(options.PasswordSecurityOptions.PermissionsPassword))
            {
                // With no permissions password, every kind of permission is granted.
                _saveOptions.EncryptionOptions.PrintingPermissions = PdfDocumentPrintingPermissions.Allowed;

                _saveOptions.EncryptionOptions.DataExtractionPermissions = PdfDocumentDataExtractionPermissions.Allowed;

                _saveOptions.EncryptionOptions.InteractivityPermissions = PdfDocumentInteractivityPermissions.Allowed;

                _saveOptions.EncryptionOptions.ModificationPermissions = PdfDocumentModificationPermissions.Allowed;
            }
            else
            {
                // A permissions password becomes the owner password, and the dialog's permission
                // choices are mapped onto the encryption options below.
                _saveOptions.EncryptionOptions.OwnerPassword = new NetworkCredential(string.Empty, options.PasswordSecurityOptions.PermissionsPassword).SecurePassword;

                switch (options.PasswordSecurityOptions.PermissionsOptions.PrintingPermissions)
                {
                    case PrintingPermissions.None:
                        _saveOptions.EncryptionOptions.PrintingPermissions = PdfDocumentPrintingPermissions.NotAllowed;
                        break;

                    case PrintingPermissions.LowResolution:
                        _saveOptions.EncryptionOptions.PrintingPermissions = PdfDocumentPrintingPermissions.LowQuality;
                        break;

                    case PrintingPermissions.HighResolution:
                        _saveOptions.EncryptionOptions.PrintingPermissions = PdfDocumentPrintingPermissions.Allowed;
                        break;
                }

                var enableCopying = options.PasswordSecurityOptions.PermissionsOptions.EnableCopying;
                var enableScreenReaders = options.PasswordSecurityOptions.PermissionsOptions.EnableScreenReaders;

                // Copying enabled gives full extraction whether screen readers are on or not.
                // Screen readers alone give Accessibility. Neither gives NotAllowed.
                if (!enableCopying && !enableScreenReaders)
                    _saveOptions.EncryptionOptions.DataExtractionPermissions = PdfDocumentDataExtractionPermissions.NotAllowed;
                else if (enableCopying)
                    _saveOptions.EncryptionOptions.DataExtractionPermissions = PdfDocumentDataExtractionPermissions.Allowed;
                else
                    _saveOptions.EncryptionOptions.DataExtractionPermissions = PdfDocumentDataExtractionPermissions.Accessibility;

                switch (options.PasswordSecurityOptions.PermissionsOptions.ChangingPermissions)
                {
                    case ChangingPermissions.None:
                        _saveOptions.EncryptionOptions.InteractivityPermissions = PdfDocumentInteractivityPermissions.NotAllowed;
                        _saveOptions.EncryptionOptions.ModificationPermissions = PdfDocumentModificationPermissions.NotAllowed;
                        break;

                    // This choice allows page assembly (insert, delete, rotate) but no form
                    // interaction.
                    case ChangingPermissions.InsertingDeletingRotating:
                        _saveOptions.EncryptionOptions.InteractivityPermissions = PdfDocumentInteractivityPermissions.NotAllowed;
                        _saveOptions.EncryptionOptions.ModificationPermissions = PdfDocumentModificationPermissions.DocumentAssembling;
                        break;

                    case ChangingPermissions.FillingSigning:
                        _saveOptions.EncryptionOptions.InteractivityPermissions = PdfDocumentInteractivityPermissions.FormFillingAndSigning;
                        _saveOptions.EncryptionOptions.ModificationPermissions = PdfDocumentModificationPermissions.NotAllowed;
                        break;

                    // Commenting maps to full modification rights together with form filling and
                    // signing.
                    case ChangingPermissions.CommentingFillingSigning:
                        _saveOptions.EncryptionOptions.InteractivityPermissions = PdfDocumentInteractivityPermissions.FormFillingAndSigning;
                        _saveOptions.EncryptionOptions.ModificationPermissions = PdfDocumentModificationPermissions.Allowed;
                        break;

                    case ChangingPermissions.AnyExceptExtractingPages:
                        _saveOptions.EncryptionOptions.InteractivityPermissions = PdfDocumentInteractivityPermissions.Allowed;
                        _saveOptions.EncryptionOptions.ModificationPermissions = PdfDocumentModificationPermissions.Allowed;
                        break;
                }
            }
            // PDF/A compatibility is chosen as the PDF/A-2b level; otherwise plain PDF is
            // produced.
            _creationOptions = new PdfCreationOptions
            {
                Compatibility = options.PdfACompatible ? PdfCompatibility.PdfA2b : PdfCompatibility.Pdf
            };
            _docOptions = options.DocumentOptions;
            _pathProvider = pathProvider;

        }
        #endregion

        #region BaseLayoutExporter

        /// <summary>
        /// Releases any page graphics still open, then the processor, before the base class cleans
        /// up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _currentPageGraphics?.Dispose();
                _currentPageGraphics = null;
                _processor?.Dispose();
                _processor = null;
            }
            base.Dispose(disposing);
        }

        public override bool SelectOutputPath()
        {
            // A null path from the provider means the user cancelled: Path is cleared and false is
            // returned, and no processor is created.
            var path = _pathProvider();
            if (path != null)
            {
                Path = path;
                _processor = new PdfDocumentProcessor();
                // The empty document is created at the chosen path straight away with the save and
                // creation options, so encryption and the signature apply to it from the start.
                _processor.CreateEmptyDocument(Path, _saveOptions, _creationOptions);
                _processor.Document.Title = _docOptions.Title;
                _processor.Document.Author = _docOptions.Author;
                _processor.Document.Keywords = _docOptions.Keywords;
                _processor.Document.Subject = _docOptions.Subject;
                // The document's Creator field is filled from the dialog's Application value.
                _processor.Document.Creator = _docOptions.Application;
                return true;
            }
            Path = null;
            return false;
        }

        protected override IPrimitivesRenderer CreatePageRenderer(Size pagesSize)
        {
            // Needs _processor, so SelectOutputPath must have returned true first. Each page gets
            // its own PdfGraphics, which DestroyPageRenderer consumes.
            _currentPageGraphics = _processor.CreateGraphics();
            // ImageQuality is cast to an int and passed on as the JPEG quality for images the
            // renderer converts.
            return new PdfGraphicsRenderer(_currentPageGraphics, WinFormsBridge, RespectTextRect, _exportOptions.ConvertImagesToJpeg, (int)_exportOptions.ImageQuality);
        }

        protected override void DestroyPageRenderer(IPrimitivesRenderer pageRenderer)
        {
            // The page is added only if graphics are pending, so a second call for the same page
            // does nothing.
            if (_currentPageGraphics != null)
            {
                //lets render page here
                _processor.RenderNewPage(new PdfRectangle(0.0, 0.0, PageSize.Width * kWPFSizeToUnits, PageSize.Height * kWPFSizeToUnits), _currentPageGraphics);
                // After RenderNewPage has copied the drawing into a page, the graphics are
                // disposed and the field cleared, so the next page starts clean.
                _currentPageGraphics.Dispose();
                _currentPageGraphics = null;
            }
        }

        /// <summary>
        /// Adds the document metadata that the factory copies into the dialog's document options.
        /// </summary>
        public class DocInfo : BaseDocInfo
        {
            public string Title { get; set; }
            public string Author { get; set; }
            public string Application { get; set; }
        }

        #endregion
    }

    public class PdfGraphicsRenderer : IPrimitivesRenderer
    {
        #region Private Fields and Auto-Properties

        private PdfGraphics _gr;
        private WFBridge _bridge;

        /// <summary>
        /// Counts the PushTransform and PushClip calls not yet matched by Pop; it is reset at each
        /// page start.
        /// </summary>
        private int _numStates;
        private bool _respectTextRect;
        /// <summary>
        /// When true, images and brushes that are not the main object may be converted to JPEG at
        /// _jpegImageQuality.
        /// </summary>
        private bool _convertImagesToJpeg = false;
        private int _jpegImageQuality = 100;
        #endregion

        #region Ctor

        public PdfGraphicsRenderer(PdfGraphics graphics, WFBridge bridge, bool respectTextRect, bool _convertToJpeg, int jpegQuailty)
        {
            _gr = graphics;
            _bridge = bridge;
            _respectTextRect = respectTextRect;
            _convertImagesToJpeg = _convertToJpeg;
            _jpegImageQuality = jpegQuailty;
        }

        #endregion

        #region Public Methods

        public void StartPage(Size pageSize)
        {
            _numStates = 0;
        }

        /// <summary>
        /// Has nothing to do, because the exporter turns the graphics into a page in
        /// DestroyPageRenderer.
        /// </summary>
        public void ClosePage()
        {
        }

        public void DrawImage(ImageSource src, Rect frame, bool isMainObject)
        {
            // JPEG conversion applies only to images that are not the main object, and only when
            // conversion is enabled. An image that cannot be converted is skipped.
            var sdImage = _bridge.SDImageFromImageSource(src as BitmapSource, !isMainObject && _convertImagesToJpeg, _jpegImageQuality);
            if (sdImage != null)
                _gr.DrawImage(sdImage, WFBridge.RectFFromRect(frame));
        }

        public void DrawText(string text, TextAttributes attrs, FormatExtras extras, Rect frame)
        {
            // The font is built at scale 1, so frame coordinates and font size share the page's
            // units.
            var font = _bridge.SDFontFromAttributes(attrs, 1);
            var fmt = GetStringFormat(attrs);
            using (var brush = _bridge.SDBrushFromBrush(attrs.Color, _convertImagesToJpeg, _jpegImageQuality))
            {
                _gr.DrawString(text, font, brush as SolidBrush, WFBridge.RectFFromRect(frame), fmt);
            }
        }

        /// <summary>
        /// Draws text as a vector path filled with the text color and outlined with the given
        /// color, instead of as a PDF string.
        /// </summary>
        public void DrawTextOutlined(string text, TextAttributes attrs, Color color, FormatExtras extras, Rect frame)
        {
            var font = _bridge.SDFontFromAttributes(attrs, 1);
            var fmt = GetStringFormat(attrs);
            var rf = WFBridge.RectFFromRect(frame);
            using (var brush = _bridge.SDBrushFromBrush(attrs.Color, _convertImagesToJpeg, _jpegImageQuality))
            {
                using (var path = new GraphicsPath())
                {
                    // The font size is converted from points to 96-per-inch units and then
                    // multiplied by 144 so the glyph path is built at high resolution. For
                    // example, a 12 pt font becomes 16 units, then 2304.
                    var fontSize = 144 * (font.Size * 96 / 72);
                    using (var sf = WFBridge.SDStringFormatFromAttributes(attrs))
                    {
                        // The layout box is the frame's size scaled by 144 at origin 0,0, matching
                        // the enlarged font; the translate and scale below move it back onto the
                        // frame.
                        path.AddString(text, font.FontFamily, (int)font.Style, fontSize, new RectangleF(0,0, rf.Width*144, rf.Height * 144), sf);
                        using (var pen = new Pen(WFBridge.SDColorFromColor(color)))
                        {
                            // A width of 0 asks for the thinnest possible outline, no matter how
                            // the scale transform shrinks the path.
                            pen.Width = 0;
                            // Saving and restoring the state keeps the translate and the 1/144
                            // scale from affecting anything drawn later.
                            _gr.SaveGraphicsState();
                            _gr.TranslateTransform((float)rf.X, (float)rf.Y);
                            _gr.ScaleTransform(1/144f, 1/144f);
                            _gr.FillPath(brush as Brush, path);
                            _gr.DrawPath(pen, path);
                            _gr.RestoreGraphicsState();
                        }
                    }
                }
            }
        }

        public void DrawLine(System.Windows.Media.Pen pen, System.Windows.Point x, System.Windows.Point y)
        {
            // Transparent pens are skipped so no System.Drawing pen is created for them.
            if (WFBridge.IsTransparent(pen))
                return;

            using (var sdPen = _bridge.SDPenFromPen(pen, _convertImagesToJpeg, _jpegImageQuality))
            {
                _gr.DrawLine(sdPen, (float)x.X, (float)x.Y, (float)y.X, (float)y.Y);
            }
        }

        /// <summary>
        /// Fills and outlines a chart rectangle, with rounded corners when cornerR is positive.
        /// Gradient chart brushes are drawn as a bitmap of the rectangle's size.
        /// </summary>
        public void DrawChartRectangle(FTM.Charting.Shared.Drawing.ChartBrush brush, System.Windows.Media.Pen pen, Rect rect, double cornerR)
        {
            var r = WFBridge.RectFFromRect(rect);
            if (cornerR > 0)
            {
                using (var path = GraphicsUtils.RoundedRectF(WFBridge.RectFFromRect(rect), (float)cornerR))
                {
                    if (!WFBridge.IsTransparent(brush))
                    {
                        var gb = brush as GradientChartBrush;
                        if (gb != null)
                        {
                            // In the rounded case the gradient image is built with the rounded
                            // path as well as the size, then drawn into the rectangle's bounds.
                            using (var image = gb.ToImage((float)rect.Width, (float)rect.Height, path, 1))
                            {
                                _gr.DrawImage(image, r);
                            }
                        }
                        else
                        {
                            using (var xsBrush = brush.ToSDBrush())
                            {
                                _gr.FillPath(xsBrush, path);
                            }
                        }
                    }

                    if (!WFBridge.IsTransparent(pen))
                    {
                        using (var sdPen = _bridge.SDPenFromPen(pen, _convertImagesToJpeg, _jpegImageQuality))
                        {
                            // The pen conversion may return null; in that case no outline is
                            // drawn.
                            if (sdPen != null)
                                _gr.DrawPath(sdPen, path);
                        }
                    }
                }
            }
            else
            {
                if (!WFBridge.IsTransparent(brush))
                {
                    var gb = brush as GradientChartBrush;
                    if (gb != null)
                    {
                        using (var image = gb.ToImage((float)rect.Width, (float)rect.Height, 1))
                        {
                            _gr.DrawImage(image, r);
                        }
                    }
                    else
                    {
                        using (var xsBrush = brush.ToSDBrush())
                        {
                            _gr.FillRectangle(xsBrush, r);
                        }
                    }
                }

                if (!WFBridge.IsTransparent(pen))
                {
                    using (var sdPen = _bridge.SDPenFromPen(pen, _convertImagesToJpeg, _jpegImageQuality))
                    {
                        if (sdPen != null)
                            _gr.DrawRectangle(sdPen, r);
                    }
                }
            }
        }

        /// <summary>
        /// Fills and outlines a rectangle with WPF brush and pen, with rounded corners when cornerR
        /// is positive. Either part is skipped when it is transparent or cannot be converted.
        /// </summary>
        public void DrawRectangle(System.Windows.Media.Brush brush, System.Windows.Media.Pen pen, Rect rect, double cornerR)
        {
            if (cornerR > 0)
            {
                using (var path = GraphicsUtils.RoundedRectF(WFBridge.RectFFromRect(rect), (float)cornerR))
                {
                    if (!WFBridge.IsTransparent(brush))
                    {
                        using (var xsBrush = _bridge.SDBrushFromBrush(brush, _convertImagesToJpeg, _jpegImageQuality))
                        {
                            if (xsBrush != null)
                                _gr.FillPath(xsBrush, path);
                    }
                }

                    if (!WFBridge.IsTransparent(pen))
                    {
                        using (var sdPen = _bridge.SDPenFromPen(pen, _convertImagesToJpeg, _jpegImageQuality))
                        {
                            if (sdPen != null)
                                _gr.DrawPath(sdPen, path);
                        }
                    }
                }
            }
            else
            {
                var r = WFBridge.RectFFromRect(rect);
                if (!WFBridge.IsTransparent(brush))
                {
                    using (var xsBrush = _bridge.SDBrushFromBrush(brush, _convertImagesToJpeg, _jpegImageQuality))
                    {
                        if (xsBrush != null)
                            _gr.FillRectangle(xsBrush, r);
                }
            }

                if (!WFBridge.IsTransparent(pen))
                {
                    using (var sdPen = _bridge.SDPenFromPen(pen, _convertImagesToJpeg, _jpegImageQuality))
                    {
                        if (sdPen != null)
                            _gr.DrawRectangle(sdPen, r);
                    }
                }
            }
        }

        public void DrawPath(System.Windows.Media.Brush brush, System.Windows.Media.Pen pen, IPathInfo pathInfo)
        {
            // Only path infos that expose a System.Drawing path can be drawn; any other kind, or a
            // path with no points, draws nothing.
            var path = (pathInfo as ISDPathProvider)?.SDPath;
            if (path == null || path.PointCount == 0)
                return;

            // The fill is drawn before the outline, so the stroke stays visible on top of the
            // fill.
            if (!WFBridge.IsTransparent(brush))
            {
                using (var xsBrush = _bridge.SDBrushFromBrush(brush, _convertImagesToJpeg, _jpegImageQuality))
                {
                    if (xsBrush != null)
                        _gr.FillPath(xsBrush, path);
                }
            }

            if (!WFBridge.IsTransparent(pen))
            {
                using (var sdPen = _bridge.SDPenFromPen(pen, _convertImagesToJpeg, _jpegImageQuality))
                {
                    if (sdPen != null)
                        _gr.DrawPath(sdPen, path);
                }
            }

        }

        #endregion

        #region Private Methods

        private PdfStringFormat GetStringFormat(TextAttributes attrs)
        {
            // A clone is taken so changes here never touch the shared GenericDefault format.
            var fmt = (PdfStringFormat)PdfStringFormat.GenericDefault.Clone();

            switch (attrs.TextAlignment)
            {
                case TextAlignment.Left:
                // Justified text has no counterpart here and is drawn left-aligned.
                case TextAlignment.Justify:
                    fmt.Alignment = PdfStringAlignment.Near;
                    break;

                case TextAlignment.Center:
                    fmt.Alignment = PdfStringAlignment.Center;
                    break;

                case TextAlignment.Right:
                    fmt.Alignment = PdfStringAlignment.Far;
                    break;

                default:
                    // An alignment or trimming outside the listed cases throws ArgumentException.
                    throw new ArgumentException();
            }

            // Zeroing both margin factors removes the extra spacing before and after the text, so
            // text starts exactly at the frame edge.
            fmt.LeadingMarginFactor = fmt.TrailingMarginFactor = 0;

            switch (attrs.TextTrimming)
            {
                case TextTrimming.None:
                    fmt.Trimming = PdfStringTrimming.None;
                    break;

                case TextTrimming.CharacterEllipsis:
                    fmt.Trimming = PdfStringTrimming.EllipsisCharacter;
                    break;

                case TextTrimming.WordEllipsis:
                    fmt.Trimming = PdfStringTrimming.EllipsisWord;
                    break;

                default:
                    throw new ArgumentException();
            }

            // Unless the text rect is respected or the attributes force a limited width, text is
            // kept on one line with no trimming and may run past the frame.
            if (!_respectTextRect && !attrs.ForceLimitedWidth)
            {
                fmt.FormatFlags = PdfStringFormatFlags.LineLimit | PdfStringFormatFlags.NoWrap;
                fmt.Trimming = PdfStringTrimming.None;
            }
            return fmt;
        }

        #endregion

        public void PushTransform(System.Windows.Media.Transform tr)
        {
            // Every push saves the graphics state and adds one to the count; Pop must be called
            // once per push to restore it.
            _numStates++;
            _gr.SaveGraphicsState();
            var translate = tr as System.Windows.Media.TranslateTransform;
            if (translate != null)
            {
                _gr.TranslateTransform((float)translate.X, (float)translate.Y);
            }
            else
            {
                var scale = tr as System.Windows.Media.ScaleTransform;
                if (scale != null)
                {
                    // A scale around a point other than the origin throws NotImplementedException.
                    if (scale.CenterX != 0 || scale.CenterY != 0)
                        throw new NotImplementedException();
                    _gr.ScaleTransform((float)scale.ScaleX, (float)scale.ScaleY);
                }
                else
                {
                    var rotate = tr as System.Windows.Media.RotateTransform;
                    if (rotate != null)
                    {
                        // Rotation about a center is done by moving the center to the origin,
                        // rotating, and moving back. For example, center (10,20) gives
                        // translate(10,20), rotate, then translate(-10,-20).
                        _gr.TranslateTransform((float)rotate.CenterX, (float)rotate.CenterY);
                        _gr.RotateTransform((float)rotate.Angle);
                        _gr.TranslateTransform(-(float)rotate.CenterX, -(float)rotate.CenterY);
                    }
                    else
                    {
                        // Transform types other than translate, scale and rotate throw
                        // NotImplementedException.
                        throw new NotImplementedException();
                    }
                }
            }
        }

        public void PushClip(Rect rect)
        {
            _numStates++;
            _gr.SaveGraphicsState();
            var rt = WFBridge.RectFFromRect(rect);
            // The new clip is intersected with the current one, so nested clips only ever shrink
            // the drawable area.
            _gr.IntersectClip(rt);
        }

        public void Pop()
        {
            // Restores the state saved by the most recent PushTransform or PushClip, undoing its
            // transform or clip.
            _numStates--;
            _gr.RestoreGraphicsState();
        }

    }
}
