namespace RestorePhotoLibrary.ViewModel
{
    /// <summary>
    /// Darkroom presets for dark photos, lightest correction first.
    /// </summary>
    public enum DarkEffect
    {
        Low,
        Middle,
        High
    }

    /// <summary>
    /// The four adjustments the user sets; blur radius and sharpening amount follow from Sharpness.
    /// </summary>
    public interface IPhotoEffectProperties
    {
        double Sharpness { get; }
        double Brightness { get; }
        double Contrast { get; }
        double Saturation { get; }
    }

    /// <summary>
    /// An undo step of the photo restoration view model.
    /// </summary>
    public interface IPhotoEffectUndoRecord
    {
        void ApplyUndo(RestorePhotoEffectVM undoTarget);
    }

    /// <summary>
    /// The adjustments as they were before a change. Restoring writes them back into the target's
    /// effect settings without taking a new undo snapshot; Sharpness goes first so its setter
    /// rebuilds blur and amount.
    /// </summary>
    public class EffectUndoData : IUndoData, IPhotoEffectProperties
    {
        public EffectUndoData(IPhotoEffectProperties source)
        {
            Sharpness = source.Sharpness;
            Brightness = source.Brightness;
            Contrast = source.Contrast;
            Saturation = source.Saturation;
        }

        public double Sharpness { get; }
        public double Brightness { get; }
        public double Contrast { get; }
        public double Saturation { get; }

        public void Restore(IUndoTarget target)
        {
            var effect = (PhotoEffectViewModel)target.EffectProperties;
            using (effect.LockUndo())
            {
                effect.Sharpness = Sharpness;
                effect.Brightness = Brightness;
                effect.Contrast = Contrast;
                effect.Saturation = Saturation;
            }
        }
    }
}
