/*
 * Converts a busy flag into a cursor for XAML bindings and, as a side effect of each conversion,
 * sets or clears the application-wide Mouse.OverrideCursor. Used as a markup extension, it hands
 * out one shared static instance.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using Cursors = System.Windows.Input.Cursors;
using Mouse = System.Windows.Input.Mouse;

namespace FTM.UI.Extra.Sync.JALTALOR
{
    [ValueConversion(typeof(bool), typeof(System.Windows.Input.Cursors))]
    public class BusyMouseConverter : MarkupExtension, IValueConverter
    {
        private static BusyMouseConverter instance = new BusyMouseConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool)
            {
                // True shows the wait cursor everywhere, not just on the bound element, and false
                // clears the override. A non-bool value leaves the override untouched and returns
                // null.
                if ((bool)value)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    return Cursors.Wait;
                }
                else
                {
                    Mouse.OverrideCursor = null;
                    return null;
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is System.Windows.Input.Cursor)
            {
                // Only the wait cursor maps back to true.
                if (value == Cursors.Wait)
                    return true;
                else
                    return false;
            }
            return null;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return instance;
        }
    }
}
