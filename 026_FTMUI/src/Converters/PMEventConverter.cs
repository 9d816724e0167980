using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace FTM.UI.Converters
{
    /// <summary>
    /// Shows a person-model event by its type: a custom event by its own type text, any other by
    /// its type's name with the words split (e.g. "Baptism LDS").
    /// </summary>
    public class PMEventConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var pmEvent = value as Fenbera.PersonModel.Event;
            if (pmEvent == null)
                return string.Empty;
            if (pmEvent.Type == Fenbera.PersonModel.EventType.CustomEvent && !string.IsNullOrEmpty(pmEvent.TypeString))
                return pmEvent.TypeString;
            return Regex.Replace(pmEvent.Type.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
