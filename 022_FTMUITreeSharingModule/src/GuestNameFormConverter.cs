using System;
using System.Globalization;
using System.Windows.Data;
using TaldaTor.Shared;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Shows a guest's name (kept as the guest list writes it: "Family, Given Suffix", or as the
    /// address book gave it: "Given Family") in the name layout the parameter names, e.g. FL
    /// ("Given Family").
    /// </summary>
    public class GuestNameFormConverter : IValueConverter
    {
        public const string FL = "FL";

        public static readonly GuestNameFormConverter Instance = new GuestNameFormConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string name = value as string;
            if (string.IsNullOrWhiteSpace(name))
            {
                return name;
            }

            PersonName personName;
            int comma = name.IndexOf(',');
            if (comma >= 0)
            {
                personName = new PersonName(name.Substring(comma + 1).Trim(), name.Substring(0, comma).Trim(), null);
            }
            else
            {
                // The last word of a name without a comma is the family name.
                string trimmed = name.Trim();
                int space = trimmed.LastIndexOf(' ');
                personName = space < 0
                    ? new PersonName(trimmed, null, null)
                    : new PersonName(trimmed.Substring(0, space).Trim(), trimmed.Substring(space + 1), null);
            }
            return personName.ToString(parameter as string ?? FL);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
