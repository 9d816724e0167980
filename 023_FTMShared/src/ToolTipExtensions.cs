namespace FTM.Shared
{
    /// <summary>
    /// Makes text fit a list item's tool tip.
    /// </summary>
    public static class ToolTipExtensions
    {
        /// <summary>
        /// A list view hands its item tool tips through a buffer of this many characters plus the
        /// terminating null; longer text does not fit it.
        /// </summary>
        private const int MaxToolTipLength = 259;

        /// <summary>
        /// The text as a tool tip: text longer than the tool tip buffer is cut, ending in "...".
        /// </summary>
        public static string ToToolTip(this string text)
        {
            if (text == null || text.Length <= MaxToolTipLength)
                return text;

            return text.Substring(0, MaxToolTipLength - 3) + "...";
        }
    }
}
