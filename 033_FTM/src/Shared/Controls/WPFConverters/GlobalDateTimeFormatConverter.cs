using System;
using System.Globalization;
using System.Windows.Data;

namespace FTM.Shared.Controls.WPFConverters
{
    /// <summary>
    /// Shows a date and time the way the program shows them everywhere: the culture's short date
    /// and short time.
    /// </summary>
    public class GlobalDateTimeFormatConverter : IValueConverter
    {
        public static string ConvertToString(DateTime dateTime)
        {
            return dateTime.ToString("g", CultureInfo.CurrentCulture);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTime dateTime ? ConvertToString(dateTime) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DateTime.TryParse(value as string, CultureInfo.CurrentCulture, DateTimeStyles.None, out var result) ? result : value;
        }
    }
}
