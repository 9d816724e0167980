/*
 * Provides a circular selection that keeps an EllipseGeometry, rotated about its centre, in step
 * with the base selection's Left, Top, Width, Height and Angle whenever UpdateGeometryGroup runs.
 * A new selection either centres a circle on the bitmap or inscribes one in an existing selection,
 * keeping that selection's angle. Diameter reports the smaller side.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RestorePhotoLibrary.ViewModel
{
    public class RoundSelection : SelectionBase
    {
        EllipseGeometry _ellipseGeometry; 
        double _diameter;

        /// <summary>
        /// The geometry and its rotation are in place before any ApplySelection call below. The
        /// center flag is true only when there is no selection to copy.
        /// </summary>
        private RoundSelection(BitmapSource bitmap,bool center) : base(bitmap)
        {
            _ellipseGeometry = new EllipseGeometry(new Rect(Left, Top, Width, Height));
            _ellipseGeometry.Transform = new RotateTransform(0);

            if (center)
            {
                var diameter = System.Math.Min(Width, Height);
                // Centres a circle whose size is the smaller side, e.g. diameter 600 on an 800×600
                // bitmap gives left 100 and top 0.
                ApplySelection(bitmap.PixelWidth / 2 - diameter / 2, bitmap.PixelHeight / 2 - diameter / 2, diameter, diameter, 0);
            }
        }

         
        public RoundSelection(BitmapSource bitmap)
            : this(bitmap,true)
        {

        }

        public RoundSelection(BitmapSource bitmap, SelectionBase selection)
            : this(bitmap, selection == null)
        {
            if (selection != null)
            {
                var diameter = System.Math.Min(selection.Width, selection.Height);
                // The circle sits in the middle of the longer side; for example, a 200×100
                // selection at left 10 gives diameter 100 and left 60.
                var left = selection.Left + (diameter < selection.Width ? (selection.Width - diameter) / 2 : 0);
                var top = selection.Top + (diameter < selection.Height ? (selection.Height - diameter) / 2 : 0);

                ApplySelection(left, top, diameter, diameter, selection.Angle);
            }
        }
        
        public double Diameter
        {
            get { return _diameter; }
            set 
            {
                _diameter = value;
                RaisePropertyChanged("Diameter");
            }
        }

        protected override void UpdateGeometryGroup()
        {
            _ellipseGeometry.RadiusX = Width / 2;
            _ellipseGeometry.RadiusY = Height / 2;
            
            // The rotation is kept about the ellipse centre, so turning the selection does not
            // move it.
            _ellipseGeometry.Center = new Point(Left + Width / 2, Top + Height / 2);            
            (_ellipseGeometry.Transform as RotateTransform).CenterX = Left + Width /2;
            (_ellipseGeometry.Transform as RotateTransform).CenterY = Top + Height / 2;
            (_ellipseGeometry.Transform as RotateTransform).Angle = Angle;

            Diameter = Height < Width ? Height : Width;
        }

        public override Geometry GetGeometry()
        {
            return _ellipseGeometry;
        }
    }
}
