/*
 * Maps a bool binding value to a brush: false gives blue, true gives red, and any value that isn't
 * a bool gives green-yellow. Converting back isn't supported.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;

namespace FTM.Media.Views.CropMediaDialog.Converter
{
	public class BoolToColorBrushConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is bool)
			{
				var isSelected = (bool)value;
				if (!isSelected)
				{
					return Brushes.Blue;
				}
				return Brushes.Red;
			}
			return Brushes.GreenYellow;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
