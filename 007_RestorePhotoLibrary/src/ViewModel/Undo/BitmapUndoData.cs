using System.Windows.Media.Imaging;

namespace RestorePhotoLibrary.ViewModel
{
    /// <summary>
    /// The photo bitmap as it was; restoring puts that bitmap back into the target.
    /// </summary>
    public class BitmapUndoData : IUndoData
    {
        public BitmapUndoData(WriteableBitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public WriteableBitmap Bitmap { get; }

        public void Restore(IUndoTarget target)
        {
            target.Bitmap = Bitmap;
        }
    }
}
