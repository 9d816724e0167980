/*
 * Turns free-form date text into Date values, using a term dictionary built from the embedded date
 * authority resource. ParseInvariant tries four strategies in a fixed order: ISO 8601 digits, then
 * separated day-month-year numbers, then compact day-month-year text, then word-by-word dictionary
 * lookup through AddDatePart. It stops at the first strategy that yields a year. ParseCulture and
 * ParseFormat try .NET DateTime parsing first and fall back to ParseInvariant. The swap flag
 * reports that the day and month positions were exchanged.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Collections.Generic;

using Augmentation.Shared.Utility;

namespace Augmentation.Authorities.DateAuthority
{
	public class DateParser
	{
		/// <summary>
		/// This is evaluated once when the type initializes, so it is fixed at the start-up year
		/// plus 50.
		/// </summary>
		public static readonly Int16 MaxSuggestedYear = (Int16)(DateTime.Now.Year + 50);

		private const SByte monthsInYear = 12;

		/// <summary>
		/// Both patterns anchor the whole string and expect single spaces. The first matches "5
		/// 12", and the second matches "5 12 2001" or "5 12 01".
		/// </summary>
		private static readonly Regex cultureRegexDayMonth = new Regex(@"^[0-9]{1,2} [0-9]{1,2}$", RegexOptions.Compiled);
		private static readonly Regex cultureRegexFull = new Regex(@"^[0-9]{1,2} [0-9]{1,2} [0-9]{2,4}$", RegexOptions.Compiled);

		private Dictionary<String, DateNode> dictionary;

		private static Boolean IsValidNumber(Char c)
		{
			return c >= '0' && c <= '9';
		}

		/// <summary>
		/// A single term can carry a day meaning, a month meaning or both. Each finder returns null
		/// when the term is absent or lacks that part.
		/// </summary>
		private MonthDatePart FindMonth(String text)
		{
			DateNode node;
			if (dictionary.TryGetValue(text, out node))
				return node.MonthOfYear;
			return null;
		}

		private DatePart FindDay(String text)
		{ 
			DateNode node;
			if (dictionary.TryGetValue(text, out node))
				return node.DayOfMonth;
			return null;
		}

		private DateNode FindNode(String text)
		{ 
			DateNode node;
			dictionary.TryGetValue(text, out node);
			return node;
		}

		/// <summary>
		/// NumberStyles.None rejects signs and whitespace. Non-numeric text, or a value above 127,
		/// yields 0, which callers read as "not found".
		/// </summary>
		private SByte ParseMonthNumber(String text)
		{ 
			SByte number;
			if (SByte.TryParse(text, NumberStyles.None, null, out number))
				return number;
			return 0;
		}

		private SByte ParseDayNumber(String text)
		{ 
			SByte number;
			if (SByte.TryParse(text, NumberStyles.None, null, out number))
				return number;
			return 0;
		}

		/// <summary>
		/// Fills at most one empty field of date per call and returns true if it did so. Dictionary
		/// terms are tried first, then the text as a year.
		/// </summary>
		private Boolean AddDatePart(String text, ref Date date, ref Boolean swap)
		{ 
			DateNode node = FindNode(text);
			if (node != null)
			{
				if (date.Year == Date.NoYear)
				{
					// Until a year is seen, a term that means both a day and a month counts as a
					// day only when it is numeric. So "5" fills the day, while a month name fills
					// the month.
					if (node.DayOfMonth != null
					&& (node.MonthOfYear == null
					|| Int32.TryParse(text, out Int32 numDay))
					&& date.Day == 0)
					{
						date.Day = node.DayOfMonth.Value;
						return true;
					}
					if (node.MonthOfYear != null && date.Month == 0)
					{
						date.Month = node.MonthOfYear.Value;
						return true;
					}
				}
				else
				{ 
					if (node.MonthOfYear != null && date.Month == 0)
					{
						date.Month = node.MonthOfYear.Value;
						return true;
					}
					if (node.DayOfMonth != null && date.Day == 0)
					{
						date.Day = node.DayOfMonth.Value;
						return true;
					}
				}
				// If the day is already taken and the month is empty, the earlier day moves into
				// the month when it is a valid month. For example, "3" followed by a day-only "14"
				// gives month 3, day 14, and sets swap.
				if (node.DayOfMonth != null
				&& date.Day != 0 && date.Month == 0 && Date.IsValidMonth(date.Day))
				{
					swap = true;
					date.Month = date.Day;
					date.Day = node.DayOfMonth.Value;
					return true;
				}
			}
			if (date.Year == Date.NoYear)
			{
				// The assignment writes NoYear back on failure, so the date stays without a year.
				if ((date.Year = ParseYearInvariant(text)) != Date.NoYear)
					return true;
				if (text.Length == 2)
				{
					// This is a century window anchored on Date.MaxYear. With a MaxYear of 2020,
					// "12" becomes 2012, while "45" becomes 2045, exceeds 2020 and drops to 1945.
					if (Date.MaxYear <= DateTime.Now.Year
					&& Int16.TryParse(text, out Int16 twoDigitYear))
					{ 
						twoDigitYear = (Int16)(Date.MaxYear - Date.MaxYear % 100 + twoDigitYear);
						if (twoDigitYear > Date.MaxYear)
							twoDigitYear -= 100;
						date.Year = twoDigitYear;
						if (date.Year != Date.NoYear)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// "5Jan2001" takes day 5 from the one-digit fallback, the month from the three letters at
		/// Length-7, and the year from the last four characters. "05Jan2001" reads the day from
		/// "05" instead. The month must be a dictionary term made of letters.
		/// </summary>
		private Date ParseSquished(String text)
		{ 
			if (text.Length == 8 || text.Length == 9)
			{
				SByte day = ParseDayNumber(text.Substring(0, 2));
				if (day == 0)
					day = ParseDayNumber(text.Substring(0, 1));
				if (day != 0)
				{
					Int16 year = ParseYearInvariant(text.Substring(text.Length - 4, 4));
					if (year != Date.NoYear)
					{
						String monthText = text.Substring(text.Length - 7, 3);
						if (Char.IsLetter(monthText[0]) && Char.IsLetter(monthText[1]) && Char.IsLetter(monthText[2]))
						{
							MonthDatePart month = FindMonth(monthText);
							if (month != null)
								return new Date(year, month.Value, day);
						}
					}
				}
			}
			return Date.Unknown;
		}

		private void InitializeFromStream(Stream stream)
		{
			String uppercase;
			// The "en" culture only satisfies DateAuthority's primary-culture lookup. Terms from
			// every culture are added, and a term that repeats is merged into the first entry.
			DateAuthority dateAuthority = new DateAuthority(new CultureInfo("en"), stream);
			dictionary = new Dictionary<String, DateNode>(GlobalStringComparer.Instance);
			DateNode existing;
			foreach (DateAuthorityCulture culture in dateAuthority.Cultures)
			{
				foreach (KeyValuePair<String, DateNode> item in culture.Terms)
				{
					uppercase = item.Key;
					if (dictionary.TryGetValue(uppercase, out existing))
						existing.Merge(item.Value);
					else
						dictionary.Add(uppercase, item.Value);
				}
			}
		}

		public DateParser()
		{
			MemoryStream stream = new MemoryStream(Properties.Resources.DateAuthority);
			InitializeFromStream(stream);
		}

		/// <summary>
		/// Accepts "2001", "200105", "2001-05", "20010507" and "2001-05-07", with '-' or ' ' as
		/// optional separators. A five-character input such as "20015" returns Unknown, and any
		/// characters after the day are not checked.
		/// </summary>
		public Date ParseIso8601(String text)
		{
			if (text.Length >= 4)
			{
				Int32 index = 4;
				Char separator;
				Int16 year = ParseYearInvariant(text.Substring(0, index));
				if (year != Date.NoYear)
				{
					Date date = new Date(year);
					if (date.Year != Date.NoYear)
					{
						if (text.Length == index)
							return date;
						if (text.Length >= 6)
						{
							separator = text[index];
							if (separator == '-' || separator == ' ')
								index++;
							if (index + 2 <= text.Length)
							{
								SByte month = ParseMonthNumber(text.Substring(index, 2));
								if (month != 0)
								{
									date.Month = month;
									if (date.Month != 0)
									{
										index += 2;
										if (index == text.Length)
											return date;
										if (index < text.Length)
										{
											separator = text[index];
											if (separator == '-' || separator == ' ')
												index++;
											if (index + 2 <= text.Length)
											{
												SByte day = ParseDayNumber(text.Substring(index, 2));
												if (day != 0)
												{
													date.Day = day;
													if (date.Day != 0)
														return date;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return Date.Unknown;
		}

		
		/// <summary>
		/// A year right after the first separator builds Date(year, leadingNumber), as in
		/// "12/2005". When the middle number is not a valid month, the two numbers are exchanged
		/// and swap is set, so "03/25/2001" gives month 3, day 25.
		/// </summary>
		public Date ParseDayMonthYear(String text, ref Boolean swap)
		{
			if (text.Length >= 6 && text.Length <= 10)
			{
				Int32 index = 0;
				Int32 delta = 0;
				if (IsValidNumber(text[index++]))
				{
					SByte day;
					SByte month;
					Int16 year;
					Char schar = text[index];
					if (IsValidNumber(schar))
						index++;
					if (IsValidSeparator(text[index]))
					{
						if (SByte.TryParse(text.Substring(0, index++), out day))
						{
							if ((year = ParseYearInvariant(text.Substring(index))) != Date.NoYear)
								return new Date(year, day);

							delta = index;
							if (index < text.Length)
							{
								if (IsValidNumber(text[index++]) && index < text.Length)
								{
									schar = text[index];
									if (IsValidNumber(schar))
										index++;
									if (index < text.Length
									&& IsValidSeparator(text[index])
									&& SByte.TryParse(text.Substring(delta, index - delta), out month))
									{
										if ((year = ParseYearInvariant(text.Substring(index += 1))) != Date.NoYear)
										{
											if (Date.IsValidMonth(month))
												return new Date(year, month, day);
											swap = true;
											return new Date(year, day, month);
										}
									}
								}
							}
						}
					}
				}
			}
			return Date.Unknown;
		}


		public DatePart ParseDayInvariant(String text)
		{
			return FindDay(text);
		}

		public MonthDatePart ParseMonthInvariant(String text)
		{
			return FindMonth(text);
		}

		/// <summary>
		/// A leading 'c' or 'C' is dropped, so "c1850" reads as 1850. Signs, spaces and
		/// out-of-range years return NoYear.
		/// </summary>
		public Int16 ParseYearInvariant(String text)
		{
			if (text.Length > 0)
			{
				if (text[0] == 'c' || text[0] == 'C')
					text = text.Substring(1);
			}
			if (Int16.TryParse(text, NumberStyles.None, null, out Int16 number)
			&& Date.IsValidYear(number))
				return number;
			return Date.NoYear;
		}

		/// <summary>
		/// Appends each distinct valid year found among the words, and keeps any years the list
		/// already holds.
		/// </summary>
		public void ParseYearsInvariant(String text, List<Int16> years)
		{
			Int16 year;
			List<String> words = TextParser.GetWords(text);
			for (Int32 index = 0; index < words.Count; index++)
			{
				year = ParseYearInvariant(words[index]);
				if (year != Date.NoYear
				&& Date.IsValidYear(year)
				&& !years.Contains(year))
					years.Add(year);
			}
		}

		/// <summary>
		/// The expression needs named groups year, month and day. If the month group is not a month
		/// term, the month and day groups are read the other way round. A failed year returns the
		/// date with month and day unset.
		/// </summary>
		public Date ParseInvariant(String text, Regex expression)
		{
			Match match = expression.Match(text);
			Group groupYear, groupMonth, groupDay;
			Date date = Date.Unknown;
			if (match.Success)
			{
				groupYear = match.Groups["year"];
				if ((date.Year = ParseYearInvariant(groupYear.Value)) != Date.NoYear)
				{ 
					groupMonth = match.Groups["month"];
					groupDay = match.Groups["day"];
					MonthDatePart month;
					DatePart day;
					if ((month = ParseMonthInvariant(groupMonth.Value)) == null)
					{
						month = ParseMonthInvariant(groupDay.Value);
						day = ParseDayInvariant(groupMonth.Value);
					}
					else
					{
						day = ParseDayInvariant(groupDay.Value);
					}
					if (month != null)
						date.Month = month.Value;
					if (day != null)
						date.Day = day.Value;
				}
			}
			return date;
		}

		public Date ParseInvariant(String text)
		{
			Boolean swap;
			return ParseInvariant(text, out swap);
		}

		public Date ParseInvariant(String text, out Boolean swap)
		{
			Date date = ParseIso8601(text);
			swap = false;
			List<String> words;
			String search;
			if (date.Year == Date.NoYear)
			{
				if ((date = ParseDayMonthYear(text, ref swap)).Year == Date.NoYear)
				{
					if ((date = ParseSquished(text)).Year == Date.NoYear)
					{
						// In this loop a two-word pair is tried before its first word alone, so
						// multi-word terms match first. The loop ends once year, month and day are
						// all set.
						words = TextParser.GetWords(text);
						for (Int32 index = 0; index < words.Count; index++)
						{
							if (date.Year != Date.NoYear
							&& date.Month != 0 && date.Day != 0)
								break;
							if (index < words.Count - 1)
							{
								search = words[index] + ' ' + words[index + 1];
								if (AddDatePart(search, ref date, ref swap))
									continue;
							}
							search = words[index];
							AddDatePart(search, ref date, ref swap);
						}
					}
				}
			}
			return date;
		}

		public Date ParseCulture(String text, CultureInfo culture)
		{ 
			if (text.Length <= 14)
			{
				text = GlobalStringComparer.Instance.Normalize(text);
				// A bare "day month" pair gets the current year appended so DateTime.TryParse
				// reads it in the culture's order. That year is then dropped as NoYear.
				if (text.Length <= 5 && cultureRegexDayMonth.IsMatch(text))
				{
					String formatMonthDay = text + " " + DateTime.Now.Year;
					if (DateTime.TryParse(formatMonthDay, culture.DateTimeFormat, DateTimeStyles.AllowWhiteSpaces, out DateTime dateTime))
						return new Date(Date.NoYear, (SByte)dateTime.Month, (SByte)dateTime.Day);
				}
				else if (cultureRegexFull.IsMatch(text))
				{
					text = GlobalStringComparer.Instance.Normalize(text);
					if (DateTime.TryParse(text, culture.DateTimeFormat, DateTimeStyles.AllowWhiteSpaces, out DateTime dateTime))
						return new Date((Int16)dateTime.Year, (SByte)dateTime.Month, (SByte)dateTime.Day);
				}
			}
			// Short text reaches ParseInvariant in its normalized form.
			return ParseInvariant(text);
		}

		/// <summary>
		/// Tries the exact format first, then the format with each "y" widened to "yyyy", so
		/// "d/M/y" also accepts "5/12/2001".
		/// </summary>
		public Date ParseFormat(String text, String format)
		{ 
			if (DateTime.TryParseExact(text, format, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime dateTime))
				return new Date((Int16)dateTime.Year, (SByte)dateTime.Month, (SByte)dateTime.Day);
			else if (DateTime.TryParseExact(text, format.Replace("y", "yyyy"), CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dateTime))
				return new Date((Int16)dateTime.Year, (SByte)dateTime.Month, (SByte)dateTime.Day);
			return ParseInvariant(text);
		}

		public static Boolean IsValidSeparator(Char c)
		{
			return c == ' ' || c == '.' || c == '-' || c == '/';
		}

		/// <summary>
		/// Returns true for "7", "07" and "'07". GetTwoDigitYear turns each of these into "07".
		/// </summary>
		public static Boolean IsTwoDigitYear(String text)
		{
			return (text.Length == 1 && IsValidNumber(text[0]))
				|| (text.Length == 2 && IsValidNumber(text[0]) && IsValidNumber(text[1]))
				|| (text.Length == 3 && text[0] == '\'' && IsValidNumber(text[1]) && IsValidNumber(text[2]));
		}

		public static String GetTwoDigitYear(String text)
		{
			if (text.Length == 1)
				 text = '0' + text;
			else if (text.Length == 3)
				text = text.Substring(1);
			return text;
		}
	}
}
