using System;
using System.Globalization;
using System.Windows.Data;
using RestorePhotoLibrary.ViewModel;

namespace RestorePhotoLibrary.Converters
{
    /// <summary>
    /// Maps the visible slider scale (-10 .. 0 .. 10) onto an effect value's (minimum, default,
    /// maximum) range, each half linearly: slider 0 is the default, -10 the minimum and 10 the
    /// maximum. Convert goes from the effect value to the slider, ConvertBack the other way.
    /// </summary>
    public abstract class ScalingConverter : IValueConverter
    {
        protected abstract Tuple<double, double, double> Range { get; }

        private static Tuple<double, double, double> Slider => PhotoEffectViewModel.kVisibleSliderRange;

        /// <summary>
        /// The effect value a slider position stands for, e.g. brightness for slider -5 is -0.3.
        /// </summary>
        public static double ScaleSliderValue<T>(double sliderValue) where T : ScalingConverter, new()
        {
            return new T().ToValue(sliderValue);
        }

        private double ToValue(double slider)
        {
            var r = Range;
            return slider < Slider.Item2
                ? r.Item2 + (slider - Slider.Item2) / (Slider.Item1 - Slider.Item2) * (r.Item1 - r.Item2)
                : r.Item2 + (slider - Slider.Item2) / (Slider.Item3 - Slider.Item2) * (r.Item3 - r.Item2);
        }

        private double ToSlider(double value)
        {
            var r = Range;
            return value < r.Item2
                ? Slider.Item2 + (value - r.Item2) / (r.Item1 - r.Item2) * (Slider.Item1 - Slider.Item2)
                : Slider.Item2 + (value - r.Item2) / (r.Item3 - r.Item2) * (Slider.Item3 - Slider.Item2);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ToSlider(System.Convert.ToDouble(value, culture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ToValue(System.Convert.ToDouble(value, culture));
        }
    }

    public class BrightnessConverter : ScalingConverter
    {
        protected override Tuple<double, double, double> Range => PhotoEffectViewModel.kBrightnessRange;
    }

    public class ContrastConverter : ScalingConverter
    {
        protected override Tuple<double, double, double> Range => PhotoEffectViewModel.kContrastRange;
    }
}
