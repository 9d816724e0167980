/*
 * Writes integers from 1 to 3999 as Roman numerals and returns "n/a" outside that range. Letters
 * are first emitted additively from largest to smallest, then runs of four are rewritten as
 * subtractive pairs.
 */
#region Using Directives

using System;
using System.Text;
using System.Globalization;

#endregion

namespace TaldaTor.Shared
{
    public class RomanNumerals
    {
        public static string FromInteger(int value)
        {
            try
            {
                StringBuilder builder = new StringBuilder();

                if (value < 1 || value > 3999)
                {
                    return "n/a";
                }

                builder.Append(GenerateNumber(ref value, 1000, 'M'));
                builder.Append(GenerateNumber(ref value, 500, 'D'));
                builder.Append(GenerateNumber(ref value, 100, 'C'));
                builder.Append(GenerateNumber(ref value, 50, 'L'));
                builder.Append(GenerateNumber(ref value, 10, 'X'));
                builder.Append(GenerateNumber(ref value, 5, 'V'));
                builder.Append(GenerateNumber(ref value, 1, 'I'));

                // The order matters, because IIII must become IV before VIV can appear. For
                // example, 9 goes "VIIII", then "VIV", then "IX", and 1994 goes from
                // "MDCCCCLXXXXIIII" to "MCMXCIV".
                builder.Replace("IIII", "IV");
                builder.Replace("VIV", "IX");
                builder.Replace("XXXX", "XL");
                builder.Replace("LXL", "XC");
                builder.Replace("CCCC", "CD");
                builder.Replace("DCD", "CM");

                return builder.ToString();
            }
            catch
            {
                return value.ToString(CultureInfo.CurrentCulture);
            }
        }

        private static string GenerateNumber(ref int value, int magnitude, char letter)
        {
            StringBuilder builder = new StringBuilder();
            // Subtracts the magnitude as many times as it fits and writes the remainder back to
            // the caller through ref.
            while (value >= magnitude)
            {
                value -= magnitude;
                builder.Append(letter);
            }
            return builder.ToString();
        }
    }
}
