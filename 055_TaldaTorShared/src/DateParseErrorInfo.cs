namespace TaldaTor.Shared
{
	/// <summary>
	/// One part of a date parse error: why, the text it is about (the year typed short), and
	/// whether it is about the second date of a range or double date.
	/// </summary>
	public class DateParseErrorInfo
	{
		public readonly DateParseErrorType Reason;
		public readonly string Data;
		public readonly bool SecondDateError;

		public DateParseErrorInfo(DateParseErrorType reason, string data, bool secondDateError)
		{
			Reason = reason;
			Data = data;
			SecondDateError = secondDateError;
		}
	}
}
