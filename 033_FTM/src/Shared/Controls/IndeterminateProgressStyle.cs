namespace FTM.Shared.Controls
{
	/// <summary>
	/// Defines the style of an indeterminate progress indicatior.
	/// </summary>
	public enum IndeterminateProgressStyle
	{
		/// <summary>
		/// The indicator displays a circular style animation.
		/// </summary>
		Circular,

		/// <summary>
		/// The indicator displays a bar style animation.
		/// </summary>
		Bar
	}
}
