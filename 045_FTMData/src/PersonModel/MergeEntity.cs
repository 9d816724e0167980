namespace FTM.Data.PersonModel
{
	/// <summary>
	/// Which side of a merge a record comes from.
	/// </summary>
	public enum MergeEntity
	{
		Source,
		Destination,
		// Neither side wins: the records' events are merged.
		None
	}
}
