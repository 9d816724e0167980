/*
 * Orders strings so that runs of digits compare by numeric value and other runs compare as text,
 * which puts "a2" before "a10". Spaces are removed from both strings first. Each pass cuts one run
 * from each string and compares the pair, and the first pair that differs decides the result.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace TaldaTor.Shared.Data
{
    public sealed class AlphaNumericComparer : IComparer<string>
    {
        #region IComparer<string> Members

        public int Compare(string x, string y)
        {
            int intReturn = 0;

            // Null sorts before any non-null string, and two nulls are equal.
            if (x == null)
            {
                if (y == null)
                {
                    intReturn = 0;
                }
                else
                {
                    intReturn = -1;
                }
            }
            else if (y == null)
            {
                intReturn = 1;
            }
            else
            {
                int xPtr = 0, yPtr = 0;

                // Spaces are removed before any comparison, so "a 1" and "a1" compare equal.
                x = x.Replace(" ", String.Empty);
                y = y.Replace(" ", String.Empty);

                while (xPtr < x.Length && yPtr < y.Length)
                {
                    char[] xChunk = new char[x.Length];
                    char xChar = x[xPtr];
                    int xChunkChr = 0;
                    // A run ends at the first character whose digit-ness differs from the run's
                    // first character, so "ab12c" yields "ab", then "12", then "c".
                    do
                    {
                        xChunk[xChunkChr++] = xChar;
                        xPtr++;
                        if (xPtr >= x.Length)
                            break;
                        xChar = x[xPtr];
                    } while (Char.IsDigit(xChar) == Char.IsDigit(xChunk[0]));

                    char[] yChunk = new char[y.Length];
                    int yChunkChr = 0;
                    xChar = y[yPtr];
                    do
                    {
                        yChunk[yChunkChr++] = xChar;
                        yPtr++;
                        if (yPtr >= y.Length)
                            break;
                        xChar = y[yPtr];
                    } while (Char.IsDigit(xChar) == Char.IsDigit(yChunk[0]));

                    string xStr = new String(xChunk);
                    string yStr = new String(yChunk);

                    // Runs are compared as numbers only when both are digits; a digit run against
                    // a letter run compares as text.
                    if (Char.IsDigit(xChunk[0]) && Char.IsDigit(yChunk[0]))
                    {
                        intReturn = Int64.Parse(xStr).CompareTo(Int64.Parse(yStr));
                    }
                    else
                    {
                        intReturn = xStr.CompareTo(yStr);
                    }

                    if (intReturn != 0)
                    {
                        break;
                    }
                }
            }

            // Ties fall back to the lengths of the space-stripped strings. For "a01" against "a1",
            // both "a" and 1 tie, then 3 - 2 is positive, so "a01" sorts later; the result can be
            // any integer, not only -1, 0 or 1.
            if (intReturn == 0 && x != null && y != null)
            {
                intReturn = x.Length - y.Length;
            }

            return intReturn;
        }

        #endregion
    }
}
