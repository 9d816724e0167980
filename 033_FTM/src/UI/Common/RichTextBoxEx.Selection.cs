using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    /// <summary>
    /// Selection formatting for the rich-text editor: each flag given is set or cleared, a null
    /// flag is left as each character has it.
    /// </summary>
    public partial class RichTextBoxEx
    {
        public void SetSelectionFontStyle(bool? bold, bool? italic, bool? underline, bool? strikeout)
        {
            int start = SelectionStart;
            int length = SelectionLength;

            if (length <= 1 && SelectionFont != null)
            {
                SelectionFont = new Font(SelectionFont, ApplyStyle(SelectionFont.Style, bold, italic, underline, strikeout));
                return;
            }

            // A selection mixing fonts is restyled one character at a time, so each keeps its font.
            RichTextBox hidden = GetHiddenBox();
            hidden.Rtf = SelectedRtf;
            for (int i = 0, end = hidden.Text.Length; i < end; i++)
            {
                hidden.Select(i, 1);
                Font font = hidden.SelectionFont ?? hidden.Font;
                hidden.SelectionFont = new Font(font, ApplyStyle(font.Style, bold, italic, underline, strikeout));
            }
            PutBack(hidden, start, length);
        }

        public void SetSelectionTextColor(Color color)
        {
            int start = SelectionStart;
            int length = SelectionLength;

            if (length <= 1 && SelectionFont != null)
            {
                SelectionColor = color;
                return;
            }

            RichTextBox hidden = GetHiddenBox();
            hidden.Rtf = SelectedRtf;
            for (int i = 0, end = hidden.Text.Length; i < end; i++)
            {
                hidden.Select(i, 1);
                hidden.SelectionColor = color;
            }
            PutBack(hidden, start, length);
        }

        private static FontStyle ApplyStyle(FontStyle style, bool? bold, bool? italic, bool? underline, bool? strikeout)
        {
            style = ApplyFlag(style, FontStyle.Bold, bold);
            style = ApplyFlag(style, FontStyle.Italic, italic);
            style = ApplyFlag(style, FontStyle.Underline, underline);
            return ApplyFlag(style, FontStyle.Strikeout, strikeout);
        }

        private static FontStyle ApplyFlag(FontStyle style, FontStyle flag, bool? on)
        {
            if (on == null)
            {
                return style;
            }
            return on.Value ? style | flag : style & ~flag;
        }

        private RichTextBox GetHiddenBox()
        {
            if (_hiddenRTB == null)
            {
                _hiddenRTB = new RichTextBox();
                _hiddenRTB.Font = this.Font;
                _hiddenRTB.BulletIndent = this.BulletIndent;
                _hiddenRTB.WordWrap = false;
                _hiddenRTB.Visible = false;
            }
            return _hiddenRTB;
        }

        private void PutBack(RichTextBox hidden, int start, int length)
        {
            hidden.SelectAll();
            SelectedRtf = hidden.SelectedRtf;
            Select(start, length);
            hidden.Clear();
        }
    }
}
