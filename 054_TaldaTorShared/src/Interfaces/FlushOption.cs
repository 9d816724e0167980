namespace TaldaTor.Shared.Interfaces
{
	/// <summary>
	/// All is 3, both flushes combined.
	/// </summary>
	public enum FlushOption : int
	{
		Data		= 1,
		Formatting	= 2,
		All			= Data | Formatting
	}
}
