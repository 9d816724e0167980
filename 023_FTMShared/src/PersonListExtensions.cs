/*
 * Extension methods search a list of person IDs for the entry whose text matches the search text,
 * where the text is the person returned by the resolver and formatted with the formatter. There
 * are two kinds of match: a case-insensitive prefix match in the current culture, and a "contains"
 * match that must start at the beginning of the text or right after a non-word character. Linear
 * scans walk forward or backward from a start index and return -1 when nothing matches. The binary
 * search assumes the list is sorted by that formatted text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text;
using System.Management;

using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared
{
    public static class PersonListExtensions
    {
        /// <summary>
        /// Forward "contains" scan starting at startIndex itself, so callers wanting the next hit
        /// after the current one must pass current + 1.
        /// </summary>
        public static int FindByContainsNextIndex(this IList<PersonID> list, Func<PersonID, IPerson> resolver, string textToFind, FormatInfo formatter, int startIndex)
        {
            return FindByContainsIndexLinear(list, resolver, textToFind, formatter, startIndex, false);
        }

        public static int FindNextIndex(this IList<PersonID> list, Func<PersonID, IPerson> resolver, string textToFind, FormatInfo formatter, int startIndex)
        {
            return FindIndexLinear(list, resolver, textToFind, formatter, startIndex, false);
        }

        /// <summary>
        /// Walks from startIndex down toward 0 and returns the nearest earlier entry whose text
        /// starts with textToFind.
        /// </summary>
        public static int FindPrevIndex(this IList<PersonID> list, Func<PersonID, IPerson> resolver,  string textToFind, FormatInfo formatter, int startIndex)
        {
            return FindIndexLinear(list, resolver, textToFind, formatter, startIndex, true);
        }

        public static int FindByContainsPrevIndex(this IList<PersonID> list, Func<PersonID, IPerson> resolver, string textToFind, FormatInfo formatter, int startIndex)
        {
            return FindByContainsIndexLinear(list, resolver, textToFind, formatter, startIndex, true);
        }

        /// <summary>
        /// With binarySearch true, reverseSearch is ignored and the whole list is searched. The
        /// list must then be sorted by formatted text, ignoring case, or the result is meaningless.
        /// </summary>
        public static int FindIndex(this IList<PersonID> list, Func<PersonID, IPerson> resolver, string textToFind, FormatInfo formatter, bool reverseSearch, bool binarySearch = false)
        {
            if (binarySearch)
            {
                return FindIndexBinary(list, resolver, textToFind, formatter, 0, list.Count - 1);
            }
            return FindIndexLinear(list, resolver, textToFind, formatter, 0, reverseSearch);
        }

        public static int FindByContainsNameIndex(this IList<PersonID> list, Func<PersonID, IPerson> resolver, string textToFind, FormatInfo formatter)
        {
            return FindByContains(list, resolver, textToFind, formatter);
        }

       

        /// <summary>
        /// Unlike FindByContainsIndexLinear, entries whose resolver returns null are skipped. Any
        /// exception thrown during the scan is swallowed, and the method then returns -1.
        /// </summary>
        private static int FindByContains(IList<PersonID> list, Func<PersonID, IPerson> resolver, string textToFind, FormatInfo formatter)
        {
            int ret = -1;
            const RegexOptions RegexOpt = RegexOptions.IgnoreCase;

            // The lookbehind requires the match to begin at the start of the text or after a
            // non-word character, so "ann" matches "Mary Ann" but not "Joann".
            const string RegexStringPrefix = "(?<=^|" + @"\W" + ")";
            if (!string.IsNullOrWhiteSpace(textToFind))
            {
                var searchString = new StringBuilder(Regex.Escape(textToFind));
                searchString.Insert(0, RegexStringPrefix);
                string s = searchString.ToString();
                var expr = new Regex(s, RegexOpt);
                try
                {
                    var keyID = list.FirstOrDefault(x =>
                    {
                        var p =resolver(x);
                        if (p == null)
                        {
                            return false;
                        }
                        return expr.IsMatch(p.ToString(formatter));
                    });
                    // FirstOrDefault yields the default ID when nothing matched, so both checks
                    // filter that out. IndexOf then returns the position of the first matching
                    // entry.
                    if (null != (PersonID)keyID)
                    {
                        var key = keyID;
                        if (key != default(PersonID))
                        {
                            ret = list.IndexOf(key);
                        }
                    } 
                }
                catch
                { }
            }
            return ret;
        }

        /// <summary>
        /// Regex.Escape makes metacharacters literal, e.g. "st. john" becomes the prefix followed
        /// by "st\.\ john".
        /// </summary>
        public static string CreateRegexString(string textToFind)
        {
            const string regexStringPrefix = "(?<=^|" + @"\W" + ")";
            var sb = new StringBuilder(Regex.Escape(textToFind));
            sb.Insert(0, regexStringPrefix);
            return sb.ToString();
        }

        private static Regex CreateRegex(string textToFind)
        {
            return new Regex(CreateRegexString(textToFind), RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// The resolver must return non-null here. The loop leaves as soon as the index goes out of
        /// bounds, so a startIndex of -1 or Count returns -1 at once.
        /// </summary>
        private static int FindByContainsIndexLinear(IList<PersonID> list, Func<PersonID, IPerson> resolver, string textToFind, FormatInfo formatter, int startIndex, bool reverseSearch)
        {
            if (!string.IsNullOrWhiteSpace(textToFind))
            {
                int index = startIndex;
                Regex expr = CreateRegex(textToFind);
                
                while (0 <= index && index < list.Count)
                {
                    string s = resolver(list[index]).ToString(formatter);
                    // Text shorter than the search string cannot contain it, so the regex is
                    // skipped for those entries.
                    if (s.Length >= textToFind.Length && expr.IsMatch(s))
                    {
                        return index;
                    }

                    index += (reverseSearch ? -1 : 1);
                }
            }
            return -1;
        }

        // binary search
        private static int FindIndexBinary(IList<PersonID> list, Func<PersonID, IPerson> resolver, string textToFind, FormatInfo formatter, int startIndex, int endIndex)
        {
            // Recursive search over the inclusive range [startIndex, endIndex] that compares only
            // the first textToFind.Length characters of each entry. It returns the first index of
            // a run of equal entries. When nothing is equal, it returns an index next to where the
            // text would fall, which can be -1, not a "not found" marker. For an empty list, p is
            // (0 + -1) / 2 = 0 and the guard below returns -1.
            int index = -1;

            if (String.IsNullOrEmpty(textToFind)) return index;

            int p = (startIndex + endIndex) / 2;

            if (p >= list.Count)
            {
                return index;
            }

            // IDs whose integer value is not positive are rendered with the plain ToString instead
            // of the formatter.
            string t = (int)list[p] > 0 ? resolver(list[p]).ToString(formatter) : resolver(list[p]).ToString();

            // Trimming makes prefixes compare equal, e.g. "Smi" against "Smith" compares "Smi".
            if (textToFind.Length < t.Length)
                t = t.Substring(0, textToFind.Length);
            int s = string.Compare(t, textToFind, StringComparison.CurrentCultureIgnoreCase);
            if (s < 0)
            {
                // The probe is below the text, so the search continues in the upper part. When the
                // range has shrunk to two entries, p equals startIndex, so only endIndex is left
                // to check.
                if (p != startIndex && p != endIndex)
                    index = FindIndexBinary(list, resolver, textToFind, formatter, p, endIndex);
                else if ((startIndex + 1 == endIndex))
                {
                    index = FindIndexBinary(list, resolver, textToFind, formatter, endIndex, endIndex);
                }
                else
                    index = Math.Min(p + 1, list.Count - 1);
            }
            else if (s > 0)
            {
                // The probe is above the text, so the search mirrors the branch above and
                // continues in the lower part.
                if (p != startIndex && p != endIndex)
                    index = FindIndexBinary(list, resolver, textToFind, formatter, startIndex, p);
                else if (startIndex == endIndex - 1)
                    index = FindIndexBinary(list, resolver, textToFind, formatter, startIndex, startIndex);
                else
                    index = p - 1;
            }
            else
            {
                // It is exactly equal
                int lastMatch = p;

                // The probe may land in the middle of a run of equal prefixes, so the loop walks
                // back to the first one. For example, if entries 5 to 7 start with "Smi" and p is
                // 7, the result is 5.
                for (int i = p - 1; 0 <= i; i--)
                {
                    t = resolver(list[i]).ToString(formatter);
                    if (textToFind.Length < t.Length)
                        t = t.Substring(0, textToFind.Length);
                    if (string.Compare(t, textToFind, StringComparison.CurrentCultureIgnoreCase) != 0)
                    {
                        p = (i + 1);
                        break;
                    }
                    p = i;
                }
                index = p;
            }
            return index;
        }

        /// <summary>
        /// Prefix scan: an entry matches when its first textToFind.Length characters equal the
        /// text, ignoring case in the current culture. Shorter entries are skipped, and null or
        /// empty text returns -1.
        /// </summary>
        private static int FindIndexLinear(IList<PersonID> list, Func<PersonID, IPerson> resolver, string textToFind, FormatInfo formatter, int startIndex, bool reverseSearch)
        {
            if (!String.IsNullOrEmpty(textToFind))
            {
                int index = startIndex;
                while (0 <= index && index < list.Count)
                {
                    
                    var el = list[index];
                    var f = resolver(el);
                    string t = f.ToString(formatter);
                    if (t.Length >= textToFind.Length && textToFind.Equals(t.Substring(0, textToFind.Length), StringComparison.CurrentCultureIgnoreCase))
                    {
                        return index;
                    }

                    index += (reverseSearch ? -1 : 1);
                }
            }
            return -1;
        }
    }
}
