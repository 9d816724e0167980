namespace TaldaTor.Shared
{
	public enum DateParseErrorType
	{
		None,
		TwoDigitYear,
		OneDigitYear,
		InvalidDoubleDate,
		DoubleDateAmbiguous,
		FutureDate,
		WrongAncientDateFormat,
		DayOutOfRange,
		MonthOutOfRange,
		YearOutOfRange,
		NotLeapYear,
		/// <summary>
		/// Reserved for exceptions raised outside the date parser itself.
		/// </summary>
		Unknown,	//when an exception is encountered that is not from Date.cs
		UnknownContent,	//When the string contains incomparable characters
		RangeError
	}
}
