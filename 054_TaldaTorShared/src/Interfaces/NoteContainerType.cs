namespace TaldaTor.Shared.Interfaces
{
	/// <summary>
	/// The kind of record a note belongs to.
	/// </summary>
	public enum NoteContainerType
	{
	}
}
