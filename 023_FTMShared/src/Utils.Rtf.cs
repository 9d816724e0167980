namespace FTM.Shared
{
    using System.Windows.Forms;
    using TaldaTor.Shared.Data;

    public static partial class Utils
    {
        /// <summary>
        /// Joins two note texts into one RTF document: the second after the first, on a new line
        /// when addNewLine is set and the first has text. Either text may be RTF or plain text.
        /// </summary>
        public static string RtfAppend(string rtf, string rtfToAppend, bool addNewLine)
        {
            using (RichTextBox box = new RichTextBox())
            {
                if (RtfFormatInfo.StringIsRtf(rtf))
                {
                    box.Rtf = rtf;
                }
                else
                {
                    box.Text = rtf ?? string.Empty;
                }

                box.Select(box.TextLength, 0);
                if (addNewLine && box.TextLength > 0)
                {
                    box.SelectedText = "\n";
                }

                if (RtfFormatInfo.StringIsRtf(rtfToAppend))
                {
                    box.SelectedRtf = rtfToAppend;
                }
                else
                {
                    box.SelectedText = rtfToAppend ?? string.Empty;
                }

                return box.Rtf;
            }
        }

        /// <summary>
        /// Adds text at the end of the box in the given font and colour.
        /// </summary>
        public static void AppendTextToRtb(RichTextBox rtb, string textToAppend, System.Drawing.Font textFont, System.Drawing.Color fontColor)
        {
            rtb.Select(rtb.TextLength, 0);
            rtb.SelectionFont = textFont;
            rtb.SelectionColor = fontColor;
            rtb.SelectedText = textToAppend;
        }

        /// <summary>
        /// Adds text at the end of the box in the formatting found there.
        /// </summary>
        public static void AppendTextToRtb2(RichTextBox rtb, string textToAppend)
        {
            rtb.Select(rtb.TextLength, 0);
            rtb.SelectedText = textToAppend;
        }

        /// <summary>
        /// The RTF (or plain text) rtfIn with all its text set in one font and colour, worked in
        /// richTextCtrl when given, else in a box of its own.
        /// </summary>
        public static string ReplaceRtfFontColor(string rtfIn, System.Drawing.Font font, System.Drawing.Color color, RichTextBox richTextCtrl)
        {
            RichTextBox box = richTextCtrl ?? new RichTextBox();
            try
            {
                if (RtfFormatInfo.StringIsRtf(rtfIn))
                {
                    box.Rtf = rtfIn;
                }
                else
                {
                    box.Text = rtfIn ?? string.Empty;
                }
                box.SelectAll();
                box.SelectionFont = font;
                box.SelectionColor = color;
                return box.Rtf;
            }
            finally
            {
                if (richTextCtrl == null)
                {
                    box.Dispose();
                }
            }
        }
    }
}
