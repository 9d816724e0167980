/*
 * Converts between a list of T and a single string in which the items are separated by "; ",
 * turning each item to or from text with the TypeConverter registered for T. Writing joins each
 * item's string form, and reading splits on ';' and converts each piece back. Most of the other
 * overrides pass straight to the base TypeConverter, so standard values, properties, instance
 * creation and validity know nothing about the list contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace FTM.Shared
{
    /// <summary>
    /// T is the element type, and its own registered converter does all per-item work in both
    /// directions.
    /// </summary>
    public class ListConverter<T> : TypeConverter {
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(
            System.ComponentModel.ITypeDescriptorContext context) {
            return base.GetStandardValues(context);
        }
        
        public override bool GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext context) {
            return base.GetPropertiesSupported(context);
        }
        
        public override PropertyDescriptorCollection GetProperties(
            System.ComponentModel.ITypeDescriptorContext context,
            object value, Attribute[] attributes) {
            return base.GetProperties(context, value, attributes);
        }
        
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
            return base.GetStandardValuesExclusive(context);
        }
        
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
            return base.GetStandardValuesSupported(context);
        }
        
        public override object CreateInstance(
            ITypeDescriptorContext context,
            IDictionary propertyValues) {
            return base.CreateInstance(context, propertyValues);
        }
        
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context) {
            return base.GetCreateInstanceSupported(context);
        }
        
        public override bool IsValid(ITypeDescriptorContext context, object value) {
            return base.IsValid(context, value);
        }
        
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            // Reports string, List<T> and IList<T> as targets, but ConvertTo builds only strings
            // itself and hands every other target to the base class.
            if (destinationType == typeof(string))
            {
                return true;
            }
            if (destinationType == typeof(List<T>))
            {
                return true;
            }
            if (destinationType == typeof(IList<T>))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }
        
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            if (sourceType == typeof(string))
            {
                return true;
            }
            if (sourceType == typeof(List<T>))
            {
                return true;
            }
            if (sourceType == typeof(IList<T>))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }
        
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
            // Runs for any IList<T> value, including List<T> and arrays of T; a null value is not
            // an IList<T> and falls through to the base.
            if (destinationType == typeof(string) && value is IList<T>)
            {
                IList<T> list = (IList<T>)value;
                // Looked up once per call and reused for every item.
                TypeConverter tc = TypeDescriptor.GetConverter(typeof(T));
                var sb = new StringBuilder();

                for (int i = 0; i < list.Count; i++)
                {
                    T item = list[i];
                    string s = tc.ConvertToString(item);
                    sb.Append(s);

                    // Adds the separator between items only, so [1, 2, 3] gives "1; 2; 3", a
                    // single item gives "1", and an empty list gives "".
                    if (i < list.Count - 1)
                    {
                        sb.Append("; ");
                    }
                }

                return sb.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
            if (value is string)
            {
                // The trimmed copy is used only for the emptiness test, so "" or "   " yields an
                // empty list rather than a one-item list.
                string stringValue = (value as string).Trim();
                var result = new List<T>();

                if (!string.IsNullOrEmpty(stringValue))
                {
                    // Splits the untrimmed input on the bare ';', so pieces keep any surrounding
                    // spaces: "1; 2" gives "1" and " 2".
                    string[] parts = (value as string).Split(';');

                    TypeConverter tc = TypeDescriptor.GetConverter(typeof(T));

                    foreach (string item in parts)
                    {
                        // Each piece is passed to the element converter's ConvertTo with T as the
                        // target type and then cast to T.
                        T item2 = (T)tc.ConvertTo(item, typeof(T));
                        result.Add(item2);
                    }
                }

                // A string input yields a new List<T>, never null.
                return result;
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
