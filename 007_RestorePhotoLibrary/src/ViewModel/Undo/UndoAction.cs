namespace RestorePhotoLibrary.ViewModel
{
    /// <summary>
    /// The view model an undo action restores its state into.
    /// </summary>
    public interface IUndoTarget
    {
        CropViewModel Cropping { get; }

        System.Windows.Media.Imaging.WriteableBitmap Bitmap { get; set; }

        IPhotoEffectProperties EffectProperties { get; }

        void ApplyCropMask();
    }

    /// <summary>
    /// A saved state that can be written back into the undo target.
    /// </summary>
    public interface IUndoData
    {
        void Restore(IUndoTarget target);
    }

    public interface IUndoAction
    {
        void Undo(IUndoTarget target);
    }

    public interface IUndoAction<T> : IUndoAction
    {
        T Data { get; }
    }

    public class UndoAction<T> : IUndoAction<T> where T : IUndoData
    {
        public UndoAction(T data)
        {
            Data = data;
        }

        public T Data { get; }

        public void Undo(IUndoTarget target)
        {
            Data.Restore(target);
        }
    }
}
