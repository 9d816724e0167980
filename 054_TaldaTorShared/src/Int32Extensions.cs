/*
 * Extension methods that format an int through a newly created CardinalNumberFormatInfo or
 * OrdinalNumberFormatInfo, passing the format string and no format provider.
 */
using System;

namespace TaldaTor.Shared
{
    public static class Int32Extensions
    {
        public static string ToCardinal(this Int32 num, string format)
        {
            return new CardinalNumberFormatInfo().Format(format, num, null);
        }

        public static string ToOrdinal(this Int32 num, string format)
        {
            return new OrdinalNumberFormatInfo().Format(format, num, null);
        }
    }
}
