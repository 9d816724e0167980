using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Effects;
using FTM.Shared.ViewModels;
using RestorePhotoLibrary.PhotoEffect;

namespace RestorePhotoLibrary.ViewModel
{
    /// <summary>
    /// Creates the photo shader and the blur effect and binds them two-way to the properties of
    /// the same names on the derived view model.
    /// </summary>
    public abstract class BaseRestorePhotoEffectVM : ViewModelBase
    {
        protected readonly RestorePhotoEffect _photoEffect = new RestorePhotoEffect();
        protected readonly BlurEffect _blurEffect = new BlurEffect();

        protected BaseRestorePhotoEffectVM()
        {
            Bind(_photoEffect, "Amount", RestorePhotoEffect.AmountProperty);
            Bind(_photoEffect, "Brightness", RestorePhotoEffect.BrightnessProperty);
            Bind(_photoEffect, "Contrast", RestorePhotoEffect.ContrastProperty);
            Bind(_photoEffect, "InputSize", RestorePhotoEffect.InputSizeProperty);
            Bind(_photoEffect, "Saturation", RestorePhotoEffect.SaturationValueProperty);
            Bind(_blurEffect, "BlurRadius", BlurEffect.RadiusProperty);
        }

        private void Bind(DependencyObject target, string path, DependencyProperty property)
        {
            BindingOperations.SetBinding(target, property, new Binding(path)
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
        }
    }
}
