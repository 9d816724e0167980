using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using FTM.Shared.Controls.ImageProcessing;

namespace FTM.Shared.Controls.WPFControls
{
    /// <summary>
    /// A decoded bitmap frame shown by the <see cref="ImageViewer"/>, with the rotation applied to it.
    /// </summary>
    public class TransformableBitmapFrameShort
    {
        private readonly BitmapFrameLite _frame;
        private int _rotation;

        public TransformableBitmapFrameShort(BitmapFrameLite frame)
        {
            _frame = frame;
            Source = frame.BitmapSource;
        }

        /// <summary>
        /// The frame's bitmap, turned by <see cref="Rotation"/>.
        /// </summary>
        public BitmapSource Source { get; private set; }

        /// <summary>
        /// Clockwise rotation in degrees (a multiple of 90).
        /// </summary>
        public int Rotation
        {
            get { return _rotation; }
            set
            {
                var rotation = ((value % 360) + 360) % 360;
                if (rotation == _rotation)
                    return;
                _rotation = rotation;
                Source = rotation == 0
                    ? _frame.BitmapSource
                    : new TransformedBitmap(_frame.BitmapSource, new RotateTransform(rotation));
                RotationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler RotationChanged;
    }
}
