using RestorePhotoLibrary.ViewModel;

namespace RestorePhotoLibrary.Helpers
{
    /// <summary>
    /// The applied crop selection and its shape. Restoring clears the crop and, when a selection
    /// was applied, rebuilds it at the saved placement and applies the mask again.
    /// </summary>
    public class CropUndoData : IUndoData
    {
        private readonly SelectionBase _selection;
        private readonly CropShape _shape;

        public CropUndoData(SelectionBase selection, CropShape shape)
        {
            _selection = selection;
            _shape = shape;
        }

        public void Restore(IUndoTarget target)
        {
            var cropping = target.Cropping;
            cropping.Reset();

            if (_selection == null || _shape == CropShape.Unidentified)
            {
                target.ApplyCropMask();
                return;
            }

            cropping.CurrentShape = _shape;
            cropping.Selection.ApplySelection(_selection.Left, _selection.Top, _selection.Width, _selection.Height, _selection.Angle);
            target.ApplyCropMask();
        }
    }
}
