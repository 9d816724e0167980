/*
 * A WPF value converter that turns an IPersonGroupInfo into the count text that ColorCodingUtil
 * builds from its PersonsCount. Any other value, including null, yields null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common.PeopleCollection.Converters
{
    public class GroupPersonsCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var person = value as IPersonGroupInfo;

            if (person == null)
            {
                return null;
            }
            return FTM.Shared.Controls.ColorCodingUtil.MakeGroupPersonsCountString(person.PersonsCount);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Always returns 0, so a two-way binding gets no real value back.
            return 0;
        }
    }
}
