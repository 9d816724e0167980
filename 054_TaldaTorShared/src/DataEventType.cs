namespace TaldaTor.Shared
{
	/// <summary>
	/// The kind of a data event. The story insert panels name it (as DEE) but use no member, so it
	/// has none.
	/// </summary>
	public enum DataEventType
	{
	}
}
