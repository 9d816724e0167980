/*
 * Shows a notes dialog for a note container. Run creates the dialog on its first call and passes
 * it the container, note type and title set beforehand through the properties. It then shows the
 * dialog in the "ModalWindows" workspace and terminates the work item.
 */
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    public class NotesDialogController : WorkItemController
    {
        private NotesDialog _notesDialog;
        private INoteContainer _noteContainer;
        private NoteType _noteType;
        private string _title = "";

        public INoteContainer NoteContainer { get { return _noteContainer; } set { _noteContainer = value; } }
        public NoteType NoteType { get { return _noteType; } set { _noteType = value; } }
        public string Title { get { return _title; } set { _title = value; } }

        public override void Run()
        {
			// Later calls reuse the same dialog rather than adding another one to the work item's
			// items.
			if ( _notesDialog == null ) 
			{
				// Create Dialog
				// =============
				_notesDialog = WorkItem.Items.AddNew<NotesDialog>();
				_notesDialog.Dock = System.Windows.Forms.DockStyle.Fill;
			}
			// Show Notes
			// ==========
			_notesDialog.DisplayNote(_noteContainer, _noteType, _title);
			WorkItem.Workspaces["ModalWindows"].Show(_notesDialog);
		
			WorkItem.Terminate();
		}
    }
}
