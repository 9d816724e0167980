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
		ClearMediaCategories = 8,
		/// <summary>
		/// The formatted output after a change of date format: the formatting flush.
		/// </summary>
		DateFormatOutputOnly = Formatting,
		/// <summary>
		/// The formatted output shown for the people: the formatting flush.
		/// </summary>
		FlushDisplay = Formatting,
		/// <summary>
		/// After privatizing or unprivatizing the file: its data and formatting are read anew.
		/// </summary>
		Privatize = All
	}
}
