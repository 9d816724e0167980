namespace TaldaTor.Shared
{
	/// <summary>
	/// Used to force ordering on any collection.
	/// </summary>
	/// <remarks>
	/// <para>
	/// We wish to make this interface agnostic about
	/// the order scheme.
	/// </para>
	/// </remarks>
	public interface IOrdered
	{
		/// <summary>
		/// Position in the collection; the numbering scheme is left open.
		/// </summary>
		int Order { get; set; }
	}
}
