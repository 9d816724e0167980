using System;
using System.Text.RegularExpressions;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// A person's name: given names, family name and suffix. Its Text is the stored form
    /// "Given /Family/ Suffix", in which the slashes mark the family name.
    /// </summary>
    public class PersonName : IPersonName, IFormattableEx, IComparable<IPersonName>
    {
        private static readonly Regex s_encoded = new Regex(@"^(?<given>[^/]*)/(?<family>[^/]*)/(?<suffix>.*)$", RegexOptions.Compiled);

        private string _given, _family, _suffix;
        private FormatInfo _formatter;

        /// <summary>
        /// Reads the stored form; text without slashes is all given names.
        /// </summary>
        public PersonName(string text)
        {
            Decode(text, out _given, out _family, out _suffix);
        }

        public PersonName(string given, string family, string suffix)
        {
            _given = given ?? string.Empty;
            _family = family ?? string.Empty;
            _suffix = suffix ?? string.Empty;
        }

        public PersonName(IPersonName name)
            : this(name == null ? null : name.GivenName, name == null ? null : name.FamilyName, name == null ? null : name.NameSuffix)
        {
        }

        /// <summary>
        /// The name stored as text; text without slashes is all given names.
        /// </summary>
        public static PersonName Decode(string text)
        {
            return new PersonName(text);
        }

        public static void Decode(string text, out string given, out string family, out string suffix)
        {
            text = text ?? string.Empty;
            Match match = s_encoded.Match(text);
            if (match.Success)
            {
                given = match.Groups["given"].Value.Trim();
                family = match.Groups["family"].Value.Trim();
                suffix = match.Groups["suffix"].Value.Trim();
            }
            else
            {
                given = text.Trim();
                family = string.Empty;
                suffix = string.Empty;
            }
        }

        /// <summary>
        /// True for null, empty or white text and for a name with no given or family name.
        /// </summary>
        public static bool IsEmptyOrUnknown(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return true;
            string given, family, suffix;
            Decode(text, out given, out family, out suffix);
            return given.Length == 0 && family.Length == 0;
        }

        /// <summary>
        /// Each part can be set alone; Text then encodes the parts anew.
        /// </summary>
        public string GivenName { get { return _given; } set { _given = value ?? string.Empty; } }
        public string FamilyName { get { return _family; } set { _family = value ?? string.Empty; } }
        public string NameSuffix { get { return _suffix; } set { _suffix = value ?? string.Empty; } }

        /// <summary>
        /// Given names, family name and suffix in reading order.
        /// </summary>
        public string FullName
        {
            get { return ToString("G"); }
        }

        public string FullNameReversed
        {
            get { return ToString("R"); }
        }

        string IText.Text
        {
            get { return Text; }
            set { Decode(value, out _given, out _family, out _suffix); }
        }

        public string Text
        {
            get
            {
                string text = string.Format("{0} /{1}/ {2}", _given, _family, _suffix).Trim();
                return text;
            }
        }

        public FormatInfo Formatter
        {
            get { return _formatter ?? PersonNameFormatInfo.Default; }
            set { _formatter = value; }
        }

        public int CompareTo(IPersonName other)
        {
            if (other == null)
                return 1;
            int c = string.Compare(_family, other.FamilyName, StringComparison.CurrentCultureIgnoreCase);
            if (c == 0)
                c = string.Compare(_given, other.GivenName, StringComparison.CurrentCultureIgnoreCase);
            if (c == 0)
                c = string.Compare(_suffix, other.NameSuffix, StringComparison.CurrentCultureIgnoreCase);
            return c;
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
