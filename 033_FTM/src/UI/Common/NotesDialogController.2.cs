/*
 * Shows one NotesDialog in the "ModalWindows" workspace for the NoteContainer, NoteType and Title
 * set before Run is called.
 */
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI.Collections;

namespace FTM.UI.Common
{
    public class NotesDialogController : WorkItemController
    {
        private NotesDialog _notesDialog;
        private INoteContainer _noteContainer;
        private NoteType _noteType;

        public INoteContainer NoteContainer
        {
            get { return _noteContainer; }
            set { _noteContainer = value; }
        }

        public NoteType NoteType
        {
            get { return _noteType; }
            set { _noteType = value; }
        }

        private string _title = "";
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// add the note dialog to the modal window
        /// </summary>
        public override void Run()
        {
            if (_notesDialog == null)
            {
                // AddNew goes through the builder, which injects the dialog's presenter, and the
                // dialog is created only on the first Run.
                _notesDialog = WorkItem.Items.AddNew<NotesDialog>();
                _notesDialog.Dock = System.Windows.Forms.DockStyle.Fill;
            }
            _notesDialog.DisplayNote(_noteContainer, _noteType, _title);
            WorkItem.Workspaces["ModalWindows"].Show(_notesDialog);
            // The work item is terminated as soon as Show returns.
            WorkItem.Terminate();
        }
    }
}
