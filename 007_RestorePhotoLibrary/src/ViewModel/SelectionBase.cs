/*
 * Base for crop selections on a bitmap. Left, Top, Width, Height and Angle live in ViewModelBase's
 * property store. The public setters round or normalize the value and, on a real change, call
 * OnSelectionChanged, which lets the subclass rebuild its geometry through UpdateGeometryGroup and
 * then raises SelectionChanged. ApplySelection and the constructor write the store directly and
 * skip the event. The cursor properties swap orientation with the angle.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FTM.Shared.ViewModels;

namespace RestorePhotoLibrary.ViewModel
{
    public abstract class SelectionBase : ViewModelBase
    {
        public abstract Geometry GetGeometry();

        public event EventHandler SelectionChanged;
        public bool AllowRotation { get; set; } = true;

        /// <summary>
        /// Starts as a centred square inset by 5% of the shorter side: a 1000x800 bitmap gives
        /// space 40 and offsetX 100, so Left 140, Top 40, and Width and Height 720. Values go
        /// through Set rather than the setters, so no SelectionChanged is raised and
        /// UpdateGeometryGroup does not run before the subclass has built its geometry. A null
        /// bitmap fails in UpdateBitmapSize.
        /// </summary>
        protected SelectionBase(BitmapSource targetBitmap)
        {
            UpdateBitmapSize(targetBitmap);
            var space = Math.Round(Math.Min(targetBitmap.PixelWidth * 0.05, targetBitmap.PixelHeight * 0.05));
            
            // default selection
            var width = targetBitmap.PixelWidth;
            var height = targetBitmap.PixelHeight;
            if (height < width)
            {
                // This is integer division, so an odd difference such as 1001 - 800 = 201 gives an
                // offset of 100.
                var offsetX = (width - height) / 2;
                Set(space + offsetX, "Left");
                Set(space, "Top");
                Set(targetBitmap.PixelHeight - space * 2, "Width");
                Set(targetBitmap.PixelHeight - space * 2, "Height");
            }
            else
            {
                var offsetY = (height - width) / 2;
                Set(space, "Left");
                Set(space + offsetY, "Top");
                Set(targetBitmap.PixelWidth - space * 2, "Width");
                Set(targetBitmap.PixelWidth - space * 2, "Height");
            }
        }

        public bool Symmetric { get; set; }
        /// <summary>
        /// The minimum size is fixed at 10 pixels each way.
        /// </summary>
        public double MinWidth { get { return 10; } }
        public double MinHeight { get { return 10; } }
        public Rect RealBitmapSize { get; protected set; }
        public void UpdateBitmapSize(BitmapSource bitmap)
        {
            RealBitmapSize = new Rect(0, 0, bitmap.PixelWidth, bitmap.PixelHeight);
            RaisePropertyChanged("RealBitmapSize");
        }

        #region Public Properties: Left

        public virtual double Left
        {
            get { return Get<double>("Left"); }
            set 
            {
                // Math.Round with no mode rounds halves to even, so 2.5 becomes 2 and 3.5 becomes
                // 4; the selection always sits on whole pixels.
                value = Math.Round (value, 0);

                // Only a real change raises SelectionChanged, so setting the same rounded value
                // again does nothing.
                if (Get<double>("Left") != value)
                {
                    Set(value, "Left");
                    OnSelectionChanged();
                }
            }
        }

        #endregion

        #region Public Properties: Top

        public virtual double Top
        {
            get { return Get<double>("Top"); }
            set 
            {
                value = Math.Round(value, 0);
                if (Get<double>("Top") != value)
                {
                    Set(value, "Top");
                    OnSelectionChanged();
                }
            }
        }

        #endregion

        #region Public Properties: Width

        public virtual double Width
        {
            get { return Get<double>("Width"); }
            set 
            {
                value = Math.Round(value, 0);
                if (Get<double>("Width") != value)
                {
                    Set(value, "Width");
                    OnSelectionChanged();
                }
            }
        }

        #endregion

        #region Public Properties: Height

        public virtual double Height
        {
            get { return Get<double>("Height"); }
            set 
            {
                value = Math.Round(value, 0);
                if (Get<double>("Height") != value)
                {
                    Set(value, "Height");
                    OnSelectionChanged();
                }
            }
        }

        #endregion

        #region Public Properties: Angle

        public virtual double Angle 
        {
            get { return Get<double>("Angle"); }
            set 
            {
                // Maps -30 to 330 and 370 to 10. Values below -360 stay negative; for example,
                // -400 gives -40.
                value = (value + 360) % 360;

                if (Get<double>("Angle") != value)
                {
                    Set(value, "Angle");
                    OnSelectionChanged();
                    // The cursor properties depend on Angle, so each change re-announces them.
                    RaisePropertyChanged("NSCursor");
                    RaisePropertyChanged("WECursor");
                    RaisePropertyChanged("SizeNWSE");
                    RaisePropertyChanged("SizeNESW");
                }
            }
        }

        #endregion

        protected virtual void OnSelectionChanged()
        {
            UpdateGeometryGroup();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void UpdateGeometryGroup()
        { }

        /// <summary>
        /// Writes all five values raw, with no rounding, angle normalization or SelectionChanged,
        /// then rebuilds the geometry once. Callers that depend on the event must update
        /// themselves.
        /// </summary>
        public void ApplySelection(double x, double y, double width, double height, double angle)
        {
            Set(x, "Left");
            Set(y, "Top");
            Set(width, "Width");
            Set(height, "Height");
            Set(angle, "Angle");

            UpdateGeometryGroup();
        }

        #region Custom Cursors
        private bool IsCursorInverted
        {
            get
            {
                // Inverted for angles from 45 to 135, and above 225 up to 315, where the box's
                // sides face the other way on screen. At 90 degrees, for example, the left and
                // right handles show the vertical resize cursor. The diagonal cursors swap the
                // same way.
                return !(Angle > 315 || Angle < 45 || (Angle > 135 && Angle <= 225));
            }
        }

        public Cursor WECursor
        {
            get { return IsCursorInverted ? Cursors.SizeNS : Cursors.SizeWE; }
        }

        public Cursor NSCursor
        {
            get { return IsCursorInverted ? Cursors.SizeWE : Cursors.SizeNS; }
        }

        public Cursor SizeNWSE
        {
            get { return IsCursorInverted ? Cursors.SizeNESW : Cursors.SizeNWSE; }
        }

        public Cursor SizeNESW
        {
            get { return IsCursorInverted ? Cursors.SizeNWSE : Cursors.SizeNESW; }
        }

        #endregion
    }
}
