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
		RangeError,
		/// <summary>
		/// A range whose second date is missing.
		/// </summary>
		RangeMissingToDate,
		/// <summary>
		/// A range whose second year is written short ("1850-55"), so its century is a guess.
		/// </summary>
		AmbiguousRange,
		// Other names callers give the members above.
		AmbiguousYear = TwoDigitYear,
		DoubleYear = DoubleDateAmbiguous,
		InvalidDoubleYear = InvalidDoubleDate,
		DateIsOneDigitYear = OneDigitYear,
		DateIsTwoDigitYear = TwoDigitYear,
		DateCouldBeDoubleDateButIsntAllowed = DoubleDateAmbiguous,
		DayInvalid = DayOutOfRange,
		InvalidDate = UnknownContent,
		// Names other date parsers give their errors; this parser reports them as the ones above.
		TooManyYears = 100,
		FirstIsNotRange,
		SecondIsNotRange,
		NoDayNumber,
		NoMonthNumber,
		NoMonthName,
		DayMissing,
		Missing,
		/// <summary>
		/// A double date ("1750/1") whose year has one or two digits.
		/// </summary>
		AmbiguousYearDoubleDate
	}
}
