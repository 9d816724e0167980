namespace FTM
{
	/// <summary>
	/// Shown when Shift is held at start: the same start-up choices as after an abnormal shutdown.
	/// </summary>
	public class AdvancedStartupForm : CrashForm
	{
		public AdvancedStartupForm(StartupOptionsViewModel viewModel)
			: base(viewModel, "AdvancedStartupOptions")
		{
		}
	}
}
