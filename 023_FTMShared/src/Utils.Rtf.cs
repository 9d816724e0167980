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
    }
}
