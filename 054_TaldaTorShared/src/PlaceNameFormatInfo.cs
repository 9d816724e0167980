using System;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Formats place names. "G" gives the whole name; "S" gives its first (smallest) part; "FN"
    /// gives the whole name without its country. A name
    /// that ends with HomeCountry is written without it.
    /// </summary>
    public class PlaceNameFormatInfo : FormatInfo
    {
        public static readonly PlaceNameFormatInfo Default = FormatInfo.GetDefault<IPlaceName, PlaceNameFormatInfo>();

        public const string ShortName = "S";

        /// <summary>
        /// The whole name without its country.
        /// </summary>
        public const string FullName = "FN";

        private static string s_homeCountry;

        /// <summary>
        /// The country left out of displayed names; null or empty leaves every country in.
        /// </summary>
        public static string HomeCountry
        {
            get { return s_homeCountry; }
            set { s_homeCountry = value; }
        }

        protected override string InnerFormat(string format, object obj, IFormatProvider formatProvider)
        {
            if (obj is IPlaceName)
                return FormatPlaceName(format, (IPlaceName)obj, formatProvider);
            return base.InnerFormat(format, obj, formatProvider);
        }

        private string FormatPlaceName(string format, IPlaceName name, IFormatProvider formatProvider)
        {
            string text = name.Text ?? string.Empty;
            if (!string.IsNullOrEmpty(s_homeCountry))
            {
                string suffix = ", " + s_homeCountry;
                if (text.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
                    text = text.Substring(0, text.Length - suffix.Length);
            }
            switch (format)
            {
                case null:
                case "G":
                    return text;
                case ShortName:
                    int comma = text.IndexOf(',');
                    return (comma < 0 ? text : text.Substring(0, comma)).Trim();
                case FullName:
                    string country = name.Country;
                    if (!string.IsNullOrEmpty(country) && text.EndsWith(", " + country, StringComparison.Ordinal))
                        text = text.Substring(0, text.Length - country.Length - 2);
                    return text;
                default:
                    return base.InnerFormat(format, name, formatProvider);
            }
        }
    }
}
