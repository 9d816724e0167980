/*
 * Turns IFact objects into display strings. FormatFact handles the composite formats G, DPT, DP,
 * DT and PT directly from the fact's date, place and text. Any other format string goes to the
 * base InnerFormat, and the result is then tidied by Trim. GetCustomFormatter supplies a
 * MyCustomFormatter bound to the fact and to this instance, and its ReplaceTerm maps single terms
 * such as "d" or "LF" to text. The date and place fields and formatters set here are read both by
 * FormatFact and by the nested formatter through its _outer reference.
 */
using System;
using System.Text.RegularExpressions;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    using Format = FactFormatInfo;
    public class FactFormatInfo : FormatInfo
    {
        public static readonly FactFormatInfo Default = FormatInfo.GetDefault<IFact, FactFormatInfo>();

        /// <summary>
        /// Composite format names handled directly in FormatFact; the shorter terms below are
        /// resolved one by one in MyCustomFormatter.ReplaceTerm.
        /// </summary>
        public const string DatePlaceText = "DPT";
        public const string DatePlace = "DP";
        public const string DateText = "DT";
        public const string PlaceText = "PT";

        public const string Text = "t";
        public const string Date = "d";
        public const string Place = "p";
        public const string PlaceShortName = "psn";
        public const string FullLabel = "lf";
        public const string ShortLabel = "ls";
        public const string AbbreviatedLabel = "la";
        public const string FullLabelAllCaps = "LF";
        public const string ShortLabelAllCaps = "LS";
        public const string AbbreviatedLabelAllCaps = "LA";
        public const string FullLabelInitialCap = "Lf";
        public const string ShortLabelInitialCap = "Ls";
        public const string AbbreviatedLabelInitialCap = "La";

        /// <summary>
        /// Passed with _dateFormatter to the fact date's ToString in FormatFact and in ReplaceTerm.
        /// </summary>
        private string _dateFormat;
        private string _placeFormat;
        private DateFormatInfo _dateFormatter;
        private PlaceFormatInfo _placeFormatter;

        public string DateFormat
        {
            get { return _dateFormat; }
            set { _dateFormat = value; }
        }

        public string PlaceFormat
        {
            get { return _placeFormat; }
            set { _placeFormat = value; }
        }

        public DateFormatInfo DateFormatter
        {
            get { return _dateFormatter; }
            set { _dateFormatter = value; }
        }

        public PlaceFormatInfo PlaceFormatter
        {
            get { return _placeFormatter; }
            set { _placeFormatter = value; }
        }

        /// <summary>
        /// Binds one fact to the outer FactFormatInfo so that terms can be resolved using the outer
        /// date and place settings.
        /// </summary>
        protected class MyCustomFormatter : CustomFormatter
        {
            protected IFact _fact;
            protected Format _outer;

            public MyCustomFormatter(IFact fact, Format outer)
            {
                _fact = fact;
                _outer = outer;;                
            }

            /// <summary>
            /// Text, date and place terms yield an empty string when the fact lacks that value. The
            /// all-caps and initial-cap label cases return a null or empty label unchanged. The
            /// lowercase label cases call ToLower with no such check. Unknown terms fall through to
            /// the base formatter.
            /// </summary>
            public override string ReplaceTerm(string term)
            {
                switch (term)
                {
                    case Format.Text: 
                        return _fact.Text != null ? _fact.Text : string.Empty;
                    case Format.Date:
                        return _fact.Date != null ? _fact.Date.ToString(_outer._dateFormat, _outer._dateFormatter) : string.Empty;
                    case Format.Place:
                        return _fact.Place != null ? _fact.Place.ToString(_outer.PlaceFormat, _outer._placeFormatter) : string.Empty;
                    case Format.PlaceShortName:
                        return _fact.Place != null ? _fact.Place.DisplayName : string.Empty;
                    case Format.FullLabel:
                        return _fact.Type.Label.ToLower();
                    case Format.ShortLabel:
                        return _fact.Type.ShortLabel.ToLower();
                    case Format.AbbreviatedLabel:
                        return _fact.Type.AbbreviatedLabel.ToLower();
                    case Format.FullLabelAllCaps:
                        return (_fact.Type.Label == null || _fact.Type.Label == string.Empty) ? _fact.Type.Label : _fact.Type.Label.ToUpper();
                    case Format.ShortLabelAllCaps:
                        return (_fact.Type.ShortLabel == null || _fact.Type.ShortLabel == string.Empty) ? _fact.Type.ShortLabel : _fact.Type.ShortLabel.ToUpper();
                    case Format.AbbreviatedLabelAllCaps:
                        return (_fact.Type.AbbreviatedLabel == null || _fact.Type.AbbreviatedLabel == string.Empty) ? _fact.Type.AbbreviatedLabel : _fact.Type.AbbreviatedLabel.ToUpper();
                    case Format.FullLabelInitialCap:
                        return (_fact.Type.Label == null || _fact.Type.Label == string.Empty) ? _fact.Type.Label : InitialCap(_fact.Type.Label);
                    case Format.ShortLabelInitialCap:
                        return (_fact.Type.ShortLabel == null || _fact.Type.ShortLabel == string.Empty) ? _fact.Type.ShortLabel : InitialCap(_fact.Type.ShortLabel);
                    case Format.AbbreviatedLabelInitialCap:
                        // Only the abbreviated form is lowercased before capitalising, so "BIRT"
                        // becomes "Birt". Full and short labels keep the casing after each first
                        // letter, so "date of BIRTH" becomes "Date Of BIRTH".
                        return (_fact.Type.AbbreviatedLabel == null || _fact.Type.AbbreviatedLabel == string.Empty) ? _fact.Type.AbbreviatedLabel : InitialCap(_fact.Type.AbbreviatedLabel.ToLower());
                    default:
                        return base.ReplaceTerm(term);
                }
            }

            /// <summary>
            /// Splits on single spaces, skips empty pieces, uppercases each word's first character
            /// and rejoins with one space. Runs of spaces therefore collapse: "place  of birth"
            /// gives "Place Of Birth".
            /// </summary>
            private string InitialCap(string s)
            {
                string result = "";
                string[] parts = s.Split(new char[] { ' ' });
                foreach (string part in parts)
                {
                    if (part != null && part != string.Empty)
                    {
                        result += char.ToUpper(part[0]);
                        result += part.Substring(1, part.Length - 1) + " ";
                    }
                }
                return result.Trim();
            }
        }
        /// <summary>
        /// Facts get a null key rather than the base key; other objects defer to the base.
        /// </summary>
        protected override string GetCacheKey(object obj)
        {
            if (obj is IFact)
                return null;

            return base.GetCacheKey(obj);
        }

        protected override string InnerFormat(string format, object obj, IFormatProvider formatProvider)
        {
            if (obj is IFact)
                return FormatFact(format, (IFact)obj, formatProvider);
            else
                return base.InnerFormat(format, obj, formatProvider);
        }

        /// <summary>
        /// Casts without a type check, so the argument must be an IFact.
        /// </summary>
        protected override CustomFormatter GetCustomFormatter(object arg)
        {
            return new MyCustomFormatter((IFact)arg, this);
        }

        /// <summary>
        /// G and DPT share one branch. With both a date and a place, the GeneralEventFormat
        /// resource is formatted over the fact with this instance as provider. Otherwise whichever
        /// of the date or place exists is used alone.
        /// </summary>
        private string FormatFact(string format, IFact arg, IFormatProvider formatProvider)
        {
            IFact f = arg;
            string result = string.Empty;
            switch (format)
            {
                case "G":
                case Format.DatePlaceText:
                    if (f.Date != null &&
                        f.Place != null)
                    {
                        result = string.Format(this, Properties.Resources.GeneralEventFormat, arg);
                    }
                    else if (f.Date != null)
                    {
                        result = f.Date.ToString(_dateFormat, _dateFormatter);
                    }
                    else if (f.Place != null)
                    {
                        result = f.Place.ToString(_placeFormat, _placeFormatter);
                    }
                    // Text is appended after "; " only when something precedes it: a date "1900"
                    // with text "note" gives "1900; note", and text alone gives "note".
                    if (string.IsNullOrEmpty(f.Text) == false)
                    {
                        if (result != string.Empty)
                            result += "; ";
                        result += f.Text;
                    }
                    break;
                // Same as DPT but without the text.
                case Format.DatePlace:
                    if (f.Date != null &&
                        f.Place != null)
                    {
                        result = string.Format(this, Properties.Resources.GeneralEventFormat, arg);
                    }
                    else if (f.Date != null)
                    {
                        result = f.Date.ToString(_dateFormat, _dateFormatter);
                    }
                    else if (f.Place != null)
                    {
                        result = f.Place.ToString(_placeFormat, _placeFormatter);
                    }
                    break;
                case Format.DateText:
                    if (f.Date != null)
                    {
                        result = f.Date.ToString(_dateFormat, _dateFormatter);
                    }
                    if (string.IsNullOrEmpty(f.Text) == false)
                    {
                        if (result != string.Empty)
                            result += "; ";
                        result += f.Text;
                    }
                    break;
                // Uses the place's parameterless ToString, not _placeFormat and _placeFormatter as
                // the other branches do.
                case Format.PlaceText:
                    if (f.Place != null)
                    {
                        result = f.Place.ToString();
                    }
                    if (string.IsNullOrEmpty(f.Text) == false)
                    {
                        if (result != string.Empty)
                            result += "; ";
                        result += f.Text;
                    }
                    break;
                // Only this branch passes through Trim, which removes leftovers from the base term
                // substitution.
                default:
                    result = base.InnerFormat(format, arg, formatProvider);
                    result = Trim(result);
                    break;
            }

            return result;
        }

        /// <summary>
        /// The first pattern strips a FactPreposition word at the start, with any surrounding
        /// whitespace and an optional semicolon; the second strips one at the end. The resource
        /// text is placed into each pattern as it is.
        /// </summary>
        private static Regex[] s_cleanup = new Regex[] {
            new Regex(@"^\s*" + Shared.Properties.Resources.FactPreposition + @"\s+;?", RegexOptions.Compiled),
            new Regex(@"\s+" + Shared.Properties.Resources.FactPreposition + @"\s*;?$", RegexOptions.Compiled)
        };

        /// <summary>
        /// Characters removed from both ends after cleanup.
        /// </summary>
        private static char[] s_trim = new char[] { ' ', ';' };

        /// <summary>
        /// Applies both cleanup patterns in order, then the base CollapseWhitespace, then trims
        /// spaces and semicolons. With a preposition word P, " P ; note" loses " P ;" to the first
        /// pattern, leaving " note", which ends up as "note".
        /// </summary>
        private string Trim(string s)
        {
            foreach (Regex r in s_cleanup)
            {
                s = r.Replace(s, string.Empty);
            }
            s = CollapseWhitespace(s);

            return s.Trim(s_trim);
        }
    }
}
