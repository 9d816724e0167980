namespace TaldaTor.Shared.Interfaces
{
	/// <summary>
	/// Whether a stored index is still valid.
	/// </summary>
	public enum IndexValidity
	{
	}
}
