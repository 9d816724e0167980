/*
 * Turns true into a hidden Visibility and false into Visible for one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FTM.WPFControls
{
	public class InvertedBoolToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var hiddenVisibility = Visibility.Collapsed;
			// A Visibility value or its name picks the hidden state, which defaults to Collapsed.
			if (parameter is Visibility visibility)
				hiddenVisibility = visibility;
			else if (parameter is string text)
				Enum.TryParse(text, out hiddenVisibility);

			return (bool)value ? hiddenVisibility : Visibility.Visible;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
