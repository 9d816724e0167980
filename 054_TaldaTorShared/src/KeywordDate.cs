/*
 * Represents a date given by a DateKeyword rather than a calendar day, encoded into the base Date
 * code with the high bit set.
 */
using System;

namespace TaldaTor.Shared
{
    public class KeywordDate : Date
    {
        internal KeywordDate(uint code)
            : base(code)
        {
        }


        public KeywordDate(DateKeyword keyword)
            : base(Encode(keyword))
        {
        }

        public override UInt32 SortDate
        {
            get
            {
                // Keyword dates sort after every date whose SortDate is below uint.MaxValue.
                return uint.MaxValue;
            }
        }

        public static UInt32 Encode(DateKeyword keyword)
        {
            // The high bit marks the code as a keyword; the keyword value sits in the low bits,
            // e.g. keyword 3 encodes to 0x80000003.
            return 0x80000000u | (UInt32)keyword;
        }

        public DateKeyword Keyword
        {
            get
            {
                // Keeps only the bits under KEYWORD_MASK and reads them back as the keyword.
                UInt32? code = _code & KEYWORD_MASK;
                return (DateKeyword)code;
            }
        }

        #region IEquatable<Date> Members

        public override bool Equals(Date date)
        {
            if (date is KeywordDate)
            {
                // Equal only to another KeywordDate with an identical code; any other Date subtype
                // is never equal.
                return _code == ((KeywordDate)date)._code;
            }
            return false;
        }

        #endregion
    }
}
