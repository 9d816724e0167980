using System;
using System.Collections.Generic;
using TaldaTor.Shared.Properties;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Writes whole numbers in words ("W") from the CardinalWord_ resources: 0 to 20 and the tens
    /// have their own words, larger numbers are built from hundreds, thousands, millions and
    /// billions. Any other format gives the digits.
    /// </summary>
    public class CardinalNumberFormatInfo : FormatInfo
    {
        protected override string InnerFormat(string format, object obj, IFormatProvider formatProvider)
        {
            if (obj is int && format == "W")
                return Words((int)obj);
            return base.InnerFormat(format, obj, formatProvider);
        }

        private static string Word(string key)
        {
            return Resources.ResourceManager.GetString("CardinalWord_" + key, Resources.Culture);
        }

        internal static string Words(int n)
        {
            if (n < 0)
                return "-" + Words(-n);
            string direct = n <= 20 || (n < 100 && n % 10 == 0) ? Word(n.ToString()) : null;
            if (direct != null)
                return direct;
            if (n < 100)
                return Words(n - n % 10) + "-" + Words(n % 10);
            int[] scales = { 1000000000, 1000000, 1000, 100 };
            string[] keys = { "#000000000", "#000000", "#000", "#00" };
            for (int i = 0; i < scales.Length; i++)
            {
                if (n >= scales[i])
                {
                    string result = Words(n / scales[i]) + " " + Word(keys[i]);
                    return n % scales[i] == 0 ? result : result + " " + Words(n % scales[i]);
                }
            }
            return n.ToString();
        }
    }

    /// <summary>
    /// Writes ordinal numbers: "W" in words (OrdinalWord_ resources, else the cardinal words with
    /// the OrdinalWordSuffix), any other format as digits with the OrdinalSymbol of the last digits
    /// (11 to 13 have their own).
    /// </summary>
    public class OrdinalNumberFormatInfo : FormatInfo
    {
        protected override string InnerFormat(string format, object obj, IFormatProvider formatProvider)
        {
            if (!(obj is int))
                return base.InnerFormat(format, obj, formatProvider);
            int n = (int)obj;
            if (format == "W")
            {
                string word = Resources.ResourceManager.GetString("OrdinalWord_" + n, Resources.Culture);
                return word ?? CardinalNumberFormatInfo.Words(n) + Resources.OrdinalWordSuffix__;
            }
            int last = n % 100;
            string symbol = (last >= 11 && last <= 13) ? Resources.ResourceManager.GetString("OrdinalSymbol_" + last, Resources.Culture) : null;
            if (symbol == null)
                symbol = Resources.ResourceManager.GetString("OrdinalSymbol_" + (n % 10), Resources.Culture);
            return n.ToString() + (symbol ?? Resources.OrdinalNumberSuffix__);
        }
    }
}
