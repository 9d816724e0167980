using System;
using System.ComponentModel;
using System.Globalization;

using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    using Format = FactTypeFormatInfo;

    /// <summary>
    /// Formats an IFactType or a FactTypeID. "G" gives the full label, "S" the short label and "A"
    /// the abbreviated label; other codes go to the base formatting.
    /// </summary>
    public class FactTypeFormatInfo : FormatInfo
    {

#pragma warning disable 1591
        public static readonly FactTypeFormatInfo Default = new FactTypeFormatInfo();
#pragma warning restore 1591

        /// <summary>
        /// These values must stay equal to the "S" and "A" literals matched in the switches below.
        /// </summary>
        public const string Short = "S";
        public const string Abbrev = "A";

        /// <summary>
        /// Only fact types with a valid ID get an ID-based key. An object that is not an IFactType
        /// keeps id 0, so whether it gets an ID key depends on IsValid for 0.
        /// </summary>
        protected override string GetCacheKey(object obj)
        {
            FactTypeID id = 0;
            if (obj is IFactType)
                id = (obj as IFactType).ID;

            if (id.IsValid && (int)id < 1000) // We cache format for all well known fact types, i.e. ID less than 1000
                return id.ToString();

            return base.GetCacheKey(obj);
        }

        protected override string InnerFormat(string format, object obj, IFormatProvider formatProvider)
        {
            // A bare FactTypeID is formatted from the default FactTypeData for that ID, not from a
            // live fact type.
            if (obj is IFactType)
                return FormatFactType(format, (IFactType)obj, formatProvider);
            else if (obj is FactTypeID)
                return FormatFactTypeID(format, (FactTypeID)obj, formatProvider);
            else
                return base.InnerFormat(format, obj, formatProvider);
        }

        /// <summary>
        /// Labels are returned as stored, so a null label yields null.
        /// </summary>
        private string FormatFactType(string format, IFactType arg, IFormatProvider formatProvider)
        {
            switch (format)
            {
                case "G": return arg.Label;
                case "S": return arg.ShortLabel;
                case "A": return arg.AbbreviatedLabel;
                default:
                    return base.InnerFormat(format, arg, formatProvider);
            }
        }
        /// <summary>
        /// Looks up FactTypeData.GetDefault on every call; the ID is not checked first.
        /// </summary>
        private string FormatFactTypeID(string format, FactTypeID arg, IFormatProvider formatProvider)
        {
            switch (format)
            {
                case "G": return FactTypeData.GetDefault(arg).Label;
                case "S": return FactTypeData.GetDefault(arg).ShortLabel;
                case "A": return FactTypeData.GetDefault(arg).AbbreviatedLabel;
                default:
                    return base.InnerFormat(format, arg, formatProvider);
            }
        }
    } // end of class FactTypeFormatInfo
} // end of namespace TaldaTor.Shared


namespace TaldaTor.Shared
{
    /// <summary>
    /// Adds one conversion to Int32Converter: from a numeric string to PersonID. All other
    /// conversions use the base behaviour.
    /// </summary>
    class PersonIDConverter : Int32Converter
    {
        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo"/>. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
        /// <param name="destinationType">The <see cref="T:System.Type"/> to convert the <paramref name="value"/> parameter to.</param>
        /// <returns>
        /// An <see cref="T:System.Object"/> that represents the converted value.
        /// </returns>
        /// <exception cref="T:System.ArgumentNullException">The <paramref name="destinationType"/> parameter is null. </exception>
        /// <exception cref="T:System.NotSupportedException">The conversion cannot be performed. </exception>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            int pid;
            // int.TryParse uses the current culture, not the culture argument. "12" gives PersonID
            // 12; "12a", null, or a number outside the int range fall through to the base, which
            // may throw NotSupportedException.
            if (destinationType == typeof(PersonID) &&
                value is string &&
                int.TryParse(value as string, out pid))
                return (PersonID)pid;

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Converts the given object to the converter's native type.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo"/> that specifies the culture to represent the number.</param>
        /// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
        /// <returns>
        /// An <see cref="T:System.Object"/> that represents the converted value.
        /// </returns>
        /// <exception cref="T:System.NotSupportedException">The conversion cannot be performed. </exception>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// The same conversion as PersonIDConverter, targeting FactTypeID.
    /// </summary>
    class FactTypeIDConverter : Int32Converter
    {
        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo"/>. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
        /// <param name="destinationType">The <see cref="T:System.Type"/> to convert the <paramref name="value"/> parameter to.</param>
        /// <returns>
        /// An <see cref="T:System.Object"/> that represents the converted value.
        /// </returns>
        /// <exception cref="T:System.ArgumentNullException">The <paramref name="destinationType"/> parameter is null. </exception>
        /// <exception cref="T:System.NotSupportedException">The conversion cannot be performed. </exception>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            int pid;
            // A non-numeric or out-of-range string falls through to Int32Converter.ConvertTo.
            if (destinationType == typeof(FactTypeID) &&
                value is string &&
                int.TryParse(value as string, out pid))
                return (FactTypeID)pid;

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Converts the given object to the converter's native type.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo"/> that specifies the culture to represent the number.</param>
        /// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
        /// <returns>
        /// An <see cref="T:System.Object"/> that represents the converted value.
        /// </returns>
        /// <exception cref="T:System.NotSupportedException">The conversion cannot be performed. </exception>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return base.ConvertFrom(context, culture, value);
        }
    }
}
