using System;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// A date of a fact, held as one encoded value: a serial day number date (SDNDate, DateRange),
    /// a keyword (KeywordDate, high bit set) or free text (TextDate, no code). Date.Encode and
    /// Date.CreateInstance turn a date into its code and back.
    /// </summary>
    public abstract class Date : IDate, IComparable<Date>, IEquatable<Date>
    {
        /// <summary>
        /// The high bit marks a keyword code; the low bits hold the keyword.
        /// </summary>
        protected const uint KEYWORD_FLAG = 0x80000000u;
        protected const uint KEYWORD_MASK = 0x7FFFFFFFu;

        protected uint? _code;
        private FormatInfo _formatter;

        protected Date(uint? code)
        {
            _code = code;
        }

        /// <summary>
        /// The formatter used when none is passed to ToString.
        /// </summary>
        public static FormatInfo DefaultFormatter
        {
            get { return DateFormatInfo.Default; }
        }

        /// <summary>
        /// A code with the high bit set is a keyword, any other an SDN date.
        /// </summary>
        public static Date CreateInstance(uint code)
        {
            if ((code & KEYWORD_FLAG) != 0)
                return new KeywordDate(code);
            return new SDNDate(code);
        }

        /// <summary>
        /// Null first gives null; a second code makes a range from first to second.
        /// </summary>
        public static Date CreateInstance(uint? first, uint? second)
        {
            if (!first.HasValue)
                return null;
            if (!second.HasValue)
                return CreateInstance(first.Value);
            return new DateRange(first.Value, second.Value);
        }

        /// <summary>
        /// A date held only as text.
        /// </summary>
        public static Date CreateInstance(string text)
        {
            return new TextDate(text);
        }

        /// <summary>
        /// The code of a date; null for null and for text dates.
        /// </summary>
        public static uint? Encode(Date date)
        {
            return date == null ? null : date._code;
        }

        public virtual uint SortDate
        {
            get { return _code ?? uint.MaxValue; }
        }

        public virtual DateModifier Modifier
        {
            get { return DateModifier.None; }
        }

        /// <summary>
        /// The modifier kept beside the sort value: -1 for a date before (or about), 1 for a date
        /// after, else 0.
        /// </summary>
        public int SortModifier
        {
            get
            {
                if ((Modifier & DateModifier.Before) != 0)
                    return -1;
                if ((Modifier & DateModifier.After) != 0)
                    return 1;
                return 0;
            }
        }

        public virtual int? Year
        {
            get { return null; }
        }

        public virtual int? Month
        {
            get { return null; }
        }

        public virtual int? Day
        {
            get { return null; }
        }

        public FormatInfo Formatter
        {
            get { return _formatter ?? DateFormatInfo.Default; }
            set { _formatter = value; }
        }

        #region Formatting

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

        /// <summary>
        /// A FormatInfo given as provider formats the date; otherwise the date's own Formatter does.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            FormatInfo formatter = formatProvider as FormatInfo ?? Formatter;
            return formatter.Format(format, this, formatProvider);
        }

        #endregion

        #region Equality and order

        public virtual bool Equals(Date date)
        {
            if (ReferenceEquals(date, null) || date.GetType() != GetType())
                return false;
            return _code == date._code;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Date);
        }

        public override int GetHashCode()
        {
            return _code.HasValue ? _code.Value.GetHashCode() : 0;
        }

        /// <summary>
        /// Orders by SortDate; null sorts first.
        /// </summary>
        public int CompareTo(Date other)
        {
            if (ReferenceEquals(other, null))
                return 1;
            return SortDate.CompareTo(other.SortDate);
        }

        int IComparable<IDate>.CompareTo(IDate other)
        {
            Date date = other as Date;
            if (date == null && other != null)
                date = CreateInstance(SDNDate.Encode(other.Year, other.Month, other.Day, other.Modifier));
            return CompareTo(date);
        }

        #endregion
    }
}
