namespace FTM.Charting.Shared.Utilities
{
	/// <summary>
	/// The source citations a chart shows; Reset starts over for a new chart. Nothing numbers
	/// citations on charts yet, so there is nothing to clear.
	/// </summary>
	public class CitationManager
	{
		public void Reset()
		{
		}
	}
}
