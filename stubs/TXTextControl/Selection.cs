// Stand-in for the TX Text Control selection and formats (TXTextControl.Selection, InputPosition,
// InputFormat, ParagraphFormat): the selected run of a TextControl, its text and character format,
// the paragraph's frame and indent, and the caret position text is written at.
using System;
using System.Drawing;

namespace TXTextControl
{
    /// <summary>Where the caret stands at a text field's edge.</summary>
    public enum TextFieldPosition
    {
        OutsideTextField
    }

    /// <summary>A caret position (0-based character index).</summary>
    public class InputPosition
    {
        public InputPosition(int textPosition)
        {
            TextPosition = textPosition;
        }

        /// <summary>
        /// A position at a field's edge; the stand-in writes text at a field's edge outside it.
        /// </summary>
        public InputPosition(int textPosition, TextFieldPosition textFieldPosition) : this(textPosition)
        {
        }

        public int TextPosition { get; }
    }

    /// <summary>
    /// A run of the document: the control's current selection, or one made with a start and
    /// length that becomes current (with the format set on it) when assigned to
    /// TextControl.Selection. Sizes are in twips.
    /// </summary>
    public class Selection
    {
        private readonly TextControl _owner;
        private int _start;
        private int _length;
        private string _fontName;
        private int? _fontSize;
        private bool? _bold;
        private bool? _italic;

        public Selection(int start, int length)
        {
            _start = start;
            _length = length;
        }

        internal Selection(TextControl owner)
        {
            _owner = owner;
        }

        public int Start
        {
            get { return _owner != null ? _owner.SelectionStart : _start; }
            set
            {
                if (_owner != null)
                    _owner.Select(value, _owner.SelectionLength);
                else
                    _start = value;
            }
        }

        public int Length
        {
            get { return _owner != null ? _owner.SelectionLength : _length; }
            set
            {
                if (_owner != null)
                    _owner.Select(_owner.SelectionStart, value);
                else
                    _length = value;
            }
        }

        /// <summary>The selected text; set, it replaces the selection and the caret follows it.</summary>
        public string Text
        {
            get { return _owner != null ? _owner.SelectedText : string.Empty; }
            set { _owner?.Replace(_owner.SelectionStart, _owner.SelectionLength, value ?? string.Empty, false); }
        }

        /// <summary>Replaces the selection with the document given.</summary>
        public void Load(string data, StringStreamType type)
        {
            _owner?.Replace(_owner.SelectionStart, _owner.SelectionLength, data, type == StringStreamType.RichTextFormat);
        }

        public string FontName
        {
            get { return _owner != null ? CurrentFont.Name : _fontName; }
            set
            {
                _fontName = value;
                if (_owner != null)
                    _owner.SelectionFont = new Font(value, CurrentFont.Size, CurrentFont.Style);
            }
        }

        public int FontSize
        {
            get { return _owner != null ? (int)Math.Round(CurrentFont.SizeInPoints * 20) : _fontSize ?? 0; }
            set
            {
                _fontSize = value;
                if (_owner != null)
                    _owner.SelectionFont = new Font(CurrentFont.FontFamily, value / 20f, CurrentFont.Style, GraphicsUnit.Point);
            }
        }

        public bool Bold
        {
            get { return _owner != null ? CurrentFont.Bold : _bold ?? false; }
            set
            {
                _bold = value;
                if (_owner != null)
                    SetStyle(FontStyle.Bold, value);
            }
        }

        public bool Italic
        {
            get { return _owner != null ? CurrentFont.Italic : _italic ?? false; }
            set
            {
                _italic = value;
                if (_owner != null)
                    SetStyle(FontStyle.Italic, value);
            }
        }

        public Color ForeColor
        {
            get { return _owner != null ? _owner.SelectionColor : Color.Empty; }
        }

        /// <summary>How far the selection is raised above the base line, in twips.</summary>
        public int Baseline
        {
            get { return _owner != null ? _owner.SelectionCharOffset * TextControl.TwipsPerPixel : 0; }
        }

        public ParagraphFormat ParagraphFormat
        {
            get { return _owner?.ParagraphFormat; }
        }

        /// <summary>The list the selected paragraphs belong to; set, they become its items.</summary>
        public ListFormat ListFormat
        {
            get { return _owner != null ? new ListFormat(_owner) : null; }
            set
            {
                if (_owner == null)
                    return;
                var current = new ListFormat(_owner);
                current.Type = value.Type;
                current.LeftIndent = value.LeftIndent;
                current.RestartNumbering = value.RestartNumbering;
            }
        }

        private Font CurrentFont
        {
            get { return _owner.SelectionFont ?? _owner.Font; }
        }

        private void SetStyle(FontStyle style, bool on)
        {
            var font = CurrentFont;
            _owner.SelectionFont = new Font(font, on ? font.Style | style : font.Style & ~style);
        }

        /// <summary>Gives the control's selection the character format set on this one.</summary>
        internal void ApplyTo(Selection current)
        {
            if (_fontName != null)
                current.FontName = _fontName;
            if (_fontSize.HasValue)
                current.FontSize = _fontSize.Value;
            if (_bold.HasValue)
                current.Bold = _bold.Value;
            if (_italic.HasValue)
                current.Italic = _italic.Value;
        }
    }

    /// <summary>The character format at the selection: raised (superscript) or not.</summary>
    public class InputFormat
    {
        private readonly TextControl _owner;

        internal InputFormat(TextControl owner)
        {
            _owner = owner;
        }

        public bool Superscript
        {
            get { return _owner.SelectionCharOffset > 0; }
            set { _owner.SelectionCharOffset = value ? 100 / TextControl.TwipsPerPixel : 0; }
        }
    }

    /// <summary>
    /// The format of the paragraph at the selection: its frame (held; the box draws none) and
    /// its left indent in twips.
    /// </summary>
    public class ParagraphFormat
    {
        private readonly TextControl _owner;

        internal ParagraphFormat(TextControl owner)
        {
            _owner = owner;
        }

        public Frame Frame { get; set; }

        public int LeftIndent
        {
            get { return _owner.SelectionIndent * TextControl.TwipsPerPixel; }
            set { _owner.SelectionIndent = value / TextControl.TwipsPerPixel; }
        }
    }
}
