namespace FTM.Data.PersonModel
{
	/// <summary>
	/// How a merged value is chosen during a record merge.
	/// </summary>
	public enum MergeAction
	{
		Replace,
		Primary,
		Alternate,
		// Each source value is merged into its match, or added when it has none.
		Set
	}
}
