/*
 * Provides a rectangular selection that keeps a RectangleGeometry, rotated about its own centre,
 * matched to the base selection's bounds and angle. The second constructor copies another
 * selection's bounds and angle; a null selection keeps the base defaults.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RestorePhotoLibrary.ViewModel
{
    public class SquareSelection : SelectionBase
    {
        #region Поля.

        RectangleGeometry _rectangleGeometry;

        #endregion

        #region Конструкторы.

        public SquareSelection(BitmapSource bitmap) :
            base(bitmap)
        {
            _rectangleGeometry = new RectangleGeometry(new Rect(Left, Top, Width, Height));
            _rectangleGeometry.Transform = new RotateTransform(0);
        }

        public SquareSelection(BitmapSource bitmap, SelectionBase selection) :
             this(bitmap)
        {
            if (selection != null)
            {
                ApplySelection(selection.Left, selection.Top, selection.Width, selection.Height, selection.Angle);
            }
        }
        #endregion

        #region Методы.

        /// <summary>
        /// Refreshes the rectangle from the current bounds and moves the rotation centre to its
        /// middle, so the rectangle turns in place by Angle.
        /// </summary>
        protected override void UpdateGeometryGroup()
        {
            _rectangleGeometry.Rect =  new Rect(Left, Top, Width, Height);
  
            RotateTransform rotateTransform = (RotateTransform)_rectangleGeometry.Transform;
            rotateTransform.CenterX = Left + Width/2;
            rotateTransform.CenterY = Top + Height/2;
            rotateTransform.Angle = Angle;
        }
        /// <summary>
        /// Возвращает геометрию выделения.
        /// </summary>
        public override Geometry GetGeometry()
        {
            return _rectangleGeometry;
        }

        #endregion

    }
}
