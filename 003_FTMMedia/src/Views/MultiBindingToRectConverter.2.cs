/*
 * Builds a Rect at the origin from a width and a height supplied by a multi-binding; it works one
 * way only.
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
            // The first two values are the width and the height; any value that is not a double,
            // such as an unset binding, gives null. For example, 200 and 100 give Rect(0, 0, 200,
            // 100).
            var width = values[0] as double?;
            var height = values[1] as double?;
            if (!width.HasValue || !height.HasValue) return null;
            return new Rect(0, 0, width.Value, height.Value);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
