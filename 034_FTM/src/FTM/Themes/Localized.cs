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
    }
}
