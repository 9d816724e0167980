using System;

namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// The plain text of RTF (text that is not RTF comes back as it is).
    /// </summary>
    public static class RtfUtils
    {
        /// <summary>
        /// With singleLine the lines are joined with spaces, for a label, a list entry or a cell;
        /// otherwise each line ends with a line break.
        /// </summary>
        public static string RtfToText(string rtf, bool singleLine)
        {
            string text = RtfFormatInfo.FastRtfToText(rtf);
            if (!singleLine || text == null)
                return text;
            return string.Join(" ", text.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Whether the string looks to be RTF (see RtfFormatInfo).
        /// </summary>
        public static bool StringIsRtf(string s)
        {
            return RtfFormatInfo.StringIsRtf(s);
        }

        /// <summary>
        /// The text as RTF written in the font and colour given (a note's header line, for one).
        /// </summary>
        public static string TextToRtf(string text, System.Drawing.Font font, System.Drawing.Color color)
        {
            using (var box = new System.Windows.Forms.RichTextBox())
            {
                box.SelectionFont = font;
                box.SelectionColor = color;
                box.SelectedText = text ?? string.Empty;
                return box.Rtf;
            }
        }
    }
}
