namespace TaldaTor.Shared.Interfaces
{
	/// <summary>
	/// The data of a couple (a union and its two partners).
	/// </summary>
	public class CoupleData
	{
	}
}
