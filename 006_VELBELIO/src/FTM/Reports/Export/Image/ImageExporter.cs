/*
 * Exports report pages to raster image files through WPF. CreateExporterConfigured builds a
 * DevExpress printing system with the page count, shows its image export options dialog, and
 * constructs the exporter from the chosen format, resolution, border and page range. For each
 * page, CreatePageRenderer opens a drawing context on a new visual with a white background.
 * DestroyPageRenderer draws the border, closes the context and renders the visual into a
 * RenderTargetBitmap. The bitmap is saved either once per page (different-files mode) or once
 * after the last page, with all pages stacked vertically in one tall image.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using DevExp = DevExpress.XtraPrinting;
using WMedia = System.Windows.Media;
using WMediaImaging = System.Windows.Media.Imaging;
using Drawing = System.Drawing;

namespace FTM.Reports.Export.Image
{
    public class ImageExporter : BaseLayoutExporter
    {
        #region Variables

        private string _fileName;
        private Drawing.Imaging.ImageFormat _format;
        private WMedia.Pen _pageBorderPen;
        private bool _differentFiles;

        private int _actualPageCount;
        private int _renderTargetWidth;
        private int _renderTargetHeight;
        private WMedia.SolidColorBrush _whiteBrush;

        private int _curPageIndex;
        private WMedia.DrawingVisual _pageVisual;
        private WMedia.DrawingContext _pageDC;
        private WMediaImaging.RenderTargetBitmap _bmp;

        #endregion Variables

        public class DocInfo : BaseDocInfo
        {
            public DocInfo()
                : base()
            {
            }
        }

        /// <summary>
        /// Returns null when the user does not confirm the dialog, or when the dialog itself
        /// throws, because opt then stays Cancel.
        /// </summary>
        public static ImageExporter CreateExporterConfigured(ImageExporter.DocInfo info, string fileName)
        {
            // DXPrinting lib doesn't allow for 0 pages in the printing system, even though we
            // don't have an overload of the exporter that takes a presentation. We assume in this case
            // that the presentation is valid, but just didn't have a concept of page count.
            bool noPageCount = false;
            // A null info or a count of zero or less falls back to a one-page printing system, and
            // the page-range option is then hidden.
            int count = info?.PagesCount ?? 0;
            if (count <= 0)
            {
                // Create a print system with 1 page for now.
                count = 1;
                noPageCount = true;
            }

            var printingSystem = new DevExp.PrintingSystem();
            for (int i = 0; i < count; ++i)
                printingSystem.Pages.Add(printingSystem.CreatePage());

            DevExp.ImageExportOptions options = printingSystem.ExportOptions.Image;

            // ImageFormats is reached through the type, so it is static and these removals affect
            // every later use of the list in the process.
            DevExp.ImageExportOptions.ImageFormats.Remove(".emf");
            DevExp.ImageExportOptions.ImageFormats.Remove(".wmf");

            printingSystem.ExportOptions.SetOptionsVisibility(new DevExp.ExportOptionKind[] {
            }, false);

            if (noPageCount)
                printingSystem.ExportOptions.SetOptionVisibility(DevExp.ExportOptionKind.ImagePageRange, false);

            System.Windows.Forms.DialogResult opt = System.Windows.Forms.DialogResult.Cancel;
            try
            {
                opt = DevExp.ExportOptionsTool.EditExportOptions(options, printingSystem);
            }
            catch { }

            if (opt != System.Windows.Forms.DialogResult.OK)
                return null;

            // Page range
            string pageRange = options.PageRange;
            int[] pageInds = null;
            if (!string.IsNullOrEmpty(pageRange))
            {
                // The range text is parsed against the page count; with no range text, pageInds
                // stays null and every page is exported.
                pageInds = DevExpress.Printing.Native.PageRangeParser.GetIndices(pageRange, count);
            }

            return new ImageExporter(options, info, pageInds, fileName);
        }

        private double _dpi = 96;

        /// <summary>
        /// The DevExpress options are read only here and copied into fields; the exporter does not
        /// keep the options object.
        /// </summary>
        protected ImageExporter(DevExp.ImageExportOptions options, ImageExporter.DocInfo info, int[] pageInds, string fileName)
            : base(info.PageSize, pageInds)
        {
            _fileName = fileName;
            _dpi = options.Resolution;
            this._format = options.Format;
            if (options.PageBorderWidth > 0)
            {
                // Freezing the pen and brush makes these WPF Freezables immutable, so the same
                // instances can be reused for every page.
                _pageBorderPen = new WMedia.Pen(new WMedia.SolidColorBrush(Shared.Controls.ColorCodingUtil.ToMediaColor(options.PageBorderColor)), options.PageBorderWidth);
                _pageBorderPen.Freeze();
            }

            _differentFiles = options.ExportMode == DevExp.ImageExportMode.DifferentFiles;

            // Set up the page image rendering target.
            _renderTargetWidth = (int)(this.PageSize.Width / 96.0 * this._dpi);
            // A page range limits the count to the selected pages; otherwise at least one page is
            // assumed, matching the one-page fallback above.
            this._actualPageCount = pageInds != null ? pageInds.Length : Math.Max(info.PagesCount, 1);
            if (_actualPageCount == 1 || _differentFiles)
            {
                _renderTargetHeight = (int)(this.PageSize.Height / 96.0 * this._dpi);
            }
            else
                _renderTargetHeight = _actualPageCount * (int)(this.PageSize.Height / 96.0 * this._dpi);

            _whiteBrush = new WMedia.SolidColorBrush(WMedia.Colors.White);
            _whiteBrush.Freeze();
        }

        #region IExporter interface

        public override bool SelectOutputPath()
        {
            // An ImageFormat of Png becomes "png", giving the filter "Image files (*.png)|*.png".
            var format = this._format.ToString().ToLower();
            var dlg = new Microsoft.Win32.SaveFileDialog()
            {
                Filter = "Image files (*." + format + ")|*." + format,
                FileName = _fileName
            };
            if (dlg.ShowDialog() == true)
            {
                Path = dlg.FileName;
                return true;
            }
            else
            {
                Path = null;
                return false;
            }
        }

        /// <summary>
        /// Each page gets a fresh DrawingVisual and an open DrawingContext, which
        /// DestroyPageRenderer must close before the visual can be rendered.
        /// </summary>
        protected override Interfaces.IPrimitivesRenderer CreatePageRenderer(Size pagesSize)
        {
            // create a DC
            _pageVisual = new WMedia.DrawingVisual();
            _pageDC = _pageVisual.RenderOpen();

            var dcRenderer = new DrawingContextRenderer(_pageDC);

            // Shifts page n down by n page heights in the shared tall image; with a height of
            // 1056, page index 2 starts at y = 2112.
            if (!_differentFiles && _curPageIndex > 0)
                dcRenderer.PushTransform(new WMedia.TranslateTransform(0, this.PageSize.Height * _curPageIndex));

            // white rectangle as a pseudo page background (for one page)
            dcRenderer.DrawRectangle(_whiteBrush, null, new Rect(0,
                0,
                this.PageSize.Width,
                this.PageSize.Height), 0);

            return dcRenderer;
        }

        /// <summary>
        /// Must run once per page after drawing, because it closes the context from
        /// CreatePageRenderer and advances the page index that the next CreatePageRenderer reads.
        /// </summary>
        protected override void DestroyPageRenderer(Interfaces.IPrimitivesRenderer pageRenderer)
        {
            // draw borders
            if (_pageBorderPen != null)
            {
                double bt = _pageBorderPen.Thickness;
                // Insets the rectangle by half the pen width so the stroke stays inside the page.
                // With bt = 2 and height 1056, the last page's rectangle is 1054 tall, and earlier
                // pages' rectangles are 1055 tall, putting their bottom edge on the page boundary.
                pageRenderer.DrawRectangle(null, _pageBorderPen, new Rect(0 + bt / 2,
                    0 + bt / 2,
                    this.PageSize.Width - bt,
                    PageSize.Height - (_curPageIndex + 1 == _actualPageCount ? bt : bt / 2)), 0);
            }

            // close the page DC
            if (_pageDC != null)
            {
                _pageDC.Close();
                _pageDC = null;
            }

            if (_pageVisual == null)
                return;

            // render image
            try
            {
                // One bitmap is kept across the pages of a stacked image, so each Render call adds
                // the new page onto the pages already drawn.
                if (_bmp == null)
                {
                    this._bmp = new WMediaImaging.RenderTargetBitmap(_renderTargetWidth,
                        _renderTargetHeight,
                        this._dpi, this._dpi, WMedia.PixelFormats.Pbgra32);
                }
                _bmp.Render(_pageVisual);
                _pageVisual = null;

                // save all pages in their own image file or last page in multi page image
                if (_differentFiles || _curPageIndex + 1 == _actualPageCount)
                {
                    try
                    {
                        // The encoder is chosen from the output path, and the accumulated bitmap
                        // becomes its single frame.
                        var enc = Shared.Controls.ImageProcessing.ImageUtils.GetBitmapEncoder(this.Path);
                        enc.Frames.Add(WMediaImaging.BitmapFrame.Create(_bmp));
                        // If we're creating new different files, we need to come up with a name.
                        // for the first file, we use the one provided. For rest we append
                        // an identification string with the index
                        string dir = System.IO.Path.GetDirectoryName(this.Path);
                        string file = System.IO.Path.GetFileNameWithoutExtension(this.Path);
                        string ext = System.IO.Path.GetExtension(this.Path);
                        // The first file uses the chosen name. In different-files mode, later
                        // pages get the page counter appended, for example report.png,
                        // report(1).png, report(2).png. The counter counts rendered pages, not
                        // original page numbers.
                        using (var stream = System.IO.File.Create(
                            _differentFiles && _curPageIndex >= 1 ?
                            System.IO.Path.Combine(dir, $"{file}({_curPageIndex}){ext}") :
                            System.IO.Path.Combine(dir, $"{file}{ext}")))
                        {
                            enc.Save(stream);
                        }
                    }
                    finally
                    {
                        // start a new RTB. If the old RTB is reused, it renders into the previous bitmap
                        this._bmp = null;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The index advances even when rendering or saving fails.
                ++_curPageIndex;
            }
        }

        #endregion IExporter interface
    }
}
