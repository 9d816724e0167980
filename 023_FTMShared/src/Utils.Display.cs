namespace FTM.Shared
{
    public static partial class Utils
    {
        /// <summary>
        /// The longest text a list row shows; longer text is cut and ends with "...".
        /// </summary>
        public const int MaxDisplayStringLength = 256;

        public static string TruncateDisplayString(string text)
        {
            if (text == null || text.Length <= MaxDisplayStringLength)
            {
                return text;
            }
            return text.Substring(0, MaxDisplayStringLength) + "...";
        }
    }
}
