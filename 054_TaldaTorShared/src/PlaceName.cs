using System;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// A place name: either free text ("Paris, France") or the structured levels Geo4 (smallest)
    /// to Country, with an optional place code and coordinates.
    /// </summary>
    public class PlaceName : IPlaceName
    {
        private string _text, _country, _geo1, _geo2, _geo3, _geo4;
        private FormatInfo _formatter;

        public PlaceName(string text)
            : this(text, null, null, null)
        {
        }

        public PlaceName(string text, int? code, float? latitude, float? longitude)
        {
            _text = text;
            Code = code;
            Latitude = latitude;
            Longitude = longitude;
        }

        public PlaceName(string country, string geo1, string geo2, string geo3, string geo4, int? code, float? latitude, float? longitude)
            : this(null, code, latitude, longitude)
        {
            _country = country;
            _geo1 = geo1;
            _geo2 = geo2;
            _geo3 = geo3;
            _geo4 = geo4;
        }

        /// <summary>
        /// A copy of another name.
        /// </summary>
        public PlaceName(IPlaceName other)
            : this(other.Country, other.Geo1, other.Geo2, other.Geo3, other.Geo4, other.Code, other.Latitude, other.Longitude)
        {
            _text = other.Text;
        }

        /// <summary>
        /// The free text, or the levels joined from smallest to country.
        /// </summary>
        public string Text
        {
            get
            {
                if (_text != null)
                    return _text;
                return string.Join(", ", Array.FindAll(new[] { _geo4, _geo3, _geo2, _geo1, _country }, s => !string.IsNullOrEmpty(s)));
            }
        }

        public string Country { get { return _country; } }
        public string Geo1 { get { return _geo1; } }
        public string Geo2 { get { return _geo2; } }
        public string Geo3 { get { return _geo3; } }
        public string Geo4 { get { return _geo4; } }
        /// <summary>
        /// The five levels from country down: country, Geo1 (state), Geo2 (county), Geo3 (city)
        /// and Geo4 (township). Reading gives a copy; setting replaces all five.
        /// </summary>
        public string[] Parts
        {
            get { return new[] { _country, _geo1, _geo2, _geo3, _geo4 }; }
            set
            {
                _country = value[0];
                _geo1 = value[1];
                _geo2 = value[2];
                _geo3 = value[3];
                _geo4 = value[4];
            }
        }

        public int? Code { get; set; }
        public float? Latitude { get; set; }
        public float? Longitude { get; set; }

        public FormatInfo Formatter
        {
            get { return _formatter ?? PlaceNameFormatInfo.Default; }
            set { _formatter = value; }
        }

        public bool Equals(IPlaceName other)
        {
            if (other == null)
                return false;
            return string.Equals(Text, other.Text, StringComparison.Ordinal)
                && Code == other.Code && Latitude == other.Latitude && Longitude == other.Longitude;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IPlaceName);
        }

        public override int GetHashCode()
        {
            return (Text ?? string.Empty).GetHashCode();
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
