namespace FTM.Shared.Controls.CategoryViewsWPF.TypesAndDTO
{
	/// <summary>
	/// One change made in the categorize dialog. NodeIndex (the item) and CheckState are set only
	/// for ChangedState; OldName only for Rename.
	/// </summary>
	public class Actions
	{
		public Actions(ActionTypes actionType, int nodeIndex, bool? checkState, string name, string oldName)
		{
			ActionType = actionType;
			NodeIndex = nodeIndex;
			CheckState = checkState;
			Name = name;
			OldName = oldName;
		}

		public ActionTypes ActionType { get; }

		public int NodeIndex { get; }

		public bool? CheckState { get; }

		public string Name { get; }

		public string OldName { get; }
	}
}
