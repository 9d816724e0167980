// Stand-in for the TX Text Control document control (TXTextControl.TextControl and the types its
// callers name): it keeps the document loaded as RTF, can be cleared, and prints the document's
// text within its page margins through the default printer.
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
        BoxFrame = LeftLine | RightLine | TopLine | BottomLine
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

    public class TextControl : Control
    {
        private readonly RichTextBox _document = new RichTextBox();

        public PageMargins PageMargins { get; set; } = new PageMargins(100, 100, 100, 100);

        public void Load(string data, StringStreamType type)
        {
            if (type == StringStreamType.RichTextFormat)
                _document.Rtf = data;
            else
                _document.Text = data;
        }

        public void Clear()
        {
            _document.Clear();
        }

        /// <summary>Prints the document text under the given document name.</summary>
        public void Print(string docName)
        {
            string remaining = _document.Text;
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

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _document.Dispose();
            base.Dispose(disposing);
        }
    }
}
