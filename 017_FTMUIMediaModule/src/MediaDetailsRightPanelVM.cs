/*
 * View model for the media details right panel. It holds the media info and note editor view
 * models passed in, plus a ShowNotesTab flag kept by name through the base Get and Set.
 */
using FTM.Shared.Controls.NotesEditor;
using FTM.Shared.ViewModels;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.MediaModule
{
	public class MediaDetailsRightPanelVM : ViewModelBase
	{
		public MediaInfoVM MediaInfo { get; }

		public NoteEditorVM NoteEditor { get; }

		public bool ShowNotesTab
		{
			get
			{
				return Get<bool>("ShowNotesTab");
			}
			set
			{
				Set(value, "ShowNotesTab");
			}
		}

		public MediaDetailsRightPanelVM(MediaInfoVM mediaInfoVM, NoteEditorVM noteEditor)
		{
			MediaInfo = mediaInfoVM;
			NoteEditor = noteEditor;
		}
	}
}
