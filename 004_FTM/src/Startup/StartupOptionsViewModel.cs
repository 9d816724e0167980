namespace FTM
{
	/// <summary>
	/// The start-up choice made in CrashForm or AdvancedStartupForm. UseStartupOptions applies it;
	/// then UseTemporaryDefaultSettings runs this session on defaults without saving, and its absence
	/// resets the stored settings.
	/// </summary>
	public class StartupOptionsViewModel
	{
		public bool UseStartupOptions { get; set; }

		public bool UseTemporaryDefaultSettings { get; set; }
	}
}
