/*
 * Converts Date objects to and from a string storage form and reads modifier bits from that form.
 * EncodeDate writes one of three forms: a plain number, two numbers joined by a colon for a range,
 * or the text of a text date. DecodeDate reverses this and caches each Date it builds in a shared
 * table keyed by the string.
 */
using System;
using System.Collections;
using TaldaTor.Shared;

namespace FTM.Data.DB
{
    public static class DateExtensions
    {
        /// <summary>
        /// Cache from encoded string to decoded Date. Every read and write takes the lock on
        /// SyncRoot, and ClearDateHash empties it.
        /// </summary>
        private static readonly Hashtable _dateHash = new Hashtable();
        public static void ClearDateHash()
        {
            lock (_dateHash.SyncRoot)
            {
                _dateHash.Clear();
            }
        }
        public static Date DecodeDate(this string s)
        {
            uint year, w;
            if (string.IsNullOrWhiteSpace(s))
                return null;
            lock (_dateHash.SyncRoot)
            {
                if (_dateHash.ContainsKey(s))
                    return _dateHash[s] as Date;
            }
            // A single unsigned number such as "1234" becomes Date.CreateInstance(1234, null).
            if (uint.TryParse(s, out year))
            {
                lock (_dateHash.SyncRoot)
                {
                    // This is checked again inside the lock because another thread may have added
                    // the key since the first check, and Hashtable.Add throws on a duplicate key.
                    if (_dateHash.ContainsKey(s))
                        return _dateHash[s] as Date;
                    var dt = Date.CreateInstance(year, null);
                    _dateHash.Add(s, dt);
                    return dt;
                }
            }
            string[] arr = s.Split(':');
            // Two numbers split by one colon, such as "12:34", become Date.CreateInstance(12, 34).
            // Any other colon count falls through to the text branch.
            if (arr.Length == 2 && uint.TryParse(arr[0], out year) && uint.TryParse(arr[1], out w))
            {
                lock (_dateHash.SyncRoot)
                {
                    if (_dateHash.ContainsKey(s))
                        return _dateHash[s] as Date;
                    var dt = Date.CreateInstance(year, w);
                    _dateHash.Add(s, dt);
                    return dt;
                }
            }
            // Drops the leading char 2 (STX) that EncodeDate puts before numeric-looking text. s
            // is non-empty here because null or whitespace input has already returned null.
            if (s[0] == 2)
                s = s.Substring(1);
            lock (_dateHash.SyncRoot)
            {
                if (_dateHash.ContainsKey(s))
                    return _dateHash[s] as Date;
                var dt = Date.CreateInstance(s);
                _dateHash.Add(s, dt);
                return dt;
            }
        }
        private const char STX = (char)2;
        public static string EncodeDate(this Date dt)
        {
            if (dt == null)
                return null;
            // A range is written as its two encoded ends joined by ':', which DecodeDate reads
            // back through its two-number branch.
            if (dt is DateRange)
            {
                var b = Date.Encode(((DateRange)dt).Begin);
                var e = Date.Encode(((DateRange)dt).End);
                return string.Join(":", b.Value, e.Value);
            }
            if (dt is TextDate)
            {
                string t = ((TextDate)dt).Text;
                uint d;
                if (uint.TryParse(t, out d))
                {
                    // a text date that looks like a number is marked with a leading STX
                    t = string.Format("{0}{1}", STX, t);
                }
                return t;
            }
            var u = Date.Encode(dt);
            return u.Value.ToString();
        }

        internal const int PROXIMITY_MASK = 0x07;	// 0000 0111

        /// <summary>
        /// Returns -1 when the Before bit is set in the low three bits of the first number, 1 for
        /// the After bit, and 0 otherwise. Before wins when both bits are set. For "9:0", 9 &amp; 7
        /// = 1, so the result is -1.
        /// </summary>
        public static int GetDateModifier1(this string encoded)
        {
            int d = encoded.GetDate1() & PROXIMITY_MASK;
            if ((d & kFTDDateModifierBefore) != 0)
                return -1;
            if ((d & kFTDDateModifierAfter) != 0)
                return 1;
            return 0;
        }
        /// <summary>
        /// Works like GetDateModifier1 but on the number after the colon, so a plain number with no
        /// colon gives 0.
        /// </summary>
        public static int GetDateModifier2(this string encoded)
        {
            int d = encoded.GetDate2() & PROXIMITY_MASK;
            if ((d & kFTDDateModifierBefore) != 0)
                return -1;
            if ((d & kFTDDateModifierAfter) != 0)
                return 1;
            return 0;
        }
        /// <summary>
        /// Returns the whole string as a number, or the part before the colon of a two-part string.
        /// Null or unparsable input gives 0.
        /// </summary>
        [Obsolete]
        public static int GetDate1(this string encoded)
        {
            uint d;

            string s = encoded;
            if (s == null)
                return 0;
            if (uint.TryParse(s, out d))
                return (int)d;
            string[] arr = s.Split(':');
            if (arr.Length == 2 && uint.TryParse(arr[0], out d))
                return (int)d;
            return 0;
        }
        [Obsolete]
        public static int GetDate2(this string encoded)
        {
            uint d;

            string s = encoded;
            if (s == null)
                return 0;
            string[] arr = s.Split(':');
            if (arr.Length == 2 && uint.TryParse(arr[1], out d))
                return (int)d;
            return 0;
        }
        internal const int kFTDDateModifierBefore = 1;		// (1 << 0)
        internal const int kFTDDateModifierAfter = 2;
    }
}
