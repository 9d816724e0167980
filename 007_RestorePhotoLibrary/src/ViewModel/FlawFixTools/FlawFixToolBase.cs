using FTM.Shared.ViewModels;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace RestorePhotoLibrary.ViewModel.FlawFixTools
{
    /// <summary>
    /// Base of the brush tools that paint over the photo bitmap. A stroke runs from Capture through
    /// Draw to Release; each stroke collects the pixels it overwrites in one undo action.
    /// </summary>
    public abstract class FlawFixToolBase : ViewModelBase
    {
        private int _brushSize = 20;
        private float _brushHardness = 0.5f;
        private float _brushOpacity = 1f;

        protected WriteableBitmap Bitmap { get; private set; }

        protected System.Drawing.Size BitmapSize => Bitmap == null ? System.Drawing.Size.Empty : new System.Drawing.Size(Bitmap.PixelWidth, Bitmap.PixelHeight);

        protected DrawingUndoAction UndoAction { get; private set; }

        public bool IsActive { get; private set; }

        public Cursor BrushCursor { get; protected set; }

        /// <summary>
        /// BGRA mask of BrushSize x BrushSize pixels; only the alpha byte is read by the tools.
        /// </summary>
        protected byte[] BrushMask { get; private set; }

        public int BrushSize
        {
            get { return _brushSize; }
            private set { _brushSize = value; UpdateBrushMask(); }
        }

        protected float BrushHardness
        {
            get { return _brushHardness; }
            set { _brushHardness = value; UpdateBrushMask(); }
        }

        protected float BrushOpacity
        {
            get { return _brushOpacity; }
            set { _brushOpacity = value; UpdateBrushMask(); }
        }

        public void Activate(WriteableBitmap bitmap)
        {
            Bitmap = bitmap;
            IsActive = true;
            UpdateBrushMask();
            OnActivated();
        }

        public void Deactivate()
        {
            OnDeactivated();
            IsActive = false;
            Bitmap = null;
        }

        /// <summary>
        /// On-screen size of one bitmap pixel; the brush cursor is drawn at the brush's screen size.
        /// </summary>
        protected double ScaleFactor { get; private set; } = 1;

        public void SetScaleFactor(double scaleFactor)
        {
            ScaleFactor = scaleFactor;
            if (IsActive)
            {
                BrushCursor = GetCursor();
                RaisePropertyChanged("BrushCursor");
            }
        }

        public void SetBrushSize(int size)
        {
            BrushSize = size;
            if (IsActive)
            {
                BrushCursor = GetCursor();
                RaisePropertyChanged("BrushCursor");
            }
        }

        protected abstract void OnCapture(Point point);

        protected abstract void OnDraw(Point point);

        protected abstract void OnRelease(Point point);

        protected virtual void OnKeyInput(Key key, KeyStates state)
        {
        }

        protected virtual void OnActivated()
        {
            BrushCursor = GetCursor();
            RaisePropertyChanged("BrushCursor");
        }

        protected virtual void OnDeactivated()
        {
        }

        protected virtual Cursor GetCursor()
        {
            return CursorHelper.CreateCircleCursor((int)Math.Round(BrushSize * ScaleFactor));
        }

        protected Int32Rect CreateValidatedBrushRect(int x, int y)
        {
            return CreateValidatedBrushRect(x, y, BrushSize);
        }

        /// <summary>
        /// The size x size square centred on (x, y), clipped to the bitmap. Empty without a bitmap.
        /// </summary>
        protected Int32Rect CreateValidatedBrushRect(int x, int y, int size)
        {
            if (Bitmap == null)
            {
                return Int32Rect.Empty;
            }

            int left = Math.Max(0, x - size / 2);
            int top = Math.Max(0, y - size / 2);
            int right = Math.Min(Bitmap.PixelWidth, x - size / 2 + size);
            int bottom = Math.Min(Bitmap.PixelHeight, y - size / 2 + size);

            if (right <= left || bottom <= top)
            {
                return Int32Rect.Empty;
            }

            return new Int32Rect(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Lays the ARGB colour fg over bg using fg's alpha.
        /// </summary>
        protected static int AlphaBlend(int bg, int fg)
        {
            int fa = (fg >> 24) & 0xFF;
            int ba = (bg >> 24) & 0xFF;
            int inv = 255 - fa;

            int a = fa + ba * inv / 255;
            int r = (((fg >> 16) & 0xFF) * fa + ((bg >> 16) & 0xFF) * inv) / 255;
            int g = (((fg >> 8) & 0xFF) * fa + ((bg >> 8) & 0xFF) * inv) / 255;
            int b = ((fg & 0xFF) * fa + (bg & 0xFF) * inv) / 255;

            return a << 24 | r << 16 | g << 8 | b;
        }

        /// <summary>
        /// Round brush: full alpha (scaled by opacity) inside hardness x radius, fading to 0 at the edge.
        /// </summary>
        private void UpdateBrushMask()
        {
            int size = Math.Max(1, _brushSize);
            var mask = new byte[size * size * 4];
            double radius = size / 2.0;
            double hard = radius * _brushHardness;

            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    double dx = x + 0.5 - radius, dy = y + 0.5 - radius;
                    double d = Math.Sqrt(dx * dx + dy * dy);
                    double alpha = d <= hard ? 1 : d >= radius ? 0 : (radius - d) / (radius - hard);
                    mask[(y * size + x) * 4 + 3] = (byte)(alpha * _brushOpacity * 255);
                }
            }

            BrushMask = mask;
        }
    }
}
