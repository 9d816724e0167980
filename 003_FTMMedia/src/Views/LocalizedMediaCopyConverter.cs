/*
 * Converts MediaCopyType values into localized Copy or Link text for string targets and leaves
 * other conversions to EnumConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using FTM.Shared;
using FTM.Media.Constants;

namespace FTM.Media.Views
{
    public class LocalizedMediaCopyConverter : EnumConverter
    {
        public LocalizedMediaCopyConverter() :
            base(typeof(MediaCopyType))
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
        {
            if (type == typeof(string))
            {
                // The value is parsed back from its text, so Link becomes "Link" and then
                // GlobalStrings.Link; a null value throws.
                MediaCopyType c = (MediaCopyType)Enum.Parse(typeof(MediaCopyType), value.ToString());

                return c == MediaCopyType.Copy ? GlobalStrings.Copy : GlobalStrings.Link;
            }

            return base.ConvertTo(context, culture, value, type);
        }
    }
}
