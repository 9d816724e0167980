/*
 * User control that hosts the presenter's notes editor, filling the control, and forwards the
 * editor's create, update and delete events to the presenter. The presenter is injected through a
 * write-only property, and that setter is what creates and wires the editor. ClearNotesList,
 * TakeFocus and DisplayNote all use that editor, so they need the presenter to be set first.
 * DisplayNote only acts while this control sits inside a MediaDetailsBottomView whose notes tab is
 * the active one.
 */
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.MediaObjectsView;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.MediaModule
{
    [SmartPart]
    [ToolboxItem(false)]
    public class MediaDetailsNotesView : UserControl, IMediaDetailsNotesView
    {
        #region Private Member Variables

        private NotesEditor _editor;
        private MediaDetailsNotesViewPresenter _presenter;
        private IContainer components;

        /// <summary>
        /// Runs when the object builder injects a new presenter. It links the view back to the
        /// presenter, takes the presenter's editor, initialises it for media notes and adds it as a
        /// child control.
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
                
                _editor.Dock = System.Windows.Forms.DockStyle.Fill;
                _editor.NoteCreated += _editor_NoteCreated;
                _editor.NoteUpdated += _editor_NoteUpdated;
                _editor.NoteDeleted += _editor_NoteDeleted;

                Controls.Add(_editor);
            }
        }

        #endregion
        #region Constructor and destructor
        /// <summary>
        /// Constructor
        /// </summary>
        public MediaDetailsNotesView()
        {
            InitializeComponent();
        }
        #endregion
        #region Overrides

        public void ClearNotesList()
        {
            _editor.ClearNotesList();
        }
        
        /// <summary>
        /// The editor is disabled whenever DisplayNote receives no media, so focus is skipped in
        /// that case.
        /// </summary>
        public void TakeFocus()
        {
            if (this._editor.Enabled)
            {
                this._editor.TakeFocus();
            }
        }

        public void DisplayNote(IMedia media)
        {
            if (Parent == null)
                return;

            // The grandparent is checked because this control is expected to sit inside a
            // container of the bottom view. Any other host, or any tab other than Notes, leaves
            // the display untouched.
            var parent = Parent.Parent as MediaDetailsBottomView;
            if (parent == null || parent.ActiveBottomView != MediaDetailsBottomView.ActiveView.Notes)
                return;

            // The list is cleared when either media is null or the IDs differ. For example, a
            // stored ID of 5 with a new ID of 7 clears the list, while 5 and 5 keep it and the
            // editor only redisplays.
            if (_presenter.Media == null || media == null || (media != null && _presenter.Media != null && media.ID != _presenter.Media.ID))
            {
                ClearNotesList();
            }

            // Stored before displaying, so the presenter's later redisplays use this media.
            _presenter.Media = media;

            _editor.DisplayNote(media, NoteType.Entity, String.Format(GlobalStrings.TabNotesToolTip, GlobalStrings.MediaLabel), GlobalStrings.AddMediaNoteDirections);
            _editor.Enabled = media != null;
        }

        private void _editor_NoteUpdated(object sender, EventArgs<INote> e)
        {
            _presenter.OnMediaNoteChanged(e.Data);
        }

        private void _editor_NoteCreated(object sender, EventArgs<INote> e)
        {
            _presenter.OnMediaNoteAdded(e.Data);
        }

        private void _editor_NoteDeleted(object sender, EventArgs<INote> e)
        {
            _presenter.OnMediaNoteDeleted(e.Data);
        }

        /// <summary>
        /// Disposing the view also disposes its presenter.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MediaDetailsNotesView));
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "MediaDetailsNotesView";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
    }
}
