// Stand-in for the GdPicture image viewer control (GdViewer) the media viewer shows its pictures
// in: shows an imaging object's image, a file (page by page) or a bitmap at a zoom, drawn with
// System.Drawing; the mouse wheel zooms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace GdPicture9
{
    public delegate void AfterZoomChangeEventHandler();
    public delegate void BeforeZoomChangeEventHandler();
    public delegate void PageDisplayedEventHandler();

    [ToolboxItem(false)]
    public class GdViewer : UserControl
    {
        private Image _document;
        private Bitmap _page;
        private double _zoom = 1;
        private GdPictureStatus _status = GdPictureStatus.OK;

        public GdViewer()
        {
            DoubleBuffered = true;
        }

        public event AfterZoomChangeEventHandler AfterZoomChange;
        public event BeforeZoomChangeEventHandler BeforeZoomChange;
        public event PageDisplayedEventHandler PageDisplayed;

        public bool AllowDropFile { get; set; }
        public bool AnimateGIF { get; set; }
        public bool AnnotationDropShadow { get; set; }
        public bool ContinuousViewMode { get; set; }
        public DisplayQuality DisplayQuality { get; set; }
        public bool DisplayQualityAuto { get; set; }
        public ViewerDocumentAlignment DocumentAlignment { get; set; }
        public ViewerDocumentPosition DocumentPosition { get; set; }
        public bool EnabledProgressBar { get; set; }
        public bool EnableMenu { get; set; }
        public bool EnableMouseWheel { get; set; } = true;
        public bool ForceScrollBars { get; set; }
        public bool ForceTemporaryModeForImage { get; set; }
        public bool ForceTemporaryModeForPDF { get; set; }
        public float Gamma { get; set; } = 1;
        public bool HQAnnotationRendering { get; set; }
        public bool IgnoreDocumentResolution { get; set; }
        public bool KeepDocumentPosition { get; set; }
        public bool LockViewer { get; set; }
        public int MagnifierHeight { get; set; }
        public int MagnifierWidth { get; set; }
        public float MagnifierZoomX { get; set; }
        public float MagnifierZoomY { get; set; }
        public MouseButton MouseButtonForMouseMode { get; set; }
        public ViewerMouseMode MouseMode { get; set; }
        public ViewerMouseWheelMode MouseWheelMode { get; set; }
        public bool OptimizeDrawingSpeed { get; set; }
        public bool PdfDisplayFormField { get; set; }
        public bool PdfEnableFileLinks { get; set; }
        public bool PdfEnableLinks { get; set; }
        public bool PdfShowDialogForPassword { get; set; }
        public Color RectBorderColor { get; set; }
        public int RectBorderSize { get; set; }
        public bool RectIsEditable { get; set; }
        public bool RegionsAreEditable { get; set; }
        public bool ScrollBars { get; set; }
        public int ScrollLargeChange { get; set; }
        public int ScrollSmallChange { get; set; }
        public bool SilentMode { get; set; }
        public bool ZoomCenterAtMousePosition { get; set; }
        public ViewerZoomMode ZoomMode { get; set; }
        public int ZoomStep { get; set; } = 25;

        public double Zoom
        {
            get { return _zoom; }
            set
            {
                _zoom = value;
                Invalidate();
            }
        }

        /// <summary>1-based; 0 when nothing is shown.</summary>
        public int CurrentPage { get; private set; }

        public int PageCount { get; private set; }

        public GdPictureStatus GetStat()
        {
            return _status;
        }

        public GdPictureStatus DisplayFromGdPictureImage(int imageId)
        {
            Bitmap image = GdPictureImaging.GetImage(imageId);
            if (image == null)
            {
                return _status = GdPictureStatus.InvalidParameter;
            }
            return ShowSingle(new Bitmap(image));
        }

        public GdPictureStatus DisplayFromBitmap(Bitmap bitmap)
        {
            if (bitmap == null)
            {
                return _status = GdPictureStatus.InvalidParameter;
            }
            return ShowSingle(new Bitmap(bitmap));
        }

        public GdPictureStatus DisplayFromFile(string filePath)
        {
            CloseDocument();
            try
            {
                _document = Image.FromFile(filePath);
                PageCount = Math.Max(1, PageFrames(_document));
                return DisplayPage(1);
            }
            catch (Exception)
            {
                CloseDocument();
                return _status = GdPictureStatus.UnknownImageFormat;
            }
        }

        public GdPictureStatus DisplayFirstPage()
        {
            return DisplayPage(1);
        }

        public GdPictureStatus DisplayPreviousPage()
        {
            return DisplayPage(CurrentPage - 1);
        }

        public GdPictureStatus DisplayNextPage()
        {
            return DisplayPage(CurrentPage + 1);
        }

        public GdPictureStatus DisplayLastPage()
        {
            return DisplayPage(PageCount);
        }

        public void SetZoomFitViewer()
        {
            ZoomMode = ViewerZoomMode.ZoomModeFitToViewer;
            if (_page != null && _page.Width > 0 && _page.Height > 0)
            {
                Zoom = Math.Min((double)ClientSize.Width / _page.Width, (double)ClientSize.Height / _page.Height);
            }
        }

        public void SetZoomWidthViewer()
        {
            ZoomMode = ViewerZoomMode.ZoomModeWidthViewer;
            if (_page != null && _page.Width > 0)
            {
                Zoom = (double)ClientSize.Width / _page.Width;
            }
        }

        public void SetZoomHeightViewer()
        {
            ZoomMode = ViewerZoomMode.ZoomModeHeightViewer;
            if (_page != null && _page.Height > 0)
            {
                Zoom = (double)ClientSize.Height / _page.Height;
            }
        }

        /// <summary>
        /// Drops the viewer's hold on an imaging object's image; the imaging object frees it.
        /// </summary>
        public GdPictureStatus ReleaseGdPictureImage(int imageId)
        {
            return _status = GdPictureStatus.OK;
        }

        public void Clear()
        {
            if (_page != null)
            {
                _page.Dispose();
                _page = null;
            }
            Invalidate();
        }

        public void CloseDocument()
        {
            Clear();
            if (_document != null)
            {
                _document.Dispose();
                _document = null;
            }
            CurrentPage = 0;
            PageCount = 0;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!EnableMouseWheel || MouseWheelMode != ViewerMouseWheelMode.MouseWheelModeZoom || _page == null)
            {
                return;
            }
            ZoomMode = ViewerZoomMode.ZoomModeCustom;
            Zoom = Math.Max(0.01, _zoom * (e.Delta > 0 ? 1 + ZoomStep / 100.0 : 1 / (1 + ZoomStep / 100.0)));
            BeforeZoomChange?.Invoke();
            AfterZoomChange?.Invoke();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_page == null)
            {
                return;
            }
            int width = (int)(_page.Width * _zoom);
            int height = (int)(_page.Height * _zoom);
            e.Graphics.InterpolationMode = DisplayQuality == DisplayQuality.DisplayQualityBicubic ? InterpolationMode.HighQualityBicubic : InterpolationMode.Low;
            e.Graphics.DrawImage(_page, new Rectangle((ClientSize.Width - width) / 2, (ClientSize.Height - height) / 2, width, height));
        }

        private GdPictureStatus ShowSingle(Bitmap page)
        {
            CloseDocument();
            _page = page;
            PageCount = 1;
            CurrentPage = 1;
            Invalidate();
            PageDisplayed?.Invoke();
            return _status = GdPictureStatus.OK;
        }

        private GdPictureStatus DisplayPage(int page)
        {
            if (_document == null || page < 1 || page > PageCount)
            {
                return _status = GdPictureStatus.InvalidParameter;
            }
            if (PageFrames(_document) > 1)
            {
                _document.SelectActiveFrame(FrameDimension.Page, page - 1);
            }
            if (_page != null)
            {
                _page.Dispose();
            }
            _page = new Bitmap(_document);
            CurrentPage = page;
            Invalidate();
            PageDisplayed?.Invoke();
            return _status = GdPictureStatus.OK;
        }

        private static int PageFrames(Image image)
        {
            foreach (Guid dimension in image.FrameDimensionsList)
            {
                if (dimension == FrameDimension.Page.Guid)
                {
                    return image.GetFrameCount(FrameDimension.Page);
                }
            }
            return 1;
        }
    }
}
