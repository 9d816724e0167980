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
		LessThan,
		/// <summary>
		/// Names the data providers use for the same operators. A value filter collects the equal
		/// values and HasValue inverts that set, so NoValue is Equal and HasValue is NotEqual.
		/// </summary>
		NoValue = Equal,
		HasValue = NotEqual,
		Matches = Contains,
		DoesNotMatch = DoesNotContain,
		HasNoText = Blank,
		IsEmpty = Blank,
		HasText = NotBlank,
		IsNotEmpty = NotBlank,
		AnyText = Exists,
		NoText = DoesNotExist,
		DoesNotExists = DoesNotExist,
		MoreThan = GreaterThan
	}
}
