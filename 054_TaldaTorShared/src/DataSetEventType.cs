namespace TaldaTor.Shared
{
	/// <summary>
	/// The kind of a data set event. The story insert panels name it (as DSE) but use no member, so
	/// it has none.
	/// </summary>
	public enum DataSetEventType
	{
	}
}
