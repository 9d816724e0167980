using System;

namespace TaldaTor.Shared
{
    public static class Int64Extensions
    {
        /// <summary>
        /// True when every bit of value is set in the bitmap num.
        /// </summary>
        public static bool ContainsBitmapValue(this Int64 num, Int64 value)
        {
            return (num & value) == value;
        }
    }
}
