/*
 * Four kinds of action: adding, deleting, renaming, or changing an item's state.
 */
namespace FTM.Shared.Controls.CategoryViewsWPF.TypesAndDTO
{
	public enum ActionTypes
	{
		Add,
		Delete,
		Rename,
		ChangedState
	}
}
