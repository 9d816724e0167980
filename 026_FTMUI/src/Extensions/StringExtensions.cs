using FTM.Shared;

namespace FTM.UI.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The text broken into lines of at most width characters (as Utils.WrapString).
        /// </summary>
        public static string WrapString(this string text, int width)
        {
            return Utils.WrapString(text, width);
        }
    }
}
