namespace FTM.Themes
{
    /// <summary>
    /// Localizes a UI string given by its English text. The program carries its English strings
    /// only, so the text is returned as given.
    /// </summary>
    public static class Localized
    {
        public static string Get(this string text)
        {
            return text;
        }

        /// <summary>
        /// The localized text as a format, filled with the arguments.
        /// </summary>
        public static string Get(this string text, params object[] args)
        {
            return string.Format(Get(text), args);
        }
    }
}
