namespace TaldaTor.Shared
{
	/// used internally to display date modifiers, appropriate internationalized text
	/// for language is displayed instead.
	public enum DateKeyword
	{
		/// <summary>
		/// Internal keys only; the displayed text comes from the language in use.
		/// </summary>
		BIC,
		Cancelled,
		Child,
		Cleared,
		Completed,
		Dead,
		Deceased,
		Done,
		DNS,
		DNS_CAN,
		Infant,
		NeverMarried,
		Pre_1970,
		Stillborn,
		Submitted,
		Uncleared,
		Young,
		Unknown,
		Private,
		NotMarried,
		/// <summary>
		/// The keywords biography sentences write with the word "date" before or after them.
		/// </summary>
		Date,
		People,
		// The keyword of a death date the calendar report skips.
		DeathOutOfFocus,
		// The keywords of a marriage date that stands for the marriage (or its contract) itself.
		Married,
		Contract
	}
}
