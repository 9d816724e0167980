using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Properties;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Formats dates from a pattern such as "mod dd Mmm yyyy": "mod" is the modifier text, "d"/"dd"
    /// the day, "m"/"mm" the month number, "Mmm"/"Mmmm" the short/full month name and "yyyy" the
    /// year. A missing part is left out with the separator that follows it. "MDY", "MDDY", "LMDY"
    /// and "LMDDY" are the month-first patterns with a comma before the year. A range gives both
    /// ends in the same pattern.
    /// </summary>
    public class DateFormatInfo : FormatInfo
    {
        public static readonly DateFormatInfo Default = FormatInfo.GetDefault<IDate, DateFormatInfo>();

        public const string GeneralFormat = "mod dd Mmm yyyy";

        private static readonly string[] s_tokens = { "mod", "yyyy", "Mmmm", "Mmm", "mm", "m", "dd", "d" };

        private bool _commonEra;
        private bool _suppressModifier;
        private string _fuzzinessText = "Abt";

        public DateFormatInfo()
        {
            defaultFormat = GeneralFormat;
        }

        /// <summary>
        /// True writes BCE for years before 1, false BC.
        /// </summary>
        public bool CommonEra
        {
            get { return _commonEra; }
            set { _commonEra = value; }
        }

        /// <summary>
        /// True leaves out the modifier words (abt, bef, aft, cal, bet) for callers that write their
        /// own, as biography sentences do ("born about 1850").
        /// </summary>
        public bool SuppressModifier
        {
            get { return _suppressModifier; }
            set { _suppressModifier = value; }
        }

        /// <summary>
        /// The text written for an about date.
        /// </summary>
        public string FuzzinessText
        {
            get { return _fuzzinessText; }
            set { _fuzzinessText = value; }
        }

        protected override string GetCacheKey(object obj)
        {
            Date date = obj as Date;
            uint? code = Date.Encode(date);
            if (code.HasValue && !(date is DateRange))
                return (_suppressModifier ? "s" : string.Empty) + code.Value.ToString(CultureInfo.InvariantCulture);
            return base.GetCacheKey(obj);
        }

        protected override string InnerFormat(string format, object obj, IFormatProvider formatProvider)
        {
            if (obj is TextDate)
                return ((TextDate)obj).Text ?? string.Empty;
            if (obj is KeywordDate)
                return FormatKeyword(((KeywordDate)obj).Keyword);
            if (obj is DateRange)
            {
                DateRange range = (DateRange)obj;
                if (_suppressModifier)
                    return string.Format("{0} - {1}", FormatDate(format, range.Begin), FormatDate(format, range.End));
                return string.Format("{0} {1} - {2}", Resources.DateBetween,
                    FormatDate(format, range.Begin), FormatDate(format, range.End));
            }
            if (obj is IDate)
                return FormatDate(format, (IDate)obj);
            return base.InnerFormat(format, obj, formatProvider);
        }

        private static string FormatKeyword(DateKeyword keyword)
        {
            string text = Resources.ResourceManager.GetString("DateKeyword" + keyword.ToString().Replace("_", string.Empty), Resources.Culture);
            return text ?? keyword.ToString();
        }

        private string FormatDate(string format, IDate date)
        {
            if (format == null || format == "G")
                format = defaultFormat ?? GeneralFormat;
            switch (format)
            {
                case "MDY": format = "mod Mmm d, yyyy"; break;
                case "MDDY": format = "mod Mmm dd, yyyy"; break;
                case "LMDY": format = "mod Mmmm d, yyyy"; break;
                case "LMDDY": format = "mod Mmmm dd, yyyy"; break;
            }

            // Fields and the literal text between them; a null field is missing.
            List<KeyValuePair<bool, string>> parts = new List<KeyValuePair<bool, string>>();
            int i = 0;
            while (i < format.Length)
            {
                string token = null;
                foreach (string t in s_tokens)
                {
                    if (string.CompareOrdinal(format, i, t, 0, t.Length) == 0)
                    {
                        token = t;
                        break;
                    }
                }
                if (token != null)
                {
                    parts.Add(new KeyValuePair<bool, string>(true, FormatField(token, date)));
                    i += token.Length;
                }
                else
                {
                    int start = i++;
                    while (i < format.Length && !char.IsLetter(format[i]))
                        i++;
                    if (i < format.Length && char.IsLetter(format[i]) && !StartsToken(format, i))
                    {
                        while (i < format.Length && !StartsToken(format, i))
                            i++;
                    }
                    parts.Add(new KeyValuePair<bool, string>(false, format.Substring(start, i - start)));
                }
            }

            StringBuilder sb = new StringBuilder();
            for (int p = 0; p < parts.Count; p++)
            {
                if (parts[p].Key && string.IsNullOrEmpty(parts[p].Value))
                {
                    // A missing field takes the separator after it with it.
                    if (p + 1 < parts.Count && !parts[p + 1].Key)
                        p++;
                    continue;
                }
                sb.Append(parts[p].Value);
            }
            return CollapseWhitespace(sb.ToString()).Trim(' ', ',', '-', '/', '.');
        }

        private static bool StartsToken(string format, int i)
        {
            foreach (string t in s_tokens)
                if (string.CompareOrdinal(format, i, t, 0, t.Length) == 0)
                    return true;
            return false;
        }

        private string FormatField(string token, IDate date)
        {
            DateTimeFormatInfo names = CultureInfo.InvariantCulture.DateTimeFormat;
            switch (token)
            {
                case "mod":
                    return _suppressModifier ? null : FormatModifier(date.Modifier);
                case "yyyy":
                    return date.Year.HasValue ? FormatYear(date.Year.Value, date.Modifier) : null;
                case "Mmmm":
                    return date.Month.HasValue ? names.GetMonthName(date.Month.Value) : null;
                case "Mmm":
                    return date.Month.HasValue ? names.GetAbbreviatedMonthName(date.Month.Value) : null;
                case "mm":
                    return date.Month.HasValue ? date.Month.Value.ToString("00") : null;
                case "m":
                    return date.Month.HasValue ? date.Month.Value.ToString() : null;
                case "dd":
                    return date.Day.HasValue ? date.Day.Value.ToString("00") : null;
                case "d":
                    return date.Day.HasValue ? date.Day.Value.ToString() : null;
            }
            return null;
        }

        /// <summary>
        /// About wins over its Before and After bits; Calculated comes first.
        /// </summary>
        private string FormatModifier(DateModifier modifier)
        {
            List<string> words = new List<string>();
            if ((modifier & DateModifier.Calculated) != 0)
                words.Add(Resources.DateModifierCalculated);
            if ((modifier & DateModifier.About) == DateModifier.About)
                words.Add(_fuzzinessText);
            else if ((modifier & DateModifier.Before) != 0)
                words.Add(Resources.DateModifierBefore);
            else if ((modifier & DateModifier.After) != 0)
                words.Add(Resources.DateModifierAfter);
            return string.Join(" ", words);
        }

        /// <summary>
        /// Year 0 is 1 BC. A double date writes the old-style year before the new, "1750/51".
        /// </summary>
        private string FormatYear(int year, DateModifier modifier)
        {
            if (year < 1)
                return string.Format("{0} {1}", 1 - year, _commonEra ? Resources.DateBCE : Resources.DateBC);
            if ((modifier & DateModifier.DoubleDate) != 0)
                return string.Format("{0}/{1:00}", year - 1, year % 100);
            return year.ToString(CultureInfo.InvariantCulture);
        }
    }
}
