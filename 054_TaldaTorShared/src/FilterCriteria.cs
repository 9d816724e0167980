namespace TaldaTor.Shared
{
	/// <summary>
	/// Comparison operators a filter condition can use.
	/// </summary>
	public enum FilterCriteria : int
	{
		Equal,
		NotEqual,
		Before,
		After,
		Contains,
		DoesNotContain,
		Blank,
		NotBlank,
		Exists,
		DoesNotExist,
		GreaterThan,
		LessThan
	}
}
