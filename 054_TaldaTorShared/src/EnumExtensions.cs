using System;

namespace TaldaTor.Shared.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// True when every bit of flag is set in value.
        /// </summary>
        public static bool IsFlagSet<T>(this T value, T flag) where T : struct, Enum
        {
            long bits = Convert.ToInt64(flag);
            return (Convert.ToInt64(value) & bits) == bits;
        }
    }
}
