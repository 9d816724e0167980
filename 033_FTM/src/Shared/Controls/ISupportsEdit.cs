/*
 * Editing commands, each paired with a Can flag for enabling it; undo and redo also have Visible
 * flags, so a host can hide them rather than disable them.
 */
namespace FTM.Shared.Controls
{
	public interface ISupportsEdit
	{
		bool UndoVisible { get; }
		bool CanUndo { get; }
		void Undo();
		bool RedoVisible { get; }
		bool CanRedo { get; }
		void Redo();
		bool CanCut { get; }
		void Cut();
		bool CanCopy { get; }
		void Copy();
		bool CanPaste { get; }
		void Paste();
		bool CanSelectAll { get; }
		void SelectAll();
		bool CanDelete { get; }
		void Delete();
		bool CanShowProperties { get; }
		void ShowProperties();
	}
}
