/*
 * Converts Sex values to and from localized display text. Each value is registered in the lookup
 * under two texts, the default format and the "A" format, so either form parses back. ConvertTo
 * always writes the default form. Strings missing from the lookup are left to EnumConverter
 * parsing.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public class LocalizedSexConverter : EnumConverter
    {
        /// <summary>
        /// Display text to Sex value, holding both formats of every value.
        /// </summary>
        private Dictionary<string, object> _lookup;

        public LocalizedSexConverter() 
            : base(typeof(Sex))
        {
            _lookup = new Dictionary<string, object>();
            foreach (Sex s in GetStandardValues())
            {
                _lookup.Add(SexFormatInfo.Format(s), s);
                // Dictionary.Add throws ArgumentException if the "A" text equals any text already
                // added, including the default text of the same value.
                _lookup.Add(SexFormatInfo.Format("A", s), s);
            }
        }

        private string GetValueText(System.Globalization.CultureInfo culture, object value)
        {
            // Writes the default format only, not the "A" form.
            return SexFormatInfo.Format(value);
        }

        private object GetValue(System.Globalization.CultureInfo culture, string text)
        {
            object o = null;
            // Leaves o null when neither format matches.
            _lookup.TryGetValue(text, out o);
            return o;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                object o = GetValue(culture, (string)value);
                if (o == null)
                {
                    // Falls back to EnumConverter, which parses member names and throws
                    // FormatException for other text.
                    o = base.ConvertFrom(context, culture, value);
                }
                return o;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Non-null values converted to string use the localized text; other cases use the base
            // behaviour.
            if (value != null && destinationType == typeof(string))
            {
                return GetValueText(culture, value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
