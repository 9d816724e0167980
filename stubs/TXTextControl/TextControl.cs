// Stand-in for the TX Text Control document control (TXTextControl.TextControl and the types its
// callers name): a rich-text box that loads and saves the document as RTF, keeps its text fields
// and images where they stand as the text round them is edited, writes at the current selection or
// input position in the selection's format, and prints the document's text within its page margins
// through the default printer.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace TXTextControl
{
    public enum StringStreamType
    {
        RichTextFormat
    }

    /// <summary>Frame lines drawn round an inserted object (flags).</summary>
    [Flags]
    public enum Frame
    {
        None = 0,
        LeftLine = 1,
        RightLine = 2,
        TopLine = 4,
        BottomLine = 8,
        BoxFrame = LeftLine | RightLine | TopLine | BottomLine,
        NameBorderShadow = 16
    }

    /// <summary>Page margins in hundredths of an inch.</summary>
    public class PageMargins
    {
        public PageMargins(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }
    }

    public class TextControl : RichTextBox
    {
        /// <summary>Twips (1/1440 inch) in one pixel of the screen (96 dpi).</summary>
        internal const int TwipsPerPixel = 15;

        // The text as last seen, to tell where an edit the user typed took place.
        private string _shownText = string.Empty;
        private bool _editing;

        public TextControl()
        {
            TextFields = new TextFieldCollection(this);
            Images = new ImageCollection(this);
            InputFormat = new InputFormat(this);
            ParagraphFormat = new ParagraphFormat(this);
        }

        public PageMargins PageMargins { get; set; } = new PageMargins(100, 100, 100, 100);

        public TextFieldCollection TextFields { get; }

        /// <summary>The document's images, saved and loaded with it as RTF pictures.</summary>
        public ImageCollection Images { get; }

        /// <summary>The document's links; the stand-in document holds none.</summary>
        public DocumentLinkCollection DocumentLinks { get; } = new DocumentLinkCollection();

        /// <summary>The character format of the current selection (where typed text goes).</summary>
        public InputFormat InputFormat { get; }

        /// <summary>The format of the paragraph at the current selection.</summary>
        internal ParagraphFormat ParagraphFormat { get; }

        /// <summary>
        /// The current selection; a selection assigned becomes the current one and gets the
        /// character format set on it.
        /// </summary>
        public Selection Selection
        {
            get { return new Selection(this); }
            set
            {
                Select(value.Start, value.Length);
                value.ApplyTo(new Selection(this));
            }
        }

        /// <summary>The position of the caret (0-based), where text is written next.</summary>
        public InputPosition InputPosition
        {
            get { return new InputPosition(SelectionStart); }
            set { Select(Math.Max(0, Math.Min(value.TextPosition, TextLength)), 0); }
        }

        public void Load(string data, StringStreamType type)
        {
            TextFields.Clear();
            Images.Clear();
            _editing = true;
            if (type == StringStreamType.RichTextFormat)
                Rtf = Images.ReadPictures(data);
            else
                Text = data;
            _editing = false;
            _shownText = Text;
        }

        public void Save(out string data, StringStreamType type)
        {
            data = Images.WritePictures(Rtf);
        }

        /// <summary>
        /// Replaces length characters from start with text (RTF when rtf is set), selects the
        /// end of what was written and moves the text fields after it; the field written into
        /// (if any) is left to its caller.
        /// </summary>
        internal int Replace(int start, int length, string text, bool rtf, TextField writtenField = null)
        {
            int before = TextLength;
            _editing = true;
            Select(start, length);
            if (rtf)
                SelectedRtf = Images.ReadPictures(text);
            else
                SelectedText = text;
            _editing = false;
            int written = TextLength - (before - length);
            TextFields.Follow(start, length, written, writtenField);
            _shownText = Text;
            Select(start + written, 0);
            return written;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!_editing)
            {
                // An edit typed by the user: the changed run lies between the longest common
                // start and end of the text before and after.
                string now = Text;
                int same = 0;
                while (same < _shownText.Length && same < now.Length && _shownText[same] == now[same])
                    same++;
                int sameEnd = 0;
                while (sameEnd < _shownText.Length - same && sameEnd < now.Length - same
                    && _shownText[_shownText.Length - 1 - sameEnd] == now[now.Length - 1 - sameEnd])
                    sameEnd++;
                TextFields.Follow(same, _shownText.Length - same - sameEnd, now.Length - same - sameEnd, null);
                _shownText = now;
            }
            base.OnTextChanged(e);
        }

        /// <summary>Prints the document text under the given document name.</summary>
        public void Print(string docName)
        {
            string remaining = Text;
            using (PrintDocument print = new PrintDocument())
            using (Font font = new Font(FontFamily.GenericSansSerif, 10f))
            {
                print.DocumentName = docName;
                print.DefaultPageSettings.Margins = new Margins(PageMargins.Left, PageMargins.Right, PageMargins.Top, PageMargins.Bottom);
                print.PrintPage += (s, e) =>
                {
                    int chars, lines;
                    e.Graphics.MeasureString(remaining, font, e.MarginBounds.Size, StringFormat.GenericTypographic, out chars, out lines);
                    e.Graphics.DrawString(remaining.Substring(0, chars), font, Brushes.Black, e.MarginBounds, StringFormat.GenericTypographic);
                    remaining = remaining.Substring(chars);
                    e.HasMorePages = remaining.Length > 0;
                };
                print.Print();
            }
        }
    }
}
