/*
 * Formats places. An IPlace either gets the DN display-name format or has its Name formatted by
 * the base place-name formatter, and any other object goes straight to the base.
 */
using System;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public class PlaceFormatInfo : PlaceNameFormatInfo
    {
        public const string DisplayName = "DN";
        #region Class members

        #region Static part

        public static readonly PlaceFormatInfo Default = new PlaceFormatInfo();

        #endregion Static part

        #endregion Class members

        protected override string InnerFormat(string format, object obj, IFormatProvider formatProvider)
        {
            if (obj is IPlace)
            {
                return FormatPlace(format, (IPlace)obj, formatProvider);
            }
            return base.InnerFormat(format, obj, formatProvider);
        }

        private string FormatPlace(string format, IPlace place, IFormatProvider formatProvider)
        {
            // DN uses the stored display name first, then an empty string when there is no name,
            // and otherwise formats the name with a null format through InnerFormat.
            if (format == DisplayName)
            {
                if (!string.IsNullOrEmpty(place.DisplayName))
                {
                    return place.DisplayName;
                }
                if (place.Name == null)
                {
                    return string.Empty;
                }
                return InnerFormat(null, place.Name, formatProvider);
            }
            return base.InnerFormat(format, place.Name, formatProvider);
        }
    }
}
