using System;
using System.Collections.Generic;

namespace TaldaTor.Shared
{
	/// <summary>
	/// Why a date text did not parse, how bad that is, and the text itself.
	/// </summary>
	public class DateParseError
	{
		/// <summary>
		/// Critical and Severe are the names some callers give Error: the text gives no date.
		/// </summary>
		public enum SeverityLevel
		{
			NoError,
			Information,
			Warning,
			Error,
			Critical = Error,
			Severe = Error
		}

		public readonly DateParseErrorType Reason;
		public readonly SeverityLevel Severity;
		public readonly string Text;
		/// <summary>
		/// The part of the text the error is about (the year of a day that is not in a leap year), or null.
		/// </summary>
		public readonly string Data;
		/// <summary>
		/// The codes of the date read in spite of the error (for a range, its two ends), or null.
		/// </summary>
		public readonly uint? FirstDate;
		public readonly uint? SecondDate;

		/// <summary>
		/// The error's parts, each with the text it is about: this parser reports one, about the
		/// first date.
		/// </summary>
		public IEnumerable<DateParseErrorInfo> ErrorInfo
		{
			get { return new[] { new DateParseErrorInfo(Reason, Data, false) }; }
		}

		internal DateParseError(DateParseErrorType reason, SeverityLevel severity, string text)
			: this(reason, severity, text, null)
		{
		}

		internal DateParseError(DateParseErrorType reason, SeverityLevel severity, string text, string data)
		{
			Reason = reason;
			Severity = severity;
			Text = text;
			Data = data;
		}
	}

	public class DateParseEventArgs : EventArgs
	{
		private readonly DateParseError _error;

		internal DateParseEventArgs(DateParseError error)
		{
			_error = error;
		}

		public DateParseError Error
		{
			get { return _error; }
		}
	}

	/// <summary>
	/// Thrown by DateAuthority when a date text does not parse and nobody listens to ParseFailure.
	/// </summary>
	public class DateParseException : Exception
	{
		private readonly DateParseError _error;

		internal DateParseException(DateParseError error)
			: base(string.Format("Date Error: {0} in \"{1}\"", error.Reason, error.Text))
		{
			_error = error;
		}

		public DateParseError Error
		{
			get { return _error; }
		}

		public uint? FirstDate
		{
			get { return _error.FirstDate; }
		}

		public uint? SecondDate
		{
			get { return _error.SecondDate; }
		}
	}
}
