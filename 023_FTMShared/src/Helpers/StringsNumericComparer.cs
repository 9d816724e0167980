/*
 * Compares strings so that runs of digits are ordered by numeric value instead of character by
 * character, through both the non-generic and generic IComparer. NumericCompare walks both strings
 * in step. It compares the text before the next digit run, then the digit runs with leading zeros
 * stripped (shorter run first), and repeats. Null sorts before any string, and a difference in
 * leading-zero count only decides when everything else is equal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace FTM.Shared.Helpers
{
    /// <summary>
    /// This class helps comparing number first.
    /// All numbers will sort as you would expect when embedded in text (e.g. Xafi 2 precedes Xafi 10).
    /// </summary>
    public class StringsNumericComparer : IComparer, IComparer<string>
    {
        public int Compare(Object x, Object y)
        {
            // The casts throw InvalidCastException for non-string arguments. Null passes through
            // to the null handling below.
            return Compare((string)x, (string)y);
        }

        public int Compare(string x, string y)
        {
            return NumericCompare(x, y);
        }

        /// <summary>
        /// Compare two strings numeric
        /// Returns 0 if strings are the same,
        /// a negative value if s1 sorts before s2 or a positive value if s1 sorts after s2
        /// </summary>
        public static int NumericCompare(string s1, string s2)
        {
            if (s1 == null)
            {
                if (s2 == null)
                    return 0;
                return -1;
            }
            if (s2 == null)
                return 1;

            int p1 = 0, p2 = 0, zeroComparison = 0;

            while (p1 < s1.Length && p2 < s2.Length)
            {
                int pn1 = FindNumberPos(s1, p1);
                int pn2 = FindNumberPos(s2, p2);
                int lenBeforeNumberStart1 = pn1 - p1;
                int lenBeforeNumberStart2 = pn2 - p2;
                // Uses the longer of the two text lengths, so when one string reaches a digit
                // sooner, that digit is compared against the other string's text.
                int lenBeforeNumberStartMax = Math.Max(lenBeforeNumberStart1, lenBeforeNumberStart2);
                int result = string.Compare(s1, p1, s2, p2, lenBeforeNumberStartMax);
                if (result != 0) return result;

                // A run of only zeros, as in "a0", skips to the end of the run and leaves a
                // zero-length number.
                int pz1 = SkipZeros(s1, pn1);
                int pz2 = SkipZeros(s2, pn2);
                int lenZero1 = pz1 - pn1;
                int lenZero2 = pz2 - pn2;

                p1 = FindWordPos(s1, pz1);
                p2 = FindWordPos(s2, pz2);
                int len1 = p1 - pz1;
                int len2 = p2 - pz2;

                // Digit runs without leading zeros compare by length first. For "a9" against "a10"
                // the lengths are 1 and 2, so the result is -1 and "a9" sorts first.
                if (len1 != len2)
                {
                    return len1 <= len2 ? -1 : 1;
                }

                result = string.Compare(s1, pz1, s2, pz2, len1);
                if (result != 0) return result;

                // Only the first difference in zero counts is kept. "a7" against "a007" is
                // otherwise equal and gives 0.CompareTo(2), which is -1.
                if (zeroComparison == 0)
                    zeroComparison = lenZero1.CompareTo(lenZero2);
            }
            // When one string still has characters left after the other ends, the longer string
            // sorts after.
            if (p1 < s1.Length) return 1;
            if (p2 < s2.Length) return -1;
            return zeroComparison;
        }

        static int FindWordPos(string s, int startIndex)
        {
            int len = s.Length;
            for (int i = startIndex; i < len; i++)
            {
                char c = s[i];
                if (!char.IsDigit(c))
                    return i;
            }
            return len;
        }

        static int FindNumberPos(string s, int startIndex)
        {
            int len = s.Length;
            for (int i = startIndex; i < len; i++)
            {
                char c = s[i];
                if (char.IsDigit(c))
                    return i;
            }
            return len;
        }

        static int SkipZeros(string s, int startIndex)
        {
            int len = s.Length;
            int i = startIndex;
            while (i < len)
            {
                char c = s[i];
                if (c != '0')
                    break;
                ++i;
            }
            return i;
        }
    }
}
