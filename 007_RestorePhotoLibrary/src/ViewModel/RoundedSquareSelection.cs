/*
 * Crop selection shaped as a rectangle with rounded corners, rotated by Angle about its own
 * centre. One RectangleGeometry is built from the base placement in the constructor.
 * UpdateGeometryGroup then changes it in place whenever SelectionBase reports a change, so
 * GetGeometry always hands out that same live object.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RestorePhotoLibrary.ViewModel
{
    public class RoundedSquareSelection : SelectionBase
    {
        private RectangleGeometry _rectangleGeometry;

        public RoundedSquareSelection(BitmapSource bitmap)
            : base(bitmap)
        {
            _rectangleGeometry = new RectangleGeometry(new Rect(Left, Top, Width, Height));
            _rectangleGeometry.Transform = new RotateTransform(0);
            // The corner radius is 4% of the shorter side, so a 720x720 selection gets 28.8.
            _rectangleGeometry.RadiusX = _rectangleGeometry.RadiusY = CornerRadius = CalculateCornerRadius();
        }

        public RoundedSquareSelection(BitmapSource bitmap, SelectionBase selection)
            : this(bitmap)
        {
            // Copies another selection's placement, when one is given, in place of the default.
            if (selection != null)
            {
                ApplySelection(selection.Left, selection.Top, selection.Width, selection.Height, selection.Angle);
            }
        }

        /// <summary>
        /// Обновить геометрию
        /// </summary>
        protected override void UpdateGeometryGroup()
        {
            CornerRadius = CalculateCornerRadius();

            // The rotation centre follows the rectangle's centre, so turning does not shift the
            // selection.
            _rectangleGeometry.Rect = new Rect(Left, Top, Width, Height);
            ((RotateTransform)_rectangleGeometry.Transform).CenterX = Left + Width / 2;
            ((RotateTransform)_rectangleGeometry.Transform).CenterY = Top + Height / 2;
            ((RotateTransform)_rectangleGeometry.Transform).Angle = Angle;
            _rectangleGeometry.RadiusX = _rectangleGeometry.RadiusY = CornerRadius;
        }

        public override Geometry GetGeometry()
        {
            return _rectangleGeometry;
        }

        public double CornerRadius
        {
            get { return Get<double>("CornerRadius"); }
            private set { Set(value, "CornerRadius"); }
        }

        private double CalculateCornerRadius()
        {
            return Math.Min(Width, Height) * 0.04;
        }
    }
}
