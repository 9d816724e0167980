// Stand-in for the TX Text Control text fields and the document's other collections
// (TXTextControl.TextField, TextFieldCollection, DocumentLinkCollection):
// a text field is a named run of the document's text, written at the caret when added, whose text
// can be read and replaced; the fields keep their place as the text round them is edited.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TXTextControl
{
    public class TextField
    {
        private string _text = string.Empty;

        internal TextControl Owner { get; set; }

        public int ID { get; set; }

        public string Name { get; set; }

        public bool DoubledInputPosition { get; set; }

        public bool DoubleClickEvent { get; set; }

        public bool ShowActivated { get; set; }

        /// <summary>The 1-based position of the field's first character in the document.</summary>
        public int Start { get; internal set; }

        public int Length { get; internal set; }

        /// <summary>The field's text; set on a field of a document, it replaces the field's run.</summary>
        public string Text
        {
            get { return Owner != null ? Owner.Text.Substring(Start - 1, Length) : _text; }
            set
            {
                value = value ?? string.Empty;
                if (Owner != null)
                    Length = Owner.Replace(Start - 1, Length, value, false, this);
                else
                {
                    _text = value;
                    Length = value.Length;
                }
            }
        }
    }

    public class TextFieldCollection : IEnumerable
    {
        private readonly TextControl _owner;
        private readonly List<TextField> _fields = new List<TextField>();

        internal TextFieldCollection(TextControl owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _fields.Count; }
        }

        /// <summary>Writes the field's text at the caret as a new field of the document.</summary>
        public bool Add(TextField textField)
        {
            int at = _owner.SelectionStart;
            string text = textField.Text;
            textField.Start = at + 1;
            textField.Length = 0;
            _fields.Add(textField);
            textField.Owner = _owner;
            textField.Length = _owner.Replace(at, 0, text, false, textField);
            return true;
        }

        /// <summary>The field the caret stands in (not at its edge), or null.</summary>
        public TextField GetItem()
        {
            int caret = _owner.SelectionStart;
            return _fields.FirstOrDefault(f => f.Start - 1 < caret && caret < f.Start - 1 + f.Length);
        }

        public TextField GetItem(int id)
        {
            return _fields.FirstOrDefault(f => f.ID == id);
        }

        /// <summary>Removes the field with its text.</summary>
        public bool Remove(TextField textField)
        {
            return Remove(textField, false);
        }

        /// <summary>Removes the field; its text stays in the document when keepText is set.</summary>
        public bool Remove(TextField textField, bool keepText)
        {
            if (textField == null || !_fields.Remove(textField))
                return false;
            string text = textField.Text;
            textField.Owner = null;
            if (!keepText)
                _owner.Replace(textField.Start - 1, textField.Length, string.Empty, false);
            textField.Text = text;
            return true;
        }

        public void CopyTo(TextField[] array, int index)
        {
            InDocumentOrder().ToList().CopyTo(array, index);
        }

        public IEnumerator GetEnumerator()
        {
            return InDocumentOrder().ToList().GetEnumerator();
        }

        internal void Clear()
        {
            foreach (var field in _fields)
                field.Owner = null;
            _fields.Clear();
        }

        /// <summary>
        /// Moves the fields after an edit that replaced removed characters from start with
        /// written ones: text written at a field's edge stays outside it, within it the field
        /// grows; the field written into is left to its writer.
        /// </summary>
        internal void Follow(int start, int removed, int written, TextField writtenField)
        {
            int shift = written - removed;
            foreach (var field in _fields)
            {
                if (field == writtenField)
                    continue;
                int first = field.Start - 1;
                int end = first + field.Length;
                int newFirst = first < start ? first : first >= start + removed ? first + shift : start + written;
                int newEnd = end <= start ? end : end >= start + removed ? end + shift : start;
                field.Start = newFirst + 1;
                field.Length = Math.Max(0, newEnd - newFirst);
            }
        }

        private IEnumerable<TextField> InDocumentOrder()
        {
            return _fields.OrderBy(f => f.Start);
        }
    }

    /// <summary>The document's links; the stand-in's documents hold none.</summary>
    public class DocumentLinkCollection
    {
        public void Clear(bool keepText)
        {
        }
    }
}
