namespace FTM.Media.Views
{
	/// <summary>
	/// Defines the sort order of the media item view
	/// </summary>
	public enum SortOrder
	{
		/// <summary>
		/// Auto is 0, so it is the default for an unset value.
		/// </summary>
		Auto,				// Sort automatically by asset type
		Current,			// Sort by the current order of the media items (disabled ordering commands)
		Chronological	// Sort by date (every item's order is 0)
	}
}
