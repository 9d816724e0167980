/*
 * Formats a person by the alias in their preferred also-known-as fact, and hands the work to the
 * wrapped formatter when there is no such fact or the argument is not a person. Before either
 * path, any format string other than "G" or "R" is folded into one of those two. The alias text is
 * read with format "t" and parsed again through a NameAuthority so it can be rendered in the
 * chosen format. If parsing fails, the raw alias text is returned.
 */
using System;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data.Properties;

namespace TaldaTor.Shared.Data
{
    public class PersonAKAFormatInfo : FormatInfo
    {
        private FormatInfo _innerFormatter;

        private NameAuthority _nauth = new NameAuthority();

        public PersonAKAFormatInfo(FormatInfo innerFormatter)
        {
            _innerFormatter = innerFormatter;
        }
        protected override string GetCacheKey(object obj)
        {
            return null;
        }

        protected override string InnerFormat(string format, object arg, IFormatProvider formatProvider)
        {
            // Unknown formats are folded into one of two: a string starting with "nf" (for example
            // "nfx") becomes "R", and any other (for example "F") becomes "G".
            if (format != "G" && format != "R")
            {
                if (format.IndexOf("nf") == 0)
                {
                    format = "R";
                }
                else
                {
                    format = "G";
                }
            }

            if (arg is IPerson)
            {
                // The alias is used only when the person has a preferred also-known-as fact.
                // Otherwise the inner formatter is used.
                IFact fact = (arg as IPerson).Facts.GetPreferred(FactTypeID.AlsoKnownAs);
                if (fact != null)
                {
                    string aka = fact.ToString("t");
                    try
                    {
                        // An empty alias skips the parser and is returned as the empty string.
                        if (aka != string.Empty)
                        {
                            aka = _nauth.ParseName(aka).ToString(format);
                        }
                    }
                    catch
                    {
                        // Not fatal. The unparsed name is returned.
                    }
                    return aka;
                }
            }
            // Non-person arguments also arrive here, and they receive the folded format rather
            // than the caller's original string.
            return ((ICustomFormatter)_innerFormatter).Format(format, arg, formatProvider);
        }
    }
}
