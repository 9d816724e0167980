/*
 * Multi-binding converter that yields a boxed bool telling whether a help hint should show.
 */
namespace FTM.UI.TreeSharingModule.Helpers
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class VisibilityHelpHintConverter : IMultiValueConverter
    {
        /// <summary>
        /// Needs exactly four values: a bool enabled flag, the hint's index as a string, the
        /// current index as an int, and a bool show-hints flag. For example {true, "2", 2, true}
        /// gives true, while {true, "2", 3, true} gives false. A wrong count, wrong type, or
        /// unparseable index gives false.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length == 4)
            {
                if (values[0] is bool isEnabled)
                {
                    if (values[1] is string strIndex &&
                        int.TryParse(strIndex, out int index))
                    {
                        if (values[2] is int currentIndex)
                        {
                            if (values[3] is bool showHints)
                            {
                                if (isEnabled && showHints && index == currentIndex)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[0];
        }
    }
}
