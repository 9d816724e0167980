using System;
using System.Windows.Forms;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.Research
{
    /// <summary>
    /// The notes of a research record's person (the sticky notes' merge record): its general note
    /// in an editor; text inserted or typed is kept in that note, which the merge takes over.
    /// </summary>
    public class ResearchNotesView : UserControl
    {
        private readonly RichTextBox _text = new RichTextBox { Dock = DockStyle.Fill };
        private Record _record;
        private bool _loading;

        public ResearchNotesView()
        {
            Controls.Add(_text);
            _text.TextChanged += (s, e) => { if (!_loading) SaveNote(); };
        }

        /// <summary>
        /// The record whose focus person's general note is shown.
        /// </summary>
        public Record Record
        {
            get { return _record; }
            set
            {
                _record = value;
                _loading = true;
                try
                {
                    string note = GetNotes()?.Find(NoteType.General)?.Text;
                    if (RtfUtils.StringIsRtf(note))
                        _text.Rtf = note;
                    else
                        _text.Text = note ?? string.Empty;
                }
                finally
                {
                    _loading = false;
                }
            }
        }

        /// <summary>
        /// Adds the text (plain or RTF) at the end of the note, on a new line.
        /// </summary>
        public void InsertText(string text)
        {
            _text.Select(_text.TextLength, 0);
            if (_text.TextLength > 0)
                _text.SelectedText = "\n";
            if (RtfUtils.StringIsRtf(text))
                _text.SelectedRtf = text;
            else
                _text.SelectedText = text ?? string.Empty;
        }

        private NoteManager GetNotes() => (_record?.FocusPerson as INoteContainer)?.Notes;

        private void SaveNote()
        {
            NoteManager notes = GetNotes();
            if (notes == null)
                return;
            INote note = notes.Find(NoteType.General);
            if (note != null)
                note.Text = _text.Rtf;
            else if (_text.TextLength > 0)
                notes.Create(new NoteData(NoteType.General, _text.Rtf, false));
        }
    }
}
