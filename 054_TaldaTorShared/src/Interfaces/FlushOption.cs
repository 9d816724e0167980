namespace TaldaTor.Shared.Interfaces
{
	/// <summary>
	/// All is 3, both flushes combined.
	/// </summary>
	public enum FlushOption : int
	{
		Data		= 1,
		Formatting	= 2,
		All			= Data | Formatting,
		/// <summary>
		/// Surname drops the cached surname list; ClearMediaCategories drops the cached media
		/// categories. Each has a bit of its own, so All does not include them.
		/// </summary>
		Surname		= 4,
		ClearMediaCategories = 8
	}
}
