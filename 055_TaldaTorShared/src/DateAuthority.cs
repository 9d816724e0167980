using System;
using System.Text.RegularExpressions;
using Augmentation.Shared.Utility;
using TaldaTor.Shared.Interfaces;
using DateParser = Augmentation.Authorities.DateAuthority.DateParser;
using ParsedDate = Augmentation.Authorities.DateAuthority.Date;

namespace TaldaTor.Shared
{
	/// <summary>
	/// Reads a date typed as free text into a Date. The day, month and year come from the
	/// Augmentation date parser; this class adds what a fact's date carries beyond them: the
	/// modifiers (abt, bef, aft, cal), ranges ("bet X and Y", "from X to Y", "X - Y"), double
	/// dates ("1750/51") and the keywords. Text it cannot read is an error: with a ParseFailure
	/// subscriber the error goes to it and the text comes back as a text date, otherwise a
	/// DateParseException is thrown, as NameAuthority does with names.
	/// </summary>
	public class DateAuthority
	{
		/// <summary>
		/// What to do with a date that could be a double date (a setting).
		/// </summary>
		public enum DoubleDate
		{
			PromptMe,
			Leave_DoubleDate,
			Use_First_Date_Type_in_Double_Date,
			Prompt_Me = PromptMe,
			Prompt = PromptMe,
			Double = Leave_DoubleDate,
			Single = Use_First_Date_Type_in_Double_Date
		}

		/// <summary>
		/// What to do with a one- or two-digit year (a setting).
		/// </summary>
		public enum Century
		{
			PromptMe,
			ChangeToMostRecent,
			Change_first_date_to_20th_Century,
			Prompt_Me = PromptMe,
			Change_most_recent_date_to_21st_Century = ChangeToMostRecent,
			Prompt = PromptMe,
			Assumed = ChangeToMostRecent,
			Referenced = Change_first_date_to_20th_Century
		}

		/// <summary>
		/// How numbers-only dates ("3/4/1900") are read: day first when set (the default), else
		/// month first. The program sets it from the date input format.
		/// </summary>
		public static bool DayBeforeMonth { get; set; } = true;

		/// <summary>
		/// The program's date settings, set at start and from Preferences: the year up to which a
		/// date may be double dated, and what to do with possible double dates and short years.
		/// </summary>
		public static int DoubleDateCutoffYear { get; set; }
		public static DoubleDate DoubleDateTreatment { get; set; }
		public static Century CenturyTreatment { get; set; }

		/// <summary>
		/// Whether the user is still to be warned when a date is entered in the ancient (BC/BCE)
		/// form; set from the date settings until the user has been asked once.
		/// </summary>
		public static bool AncientDateTypeWarning { get; set; }

		private static readonly Regex s_numericDate = new Regex(@"^(?<a>\d{1,2})(?<sep>[/.\-])(?<b>\d{1,2})\k<sep>(?<year>\d{3,4})$", RegexOptions.Compiled);

		private static readonly Lazy<DateParser> s_parser = new Lazy<DateParser>(() => new DateParser());

		private static readonly Regex s_range = new Regex(
			@"^(?:bet(?:ween)?\.?\s+(?<first>.+?)\s+and\s+(?<second>.+)|from\s+(?<first>.+?)\s+to\s+(?<second>.+)|(?<first>.+?)\s+-\s+(?<second>.+))$",
			RegexOptions.IgnoreCase | RegexOptions.Compiled);

		private static readonly Regex s_modifier = new Regex(
			@"^(?<mod>about|abt|approx|circa|ca|c|est|before|bef|after|aft|calculated|calc|cal)\.?(?:\s+|(?=\d))",
			RegexOptions.IgnoreCase | RegexOptions.Compiled);

		/// <summary>
		/// The old-style year and the last two digits of the new-style one.
		/// </summary>
		private static readonly Regex s_doubleDate = new Regex(@"(?<old>\d{3,4})/(?<new>\d{2})$", RegexOptions.Compiled);

		public event EventHandler<DateParseEventArgs> ParseFailure;

		/// <summary>
		/// Null for null or blank text.
		/// </summary>
		public IDate ParseDate(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
				return null;
			try
			{
				string s = text.Trim();
				Match range = s_range.Match(s);
				if (range.Success)
				{
					Date first = ParseSingle(range.Groups["first"].Value, text);
					Date second = ParseSingle(range.Groups["second"].Value, text);
					if (!(first is SDNDate) || !(second is SDNDate) || second.CompareTo(first) < 0)
						throw Error(DateParseErrorType.RangeError, text);
					return Date.CreateInstance(Date.Encode(first), Date.Encode(second));
				}
				return ParseSingle(s, text);
			}
			catch (DateParseException ex)
			{
				if (ParseFailure == null)
					throw;
				ParseFailure(this, new DateParseEventArgs(ex.Error));
				return Date.CreateInstance(text);
			}
		}

		private static Date ParseSingle(string s, string text)
		{
			DateModifier modifier = DateModifier.None;
			for (Match m = s_modifier.Match(s); m.Success; m = s_modifier.Match(s))
			{
				switch (m.Groups["mod"].Value.ToLowerInvariant())
				{
					case "before":
					case "bef":
						modifier |= DateModifier.Before;
						break;
					case "after":
					case "aft":
						modifier |= DateModifier.After;
						break;
					case "calculated":
					case "calc":
					case "cal":
						modifier |= DateModifier.Calculated;
						break;
					default:
						modifier |= DateModifier.About;
						break;
				}
				s = s.Substring(m.Length);
			}
			s = s.Trim();
			// The date parser reads numbers-only dates day first.
			Match numeric = s_numericDate.Match(s);
			if (numeric.Success && !DayBeforeMonth)
				s = numeric.Groups["b"].Value + numeric.Groups["sep"].Value + numeric.Groups["a"].Value + numeric.Groups["sep"].Value + numeric.Groups["year"].Value;

			if (modifier == DateModifier.None)
			{
				string word = s.Replace(" ", string.Empty).Replace("_", string.Empty);
				foreach (DateKeyword keyword in Enum.GetValues(typeof(DateKeyword)))
					if (string.Equals(keyword.ToString().Replace("_", string.Empty), word, StringComparison.OrdinalIgnoreCase))
						return new KeywordDate(keyword);
			}

			Match dd = s_doubleDate.Match(s);
			if (dd.Success)
			{
				int oldYear = int.Parse(dd.Groups["old"].Value);
				if ((oldYear + 1) % 100 != int.Parse(dd.Groups["new"].Value))
					throw Error(DateParseErrorType.InvalidDoubleDate, text);
				// The date keeps the new-style year, as the formatter writes it back.
				s = s.Substring(0, dd.Index) + (oldYear + 1);
				modifier |= DateModifier.DoubleDate;
			}

			DateParser parser = s_parser.Value;
			foreach (string w in TextParser.GetWords(s))
			{
				bool known = parser.ParseMonthInvariant(w) != null || parser.ParseDayInvariant(w) != null
					|| parser.ParseYearInvariant(w) != ParsedDate.NoYear || IsNumber(w);
				if (!known)
					throw Error(DateParseErrorType.UnknownContent, text);
			}

			ParsedDate parsed = parser.ParseInvariant(s);
			int? year = parsed.Year == ParsedDate.NoYear ? (int?)null : parsed.Year;
			int? month = parsed.Month == 0 ? (int?)null : parsed.Month;
			int? day = parsed.Day == 0 ? (int?)null : parsed.Day;
			if (!year.HasValue && !month.HasValue)
				throw Error(DateParseErrorType.UnknownContent, text);
			if (day.HasValue && month.HasValue)
			{
				// A day past the end of its month (31 Apr, 29 Feb 1900) comes back as another day.
				int y, m, d;
				SDNDate.FromSdn(SDNDate.ToSdn(year ?? 2000, month.Value, day.Value), out y, out m, out d);
				if (m != month.Value || d != day.Value)
				{
					if (year.HasValue && month.Value == 2 && day.Value == 29)
						throw new DateParseException(new DateParseError(DateParseErrorType.NotLeapYear, DateParseError.SeverityLevel.Error, text, year.Value.ToString()));
					throw Error(DateParseErrorType.DayOutOfRange, text);
				}
			}
			return Date.CreateInstance(SDNDate.Encode(year, month, day, modifier));
		}

		private static bool IsNumber(string word)
		{
			foreach (char c in word)
				if (c < '0' || c > '9')
					return false;
			return true;
		}

		private static DateParseException Error(DateParseErrorType reason, string text)
		{
			return new DateParseException(new DateParseError(reason, DateParseError.SeverityLevel.Error, text));
		}
	}
}
