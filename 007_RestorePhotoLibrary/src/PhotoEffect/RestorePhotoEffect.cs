using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace RestorePhotoLibrary.PhotoEffect
{
    /// <summary>
    /// The darkroom's pixel shader: brightness, contrast, saturation and unsharp-mask amount over
    /// the input image, whose pixel size the shader needs for its neighbour samples. The compiled
    /// shader, PhotoEffect/Effects/RestorePhotoEffect.ps, is a resource of this assembly.
    /// </summary>
    public class RestorePhotoEffect : BasePhotoEffect
    {
        public static readonly DependencyProperty InputProperty =
            ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(RestorePhotoEffect), 0);
        public static readonly DependencyProperty AmountProperty = DependencyProperty.Register("Amount", typeof(double),
            typeof(RestorePhotoEffect), new UIPropertyMetadata(0.0, PixelShaderConstantCallback(0)));
        public static readonly DependencyProperty BrightnessProperty = DependencyProperty.Register("Brightness", typeof(double),
            typeof(RestorePhotoEffect), new UIPropertyMetadata(0.0, PixelShaderConstantCallback(1)));
        public static readonly DependencyProperty ContrastProperty = DependencyProperty.Register("Contrast", typeof(double),
            typeof(RestorePhotoEffect), new UIPropertyMetadata(1.0, PixelShaderConstantCallback(2)));
        public static readonly DependencyProperty InputSizeProperty = DependencyProperty.Register("InputSize", typeof(Size),
            typeof(RestorePhotoEffect), new UIPropertyMetadata(new Size(1024, 768), PixelShaderConstantCallback(3)));
        public static readonly DependencyProperty SaturationValueProperty = DependencyProperty.Register("SaturationValue", typeof(double),
            typeof(RestorePhotoEffect), new UIPropertyMetadata(1.0, PixelShaderConstantCallback(4)));

        public RestorePhotoEffect()
        {
            PixelShader = new PixelShader { UriSource = MakePackUri("RestorePhotoEffect.ps") };
            UpdateShaderValue(InputProperty);
            UpdateShaderValue(AmountProperty);
            UpdateShaderValue(BrightnessProperty);
            UpdateShaderValue(ContrastProperty);
            UpdateShaderValue(InputSizeProperty);
            UpdateShaderValue(SaturationValueProperty);
        }

        public Brush Input
        {
            get { return (Brush)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); }
        }

        public double Amount
        {
            get { return (double)GetValue(AmountProperty); }
            set { SetValue(AmountProperty, value); }
        }

        public double Brightness
        {
            get { return (double)GetValue(BrightnessProperty); }
            set { SetValue(BrightnessProperty, value); }
        }

        public double Contrast
        {
            get { return (double)GetValue(ContrastProperty); }
            set { SetValue(ContrastProperty, value); }
        }

        public Size InputSize
        {
            get { return (Size)GetValue(InputSizeProperty); }
            set { SetValue(InputSizeProperty, value); }
        }

        public double SaturationValue
        {
            get { return (double)GetValue(SaturationValueProperty); }
            set { SetValue(SaturationValueProperty, value); }
        }
    }
}
