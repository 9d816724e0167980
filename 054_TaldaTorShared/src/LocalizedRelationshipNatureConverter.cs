/*
 * Converts RelationshipNature values to and from localized display text. The constructor formats
 * every enum value with RelationshipFormatInfo and keeps a text-to-value lookup. ConvertTo
 * produces that same text, so it parses back. ConvertFrom consults the lookup first and falls back
 * to EnumConverter parsing for text it does not know.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public class LocalizedRelationshipNatureConverter : EnumConverter
    {
        /// <summary>
        /// Display text to enum value, filled once in the constructor.
        /// </summary>
        private Dictionary<string, object> _lookup;

        public LocalizedRelationshipNatureConverter() 
            : base(typeof(RelationshipNature))
        {
            _lookup = new Dictionary<string, object>();
            foreach (RelationshipNature n in GetStandardValues())
            {
                // Dictionary.Add throws ArgumentException if two values format to the same text.
                _lookup.Add(RelationshipFormatInfo.Format(n), n);
            }
        }

        private string GetValueText(CultureInfo culture, object value)
        {
            return RelationshipFormatInfo.Format(value);
        }

        private object GetValue(CultureInfo culture, string text)
        {
            object o = null;
            // Unknown text leaves o null, which ConvertFrom treats as "not found".
            _lookup.TryGetValue(text, out o);
            return o;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                object o = GetValue(culture, (string)value);
                if (o == null)
                {
                    // Unmatched text goes to EnumConverter, which can still parse enum member
                    // names and throws FormatException otherwise.
                    o = base.ConvertFrom(context, culture, value);
                }
                return o;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Only non-null values bound for string are localized; everything else is left to
            // EnumConverter.
            if (value != null && destinationType == typeof(string))
            {
                return GetValueText(culture, value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
