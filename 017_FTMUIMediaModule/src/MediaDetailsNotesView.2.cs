/*
 * Hosts a notes editor for the media currently shown and forwards its note edits to the presenter.
 * The editor is obtained from the presenter when the presenter is injected. It is then docked to
 * fill this control and wired to the created, updated and deleted handlers, which pass each note
 * on to the presenter to publish. The presenter in turn calls DisplayNote, ClearNotesList and
 * TakeFocus as selection and activation change.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.Shared.Commands;
using FTM.Shared;
using FTM.UI.Common;
using TaldaTor.Shared.Interfaces;

#endregion

namespace FTM.UI.MediaModule
{
    [SmartPart]
    [ToolboxItem(false)]
    public class MediaDetailsNotesView : UserControl, IMediaDetailsNotesView
    {
        private NotesEditor _editor;
        private MediaDetailsNotesViewPresenter _presenter;
        private IContainer components;

        #region Presenter Implementation

        /// <summary>
        /// The editor exists only after this setter has run, so every view method that uses _editor
        /// depends on it having been called first.
        /// </summary>
        [CreateNew]
        public MediaDetailsNotesViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
                _editor = _presenter.Editor;
                _editor.InitNotesEditor(NoteOwner.Media);
                _editor.Dock = DockStyle.Fill;
                _editor.NoteCreated += new EventHandler<Shared.EventArgs<INote>>(_editor_NoteCreated);
                _editor.NoteUpdated += new EventHandler<Shared.EventArgs<INote>>(_editor_NoteUpdated);
                _editor.NoteDeleted += new EventHandler<Shared.EventArgs<INote>>(_editor_NoteDeleted);
                Controls.Add(_editor);
            }
        }

        #endregion

        public MediaDetailsNotesView()
        {
            InitializeComponent();
        }

        #region IMediaDetailsNoteView Members

        public void ClearNotesList()
        {
            _editor.ClearNotesList();
        }

        public void DisplayNote(IMedia media)
        {
            // Prevent exceptions in Designer Host
            if (Parent == null)
                return;

            // The refresh is skipped unless the grandparent is a MediaDetailsBottomView whose
            // active tab is Notes, so notes are not loaded while another tab is showing.
            if (!(Parent.Parent is MediaDetailsBottomView) ||
                (((MediaDetailsBottomView)Parent.Parent).ActiveBottomView != ActiveBottomView.Notes))
                return;

            // The list is cleared when the previous or the new media is null, or when the IDs
            // differ. For example, switching from media with ID 5 to ID 7 clears the list, while
            // showing ID 5 again keeps it.
            if ((_presenter.Media == null) || (media == null) ||
                ((media != null) && (_presenter.Media != null) && (media.ID != _presenter.Media.ID)))
            {
                ClearNotesList();
            }

            _presenter.Media = media;
            _editor.DisplayNote(media, NoteType.General, 
                string.Format(GlobalStrings.TabNotesToolTip, GlobalStrings.MediaLabel),
                GlobalStrings.AddMediaNoteDirections);

            // With no media the editor still receives the display call but stays disabled.
            _editor.Enabled = ( media != null );
        }

        public void TakeFocus()
        {
            if (_editor.Enabled)
            {
            _editor.TakeFocus();
        }
        }

        #endregion

        #region MediaNoteAdded event

        private void _editor_NoteUpdated(object sender, Shared.EventArgs<INote> e)
        {
            _presenter.OnMediaNoteChanged(e.Data);
        }

        private void _editor_NoteCreated(object sender, Shared.EventArgs<INote> e)
        {
            _presenter.OnMediaNoteAdded(e.Data);
        }
        private void _editor_NoteDeleted(object sender, Shared.EventArgs<INote> e)
        {
            _presenter.OnMediaNoteDeleted(e.Data);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null) _presenter.Dispose();

                if (components != null) { components.Dispose(); }
            }
            base.Dispose(disposing);
       }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MediaDetailsNotesView));
            SuspendLayout();
            // 
            // MediaDetailsNotesView
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "MediaDetailsNotesView";
            resources.ApplyResources(this, "$this");
            ResumeLayout(false);
        }
    }
}
