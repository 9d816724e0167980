/*
 * Compares, tests and hashes strings by reading each one through a ParseState and working on the
 * characters it yields, upper-cased for comparison, until a '\0' marks the end. Compare is the
 * core and Equals builds on it, while GetHashCode hashes the same upper-cased stream, so strings
 * that compare equal also hash equal. Normalize returns the parsed text, reusing a caller's
 * TextBuffer when one is given. The non-generic interface members cast with as, so non-string
 * arguments arrive as null.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Augmentation.Shared.Utility
{
    [Serializable]
    public sealed class GlobalStringComparer : IComparer, IEqualityComparer, IComparer<string>, IEqualityComparer<string>
    {
        public static readonly GlobalStringComparer Instance = new GlobalStringComparer();

        /// <summary>
        /// Builds a buffer only when none exists, seeding it with the first textLength characters
        /// of text; an existing buffer is left as it is.
        /// </summary>
        private void CreateTextBuffer(ref TextBuffer buffer, int length, string text, int textLength)
        {
            if (buffer == null)
            {
                buffer = new TextBuffer(length);
                buffer.Append(text.Substring(0, textLength));
            }
        }

        public string Normalize(string text)
        {
            return Normalize(text, null, false);
        }

        public string Normalize(string text, TextBuffer buffer, bool upperCase)
        {
            // Already-normalized text needs no rewriting unless upper-casing is asked for, so the
            // same instance comes back and no buffer is used.
            if (!upperCase && ParseState.IsNormalized(text))
            {
                return text;
            }

            if (buffer == null)
            {
                buffer = new TextBuffer(text.Length);
            }
            else
            {
                // A reused buffer is cleared first so earlier content does not lead the result.
                buffer.Length = 0;
            }

            ParseState parser = new ParseState(text);

            if (upperCase)
            {
                char c;

                while ((c = parser.GetNextCharUpper()) != 0)
                {
                    buffer.Append(c);
                }
            }
            else
            {
                char c;

                while ((c = parser.GetNextChar()) != 0)
                {
                    buffer.Append(c);
                }
            }

            return buffer.Text;
        }

        public bool StartsWith(string text, string startsWith)
        {
            ParseState parserText = new ParseState(text);
            ParseState parserStartsWith = new ParseState(startsWith);
            int result;

            char charText;
            char charStartsWith;

            // The prefix's end is checked before text is read, so an empty prefix always matches;
            // "ab" against prefix "abc" reads text '\0' against 'c' and returns false.
            do
            {
                charStartsWith = parserStartsWith.GetNextCharUpper();

                if (charStartsWith == '\0')
                {
                    return true;
                }

                charText = parserText.GetNextCharUpper();
                result = charText.CompareTo(charStartsWith);
            }
            while (result == 0);

            return false;
        }

        public int Compare(string x, string y)
        {
            ParseState parserX = new ParseState(x);
            ParseState parserY = new ParseState(y);
            int result;

            char charX;
            char charY;

            // Stops at the first differing character or when either side ends; '\0' sorts below
            // other characters, so "ab" orders before "abc".
            do
            {
                charX = parserX.GetNextCharUpper();
                charY = parserY.GetNextCharUpper();
                result = charX.CompareTo(charY);
            }
            while (result == 0 && (charX != '\0' && charY != '\0'));

            return result;
        }

        int IComparer.Compare(object x, object y)
        {
            return Compare(x as string, y as string);
        }

        public bool Equals(string x, string y)
        {
            return Compare(x, y) == 0;
        }

        bool IEqualityComparer.Equals(object x, object y)
        {
            return Equals(x as string, y as string);
        }

        public int GetHashCode(string obj)
        {
            // djb2-style hash, hash * 33 + c per character, letting overflow wrap.
            int hash = 5381;
            ParseState parser = new ParseState(obj);
            char c = parser.GetNextCharUpper();

            while (c != '\0')
            {
                hash = ((hash << 5) + hash) + c;
                c = parser.GetNextCharUpper();
            }

            return hash;
        }

        int IEqualityComparer.GetHashCode(object obj)
        {
            return GetHashCode(obj as string);
        }
    }
}
