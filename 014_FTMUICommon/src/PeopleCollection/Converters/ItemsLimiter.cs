/*
 * A WPF converter that reverses a sequence. When the parameter parses to a positive number, it
 * keeps only that many items, so "3" on a,b,c,d,e gives e,d,c.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace FTM.UI.Common.PeopleCollection.Converters
{
    public class ItemsLimiter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var items = value as IEnumerable<object>;

            if (items == null)
            {
                return null;
            }

            items = items.Reverse();

            int count;
            // The parameter is cast to string, so it must be a string or null. Null, non-numeric
            // text, zero or a negative number returns every item, reversed.
            if (int.TryParse((string)parameter, out count))
            {
                if (count > 0)
                {
                    return items.Take(count);
                }
            }
            return items;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
