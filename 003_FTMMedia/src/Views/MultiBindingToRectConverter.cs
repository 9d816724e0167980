/*
 * Builds a Rect at the origin from the first two multibinding values, taken as width and height.
 * It returns null if either value is not a boxed double, and it converts one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FTM.Media.Views
{
    internal class MultiBindingToRectConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // `as double?` gives null for any value that is not a double, including an unset
            // binding value.
            var width = values[0] as double?;
            var height = values[1] as double?;

            if (width == null || height == null) return null;

            return new Rect(0, 0, width.Value, height.Value);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
