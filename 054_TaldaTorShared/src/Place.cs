using System;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// A place as plain data: its id, name and display name. The place managers create and return
    /// places from it; it is also the IPlace of facts that are not stored.
    /// </summary>
    public class Place : IPlace
    {
        private FormatInfo _formatter;

        public Place()
        {
        }

        /// <summary>
        /// A place known by its name and place-authority code only.
        /// </summary>
        public Place(PlaceName name, int? code)
            : this(name, null, null, code)
        {
        }

        public Place(PlaceName name, float? latitude, float? longitude, int? code)
        {
            Name = name;
            if (name != null)
            {
                if (latitude.HasValue) name.Latitude = latitude;
                if (longitude.HasValue) name.Longitude = longitude;
                if (code.HasValue) name.Code = code;
            }
        }

        public PlaceID ID { get; set; }

        public PlaceName Name { get; set; }

        IPlaceName IPlace.Name
        {
            get { return Name; }
            set { Name = value == null ? null : value as PlaceName ?? new PlaceName(value); }
        }

        public string DisplayName { get; set; }

        public float? Latitude
        {
            get { return Name != null ? Name.Latitude : null; }
        }

        public float? Longitude
        {
            get { return Name != null ? Name.Longitude : null; }
        }

        public int? Code
        {
            get { return Name != null ? Name.Code : null; }
        }

        public FormatInfo Formatter
        {
            get { return _formatter ?? PlaceFormatInfo.Default; }
            set { _formatter = value; }
        }

        /// <summary>
        /// Orders by the displayed name, ignoring case.
        /// </summary>
        public int CompareTo(IPlace other)
        {
            if (other == null)
                return 1;
            return string.Compare(ToString(), other.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        public override string ToString()
        {
            return ToString(null, null);
        }

        public string ToString(string format)
        {
            return ToString(format, null);
        }

        public string ToString(IFormatProvider formatProvider)
        {
            return ToString(null, formatProvider);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            FormatInfo formatter = formatProvider as FormatInfo ?? Formatter;
            return formatter.Format(format, this, formatProvider);
        }
    }
}
