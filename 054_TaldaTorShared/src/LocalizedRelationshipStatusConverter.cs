/*
 * Converts RelationshipStatus values to and from localized display text. Each enum value is
 * formatted once with RelationshipFormatInfo into a text-to-value lookup. ConvertTo emits that
 * text, and ConvertFrom reads it back, deferring to EnumConverter when the text is not in the
 * lookup.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public class LocalizedRelationshipStatusConverter : EnumConverter
    {
        /// <summary>
        /// Display text to status value, built in the constructor and only read afterwards.
        /// </summary>
        private Dictionary<string, object> _lookup;

        public LocalizedRelationshipStatusConverter() 
            : base(typeof(RelationshipStatus))
        {
            _lookup = new Dictionary<string, object>();
            foreach (RelationshipStatus s in GetStandardValues())
            {
                // Duplicate display texts make Dictionary.Add throw ArgumentException and abort
                // construction.
                _lookup.Add(RelationshipFormatInfo.Format(s), s);
            }
        }

        private string GetValueText(System.Globalization.CultureInfo culture, object value)
        {
            // Uses the same formatter that filled the lookup, so the text it returns is always
            // found again by GetValue.
            return RelationshipFormatInfo.Format(value);
        }

        private object GetValue(CultureInfo culture, string text)
        {
            object o = null;
            // A missing key leaves o null.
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
                    // Text outside the lookup is handed to EnumConverter, which may accept a
                    // member name or throw FormatException.
                    o = base.ConvertFrom(context, culture, value);
                }
                return o;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // A null value or a non-string target goes to the base converter unchanged.
            if (value != null && destinationType == typeof(string))
            {
                return GetValueText(culture, value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
