/*
 * Formats facts by sending person-name format strings and replacement terms to the shared
 * PersonNameFormatInfo and leaving everything else to the FactFormatInfo base. InnerFormat handles
 * whole format strings, while the nested formatter handles the individual terms inside a custom
 * format.
 */
using System;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public class PersonNameFactFormatInfo : FactFormatInfo
    {
        public static readonly FactFormatInfo Default = new PersonNameFactFormatInfo();
        protected override string InnerFormat(string format, object obj, IFormatProvider formatProvider)
        {
            switch (format)
            {
                // Each of these codes goes unchanged to the person-name formatter, together with
                // the original object.
                case "G":
                case "FML":
                case "R":
                case "LFM":
                case "L/FM":
                case "FL":
                case "F/L":
                case "FM/L":
                case "FmL":
                case "Fm/L":
                case "fL":
                case "f/L":
                case "fmL":
                case "fm/L":
                case "L":
                case "FM":
                    return PersonNameFormatInfo.Default.Format(format, obj, formatProvider);
                default:
                    return base.InnerFormat(format, obj, formatProvider);
            }
        }
        protected override FormatInfo.CustomFormatter GetCustomFormatter(object arg)
        {
            // The argument is cast to IFact, so an argument of any other type fails here with
            // InvalidCastException.
            return new MyCustomFormatter((IFact)arg, this);
        }
        protected class MyCustomFormatter : FactFormatInfo.MyCustomFormatter
        {
            public MyCustomFormatter(IFact fact, FactFormatInfo outer)
                : base(fact, outer)
            { }
            public override string ReplaceTerm(string term)
            {
                switch (term)
                {
                    // The term t formats the fact with a null format string. The name terms listed
                    // below are passed through as the format itself.
                    case "t":
                        return PersonNameFormatInfo.Default.Format(null, _fact, null);
                    case "nf":
                    case "ng":
                    case "nx":
                    case "ga":
                    case "gf":
                    case "gi":
                    case "fi":
                    case "fc":
                        return PersonNameFormatInfo.Default.Format(term, _fact, null);
                    default:
                        // Any other term falls back to the fact-level replacements of the base
                        // formatter.
                        return base.ReplaceTerm(term);
                }
            }
        }
    }
}
