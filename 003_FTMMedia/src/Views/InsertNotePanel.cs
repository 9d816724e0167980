using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
    /// <summary>
    /// Story insert panel offering the selected person's notes: the notes are listed, the chosen
    /// one's text shown below; text selected there is inserted as plain text, else the note itself.
    /// </summary>
    [ToolboxItem(false)]
    public class InsertNotePanel : UserControl, ITextItemReportInsertObjectPanel
    {
        private TextItemReportInsertObjectPanelPresenter _presenter;
        private ListBox listBoxNotes;
        private TextBox textBoxContent;

        public InsertNotePanel()
        {
            InitializeComponent();
        }

        [CreateNew]
        public TextItemReportInsertObjectPanelPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public event EventHandler ItemSelected;

        public object ItemToInsert
        {
            get
            {
                if (!String.IsNullOrEmpty(textBoxContent.SelectedText))
                    return new FormattableDataObject(textBoxContent.SelectedText);

                if (!(listBoxNotes.SelectedItem is NoteListItem))
                    return null;

                var item = new InsertableDataItem();
                item.ObjectId = ((NoteListItem)listBoxNotes.SelectedItem).Note.ID.ToString();
                item.ObjectType = SmartStoryObjectType.Note;
                return new FormattableDataObject(item);
            }
        }

        public void Update(IPerson person)
        {
            // Nothing is listed while the panel has no parent or there is no person.
            if (Parent == null || person == null)
                return;

            listBoxNotes.Items.Clear();
            textBoxContent.Clear();
            var container = person as INoteContainer;
            if (container != null)
            {
                foreach (var note in container.Notes.GetAll())
                    listBoxNotes.Items.Add(new NoteListItem(note));
            }
            if (listBoxNotes.Items.Count > 0)
                listBoxNotes.SelectedIndex = 0;
            else
                OnItemSelected();
        }

        private void OnItemSelected()
        {
            if (ItemSelected != null)
                ItemSelected(this, EventArgs.Empty);
        }

        private void listBoxNotes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBoxNotes.SelectedItem is NoteListItem)
                textBoxContent.Text = Utils.RtfToText(((NoteListItem)listBoxNotes.SelectedItem).Note.Text, false);
            else
                textBoxContent.Clear();
            OnItemSelected();
        }

        private void content_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && this.ItemToInsert != null)
                DoDragDrop(this.ItemToInsert, DragDropEffects.All);
        }

        /// <summary>
        /// A note as the list shows it: its text, converted from RTF, on one line.
        /// </summary>
        private struct NoteListItem
        {
            public INote Note;

            public NoteListItem(INote note)
            {
                Note = note;
            }

            public override string ToString()
            {
                return Utils.RtfToText(Note.Text, true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The presenter is disposed with this view, since the Presenter setter takes ownership
            // of the instance.
            if (disposing && _presenter != null)
                _presenter.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listBoxNotes = new ListBox();
            this.textBoxContent = new TextBox();
            this.SuspendLayout();
            // 
            // listBoxNotes
            // 
            this.listBoxNotes.Dock = DockStyle.Top;
            this.listBoxNotes.IntegralHeight = false;
            this.listBoxNotes.Height = 120;
            this.listBoxNotes.Name = "listBoxNotes";
            this.listBoxNotes.SelectedIndexChanged += new EventHandler(this.listBoxNotes_SelectedIndexChanged);
            this.listBoxNotes.MouseDown += new MouseEventHandler(this.content_MouseDown);
            // 
            // textBoxContent
            // 
            this.textBoxContent.BackColor = Color.White;
            this.textBoxContent.Dock = DockStyle.Fill;
            this.textBoxContent.Multiline = true;
            this.textBoxContent.Name = "textBoxContent";
            this.textBoxContent.ReadOnly = true;
            this.textBoxContent.ScrollBars = ScrollBars.Vertical;
            this.textBoxContent.MouseDown += new MouseEventHandler(this.content_MouseDown);
            // 
            // InsertNotePanel
            // 
            this.Controls.Add(this.textBoxContent);
            this.Controls.Add(this.listBoxNotes);
            this.Name = "InsertNotePanel";
            this.ResumeLayout(false);
        }
    }
}
